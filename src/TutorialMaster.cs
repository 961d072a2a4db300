using UnityEngine;

/// <summary>
/// Has no behaviour yet; Start is empty.
/// </summary>
public class TutorialMaster : MonoBehaviour
{
    void Start()
    {
        
    }
}
