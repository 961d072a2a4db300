using UnityEngine;
using System.Collections.Generic;

public partial class DBManager : MonoBehaviour
{

    static private DBManager instance;

    private Dictionary<int, StageInfo> stageInfos = new Dictionary<int, StageInfo>();
    private Dictionary<int, StageInfo> stageInfosTwo = new Dictionary<int, StageInfo>();
    private Dictionary<int, StageInfo> stageInfosThree = new Dictionary<int, StageInfo>();

	/// <summary>
	/// Runs once when the scene starts, so advertising is prepared before any later frame uses it.
	/// </summary>
	void Start () {
        InitAdv();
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
