/*
 * Shows or hides an eye-blink object at random every half second while both objects remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField] GameObject objTitleEyeBlink;

    void Start()
    {
        Init();
    }

    void Init()
    {
        StartCoroutine(PlayBlinkEye());
    } // Init().

    IEnumerator PlayBlinkEye()
    {
        while(gameObject.activeSelf && objTitleEyeBlink) {
            // Range(1, 10) yields 1 to 9, so each tick shows the blink with a one-in-nine chance.
            objTitleEyeBlink.SetActive(Random.Range(1, 10) == 1);
            yield return new WaitForSeconds(.5f);
        }
    } // PlayBlinkEye().
}
