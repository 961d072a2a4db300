using UnityEngine;
using System.Collections.Generic;

public partial class DBManager : MonoBehaviour
{

    static private DBManager instance;

    private Dictionary<int, StageInfo> stageInfos = new Dictionary<int, StageInfo>();
    private Dictionary<int, StageInfo> stageInfosTwo = new Dictionary<int, StageInfo>();
    private Dictionary<int, StageInfo> stageInfosThree = new Dictionary<int, StageInfo>();

	/// <summary>
	/// Runs once when the scene starts and loads the stage data before any later frame looks it up.
	/// </summary>
	void Start () {
        LoadStageData();
	}

    /// <summary>
    /// Loads the stage data that ships as Resources/StageData. CheckDBData only reports faults in
    /// the text; InputDBData then fills the three stage tables.
    /// </summary>
    private void LoadStageData()
    {
        string text = Resources.Load<TextAsset>("StageData").text;

        CheckDBData(text);
        InputDBData(text);
    }
    

    static public DBManager getInstance
    {
        get
        {
            if (instance == null)
            {
                // Looked up only while no instance is cached; if no DBManager is in the scene this
                // stays null and every access searches again.
                instance = FindObjectOfType(typeof(DBManager)) as DBManager;
            }
            return instance;
        }
    }
}
