using UnityEngine;

/// <summary>
/// Holds what the game knows about leaving the app: IsVisitUrl is true once the player has been
/// sent to a web page, and the board stops filling until they return.
/// </summary>
public class SceneMaster : MonoBehaviour
{
    static private SceneMaster instance;

    public bool IsVisitUrl { get; set; }

    static public SceneMaster getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SceneMaster)) as SceneMaster;
            }
            return instance;
        }
    }
}
