/*
 * Loops a shooting star across the screen: after a random 0–2 s wait it tweens from x 460 to x
 * −460 while dropping 1012 units (a start y of 500 ends at −512) in 0.5 s, then rests 4–6 s. Start
 * begins the loop once; OnDisable stops it, and only another Init call restarts it.
 */
using System.Collections;
using UnityEngine;
using uTools;

public class ShootingStarRandomizer : MonoBehaviour
{
    [SerializeField]
    uTweenPosition tweenPos = null;

    [SerializeField]
    GameObject objStar = null;

    void Start()
    {
        Init();
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
    public void Init()
    {
        StopAllCoroutines();
        StartCoroutine(PlayShootingStarEffect());
    }

    IEnumerator PlayShootingStarEffect()
    {
        float time;
        float posY;
        while (gameObject.activeSelf)
        {
            time = Random.Range(0f, 2f);
            yield return new WaitForSeconds(time);
            posY = Random.Range(282f, 750f);
            tweenPos.from = new Vector3(460f, posY, 0f);
            tweenPos.to = new Vector3(-460f, posY - 1012f, 0f);
            tweenPos.duration = 0.5f;
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
            time = Random.Range(4f, 6f);
            yield return new WaitForSeconds(time);
        }
    }
}
