using UnityEngine;

/// <summary>
/// Has no behaviour; Start is empty.
/// </summary>
public class TutorialMaster : MonoBehaviour
{
    void Start()
    {
        
    }
}
