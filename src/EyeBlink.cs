/*
 * Blinks an eye object from Start: a coroutine re-rolls its visibility every 0.75 seconds until
 * the object is gone.
 */
using System.Collections;
using UnityEngine;

public class EyeBlink : MonoBehaviour
{
    [SerializeField]
    private GameObject objEye = null;

    void Start()
    {
        StartBlink();
    }

    public void StartBlink()
    {
        StartCoroutine(PlayBlinkEye());
    }

    IEnumerator PlayBlinkEye()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.75f);
        while (objEye)
        {
            // Integer Random.Range excludes 10, so the eye shows on one tick in nine.
            objEye.SetActive(Random.Range(1, 10) == 1);
            yield return wfs;
        }
    }
}
