/*
 * Central sound controller for a Unity scene: it holds clips assigned in the inspector, one
 * AudioSource for music and one for a looping warning, and a pool of GameObjects for short
 * effects. Each Play…SE method starts the PlaySEOnce coroutine, which takes an object from
 * audioPool, plays the clip on its AudioSource at the effects volume, waits one or two seconds,
 * then deactivates the object and returns it to the pool. Looping tracks are loaded from Resources
 * by path, while win, fail and continue tunes are one-shots on the music source after StopBgm.
 * Music and effects volumes come from PlayerPrefs at Start and are toggled between 0 and 1 by the
 * Change… methods, which save the new value. Other code reaches the component through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
///  全音楽、効果音制御クラス
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Cached result of the scene search in getInstance.
    /// </summary>
    private static AudioManager instance;

    public static AudioManager getInstance
    {
        get
        {
            if (instance == null)
            {
                // FindObjectOfType returns an active AudioManager in the loaded scenes or null. A
                // null result is not cached, so the search runs again on every access until an
                // instance exists.
                instance = FindObjectOfType (typeof(AudioManager)) as AudioManager;
            }
            
            return instance;
        }
    }

    [SerializeField]
    private AudioClip[] bombSE = new AudioClip[(int)DataMaster.BombType.End];

    [SerializeField]
    private AudioClip blackJellySE;

    [SerializeField]
    private AudioClip iceShieldSE;
    [SerializeField]
    private AudioClip bombBornSE;

    [SerializeField]
    private AudioClip[] ballCharSE = new AudioClip[(int)DataMaster.BallType.End];

    [SerializeField]
    private AudioClip[] ballSE = new AudioClip[12];

    [SerializeField]
    private AudioClip[] comboSE = new AudioClip[15];

    [SerializeField]
    private AudioClip pokkiSE;

    [SerializeField]
    private AudioClip lineSE;

    [SerializeField]
    private AudioClip openStageSE;
    [SerializeField]
    private AudioClip openModeSE;

    [SerializeField]
    private AudioClip buttonSE;

    [SerializeField]
    private AudioClip bossHitSE;

    [SerializeField]
    private AudioClip stageStartSE;

    [SerializeField]
    private AudioClip feverOverSE;

    [SerializeField]
    private AudioClip scoreUpSE;

    [SerializeField]
    private AudioClip rockSE;

    [SerializeField]
    private AudioClip levelUpSE;

    [SerializeField]
    private AudioClip destroySE;

    [SerializeField]
    private AudioClip linkBallSE;

    [SerializeField]
    private AudioClip seedSE;

    [SerializeField]
    private AudioClip pokkiBarSE;

    [SerializeField]
    private AudioClip redStarSE;

    [SerializeField]
    private AudioClip rankPopupSE;

    [SerializeField]
    private AudioClip rankBestMarkSE;

    [SerializeField]
    private AudioClip bgmStageClear;

    [SerializeField]
    private AudioClip timeUpSE;

    [SerializeField]
    private AudioClip bubbleSE;

    [SerializeField]
    private AudioClip bgmWin;

    [SerializeField]
    private AudioClip bgmRankWin;

    [SerializeField]
    private AudioClip bgmContinue;

    [SerializeField]
    private AudioClip bgmFail;

    [SerializeField]
    private AudioClip bgmRankBest;

    [SerializeField]
    private AudioClip pokkiTimeSE;

    [SerializeField]
    private AudioClip goodSE;

    [SerializeField]
    private AudioClip amagingSE;

    [SerializeField]
    private AudioClip perfectSE;

    [SerializeField]
    private AudioClip compleatedSE;

    // ギフトボックスSE
    [SerializeField]
    private AudioClip giftBoxInSE;
    [SerializeField]
    private AudioClip giftBoxOpenSE;

    // タッチ
    [SerializeField]
    private AudioClip touchScreenSE;

    // UFO
    [SerializeField]
    private AudioClip ufoGetScoreSE;
    [SerializeField]
    private AudioClip ufoClearSE;

    [SerializeField]
    private AudioClip colorLightSE;

    [SerializeField]
    private AudioClip getCoinSE;

    [SerializeField]
    private AudioClip getStarSE;

    [SerializeField]
    private AudioClip hammerSE;

    /// <summary>
    /// Carries the looping tracks and also the one-shot jingles and a few effects such as
    /// PlayClearSE and PlayOpenStageSE.
    /// </summary>
    [SerializeField]
    private AudioSource bgmSource;

    /// <summary>
    /// No clip is set in this class; PlayWarningSE loops whatever clip is assigned to this source
    /// in the inspector.
    /// </summary>
    [SerializeField]
    private AudioSource warningSource;

    /// <summary>
    /// Stays 0 until Init runs in Start, so music started before Start plays silently.
    /// </summary>
    private float volumeMusic;
    /// <summary>
    /// True only when the stored music volume is exactly 1.
    /// </summary>
    private bool isMusicOn = false;

    private float volumeSE;
    private bool isSEOn = false;

    /// <summary>
    /// Objects popped from here are expected to carry an AudioSource; PlaySEOnce skips playback
    /// when they do not.
    /// </summary>
    [SerializeField]
    private GameObjectPool audioPool;

    public bool IsMusicOn
    {
        get{ return isMusicOn; }
    }

    public bool IsSEOn
    {
        get{ return isSEOn; }
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        // A missing key defaults to 1, so on first run both music and effects are on. Any stored
        // value other than exactly 1, such as the 0 saved by ChangeMusicVolume, makes the flag
        // false.
        SetMusicVolume(PlayerPrefs.GetFloat("MusicOn", 1f));
        isMusicOn = volumeMusic.Equals(1f);

        SetSEVolume(PlayerPrefs.GetFloat("SEOn", 1f));
        isSEOn = volumeSE.Equals(1f);
    }

    /// <summary>
    /// Plaies the main bgm.
    /// </summary>
    public void PlayMainBgmTime()
    {
        StopBgm();
        
        // The clip is loaded by path on every call and must exist under a Resources/Audio folder.
        // If it is missing, the cast gives null and nothing plays.
        bgmSource.clip = Resources.Load("Audio/mainsound") as AudioClip;
        bgmSource.loop = true;
        bgmSource.volume = volumeMusic;
        bgmSource.Play();
    }

    /// <summary>
    /// Plaies the main bgm turn.
    /// </summary>
    public void PlayMainBgmTurn()
    {
        StopBgm();
        
        bgmSource.clip = Resources.Load("Audio/mainsound") as AudioClip;
        bgmSource.loop = true;
        bgmSource.volume = volumeMusic;
        bgmSource.Play();
    }
    
    public void PlayMainMenuBgm()
    {
        StopBgm();
        
        bgmSource.clip = Resources.Load("Audio/menumusic") as AudioClip;
        bgmSource.loop = true;
        // Menu music plays at 40% of the music volume, so volume 1 gives 0.4 and 0 stays 0. A
        // later SetMusicVolume call overwrites this with the full value.
        bgmSource.volume = volumeMusic * 0.4f;
        bgmSource.Play();
    }

    /// <summary>
    /// Plaies the clear SE.
    /// </summary>
    public void PlayClearSE()
    {
        // This uses the music source but the effects volume, so the effects toggle mutes it, not
        // the music toggle.
        bgmSource.PlayOneShot(bgmStageClear, volumeSE);
    }

    public void PlayOpenStageSE()
    {
        bgmSource.PlayOneShot(openStageSE, volumeSE);
    }
    public void PlayLinkBallSE()
    {
        bgmSource.PlayOneShot(linkBallSE, volumeSE);
    }
    public void PlayOpenModeSE()
    {
        bgmSource.PlayOneShot(openModeSE, volumeSE);
    }

    /// <summary>
    /// Plaies the pokki bgm.
    /// </summary>
    public void PlayPokkiBgm()
    {
        StopBgm();
        
        bgmSource.clip = Resources.Load("Audio/pokkimode") as AudioClip;
        bgmSource.loop = true;
        bgmSource.volume = volumeMusic;
        bgmSource.Play();
    }

    public void PlayWinBgm()
    {
        // The stop comes first so the looping track does not play under the jingle. bgmSource.clip
        // still holds the previous track until another Play…Bgm method replaces it.
        StopBgm();
        
        bgmSource.PlayOneShot(bgmWin, volumeMusic);
    }

    public void PlayRankWinBgm()
    {
        StopBgm();

        bgmSource.PlayOneShot(bgmRankWin, volumeMusic);
    }

    public void PlayContinueBgm()
    {
        StopBgm();
        
        bgmSource.PlayOneShot(bgmContinue, volumeMusic);
    }

    public void PlayFailBgm()
    {
        StopBgm();
        
        bgmSource.PlayOneShot(bgmFail, volumeMusic);
    }

    public void PlayRankBestBgm()
    {
        StopBgm();

        bgmSource.PlayOneShot(bgmRankBest, volumeMusic);
    }

    public void StopBgm()
    {
        // Stopping the warning source here means any music change or jingle also silences a
        // running warning loop.
        bgmSource.Stop();

        warningSource.Stop();
    }

    /// <summary>
    /// Plaies the bomb SE.
    /// </summary>
    /// <param name="type">Type.</param>
    public void PlayBombSE(DataMaster.BombType type)
    {
        StartCoroutine(PlaySEOnce(bombSE[(int)type]));                                                
    }

    /// <summary>
    /// Plaies the bomb born SE.
    /// </summary>
    public void PlayBombBornSE()
    {
        StartCoroutine(PlaySEOnce(bombBornSE));
    }

    /// <summary>
    /// Plaies the rank best mark SE.
    /// </summary>
    public void PlayRankBestMarkSE()
    {
        // The true argument keeps the pooled object active for two seconds instead of one, for
        // longer clips.
        StartCoroutine(PlaySEOnce(rankBestMarkSE, true));
    }

    /// <summary>
    /// Plaies the pokki bar SE.
    /// </summary>
    public void PlayPokkiBarSE()
    {
        StartCoroutine(PlaySEOnce(pokkiBarSE));
    }

    /// <summary>
    /// Plaies the black jelly SE.
    /// </summary>
    public void PlayBlackJellySE()
    {
        StartCoroutine(PlaySEOnce(blackJellySE));
    }

    /// <summary>
    /// Plaies the red star SE.
    /// </summary>
    public void PlayRedStarSE()
    {
        StartCoroutine(PlaySEOnce(redStarSE));
    }

    public void PlayIceShiledSE()
    {
        StartCoroutine(PlaySEOnce(iceShieldSE));
    }

    public void PlayLevelUpSE()
    {
        StartCoroutine(PlaySEOnce(levelUpSE));
    }

    public void PlayDestroySE()
    {
        StartCoroutine(PlaySEOnce(destroySE));
    }

    public void PlayBallSE(int num)
    {
        // The index is clamped: 20 becomes 11 and -3 becomes 0.
        if (num >= ballSE.Length)
        {
            num = ballSE.Length - 1;
        }
        else if (num < 0)
        {
            num = 0;
        }

        StartCoroutine(PlaySEOnce(ballSE[num]));
    }

    public void PlayComboSE(int num)
    {
        if (num >= comboSE.Length)
        {
            num = comboSE.Length - 1;
        }
        else if (num < 0)
        {
            num = 0;
        }
        
        StartCoroutine(PlaySEOnce(comboSE[num]));
    }

    public void PlayPokkiSE()
    {
        StartCoroutine(PlaySEOnce(pokkiSE));
    }

    public void PlayLineSE()
    {
        StartCoroutine(PlaySEOnce(lineSE));
    }

    public void PlayButtonSE()
    {
        StartCoroutine(PlaySEOnce(buttonSE));
    }

    public void PlayBossHitSE()
    {
        StartCoroutine(PlaySEOnce(bossHitSE));
    }

    public void PlayStageStartSE()
    {
        StartCoroutine(PlaySEOnce(stageStartSE));
    }

    public void PlayFeverOverSE()
    {
        StartCoroutine(PlaySEOnce(feverOverSE, true));
    }

    /// <summary>
    /// Plaies the time up SE.
    /// </summary>
    public void PlayTimeUpSE()
    {
        StartCoroutine(PlaySEOnce(timeUpSE));
    }

    /// <summary>
    /// Plaies the bubble SE.
    /// </summary>
    public void PlayBubbleSE()
    {
        StartCoroutine(PlaySEOnce(bubbleSE));
    }

    /// <summary>
    /// Plaies the score up SE.
    /// </summary>
    public void PlayScoreUpSE()
    {
        StartCoroutine(PlaySEOnce(scoreUpSE));
    }

    /// <summary>
    /// Plaies the rock SE.
    /// </summary>
    public void PlayRockSE()
    {
        StartCoroutine(PlaySEOnce(rockSE));
    }

    /// <summary>
    /// Plaies the seed SE.
    /// </summary>
    public void PlaySeedSE()
    {
        StartCoroutine(PlaySEOnce(seedSE));
    }

    /// <summary>
    /// Plaies the warning SE.
    /// </summary>
    public void PlayWarningSE()
    {
        // Reads volumeSE once at start, so toggling effects while the warning loops does not
        // change its volume.
        warningSource.loop = true;
        warningSource.volume = volumeSE;
        warningSource.Play();
    }

    /// <summary>
    /// Stops the warning SE.
    /// </summary>
    public void StopWarningSE()
    {
        warningSource.Stop();
    }

    /// <summary>
    /// Plaies the rank popup open SE.
    /// </summary>
    public void PlayRankPopupOpenSE()
    {
        StartCoroutine(PlaySEOnce(rankPopupSE));
    }

    /// <summary>
    /// Plaies the pokki time SE.
    /// </summary>
    public void PlayPokkiTimeSE()
    {
        StartCoroutine(PlaySEOnce(pokkiTimeSE, true));
    }

    /// <summary>
    /// Plaies the good SE.
    /// </summary>
    public void PlayGoodSE()
    {
        StartCoroutine(PlaySEOnce(goodSE));
    }

    /// <summary>
    /// Plaies the amaging SE.
    /// </summary>
    public void PlayAmagingSE()
    {
        StartCoroutine(PlaySEOnce(amagingSE));
    }

    /// <summary>
    /// Plaies the perfect SE.
    /// </summary>
    public void PlayPerfectSE()
    {
        StartCoroutine(PlaySEOnce(perfectSE));
    }

    /// <summary>
    /// Plaies the touch screen SE.
    /// </summary>
    public void PlayTouchScreenSE()
    {
        StartCoroutine(PlaySEOnce(touchScreenSE));
    }

    /// <summary>
    /// Plaies the UFO get score SE.
    /// </summary>
    public void PlayUfoGetScoreSE()
    {
        StartCoroutine(PlaySEOnce(ufoGetScoreSE));
    }

    /// <summary>
    /// Plaies the UFO clear SE.
    /// </summary>
    public void PlayUfoClearSE()
    {
        StartCoroutine(PlaySEOnce(ufoClearSE));
    }

    /// <summary>
    /// Plaies the color light SE.
    /// </summary>
    public void PlayColorLightSE()
    {
        StartCoroutine(PlaySEOnce(colorLightSE));
    }

    /// <summary>
    /// Plaies the get coin SE.
    /// </summary>
    public void PlayGetCoinSE()
    {
        StartCoroutine(PlaySEOnce(getCoinSE));
    }

    /// <summary>
    /// Plaies the get star SE.
    /// </summary>
    public void PlayGetStarSE()
    {
        StartCoroutine(PlaySEOnce(getStarSE));
    }

    /// <summary>
    /// Plaies the hammer SE.
    /// </summary>
    public void PlayHammerSE()
    {
        StartCoroutine(PlaySEOnce(hammerSE));
    }

    /// <summary>
    /// Plaies the compleated SE.
    /// </summary>
    public void PlayCompleatedSE()
    {
        StartCoroutine(PlaySEOnce(compleatedSE));
    }

    /// <summary>
    /// Plaies the ball chatacter SE.
    /// </summary>
    /// <param name="charNum">Char number.</param>
    public void PlayBallCharSE(int charNum)
    {
        // An out-of-range character number plays nothing rather than being clamped.
        if (charNum < ballCharSE.Length)
        {
            StartCoroutine(PlaySEOnce(ballCharSE[charNum]));
        }
    }

    /// <summary>
    /// Plaies the gift box in SE.
    /// </summary>
    public void PlayGiftBoxInSE()
    {
        StartCoroutine(PlaySEOnce(giftBoxInSE));
    }

    /// <summary>
    /// Plaies the gift box open SE.
    /// </summary>
    public void PlayGiftBoxOpenSE()
    {
        StartCoroutine(PlaySEOnce(giftBoxOpenSE));
    }

    IEnumerator PlaySEOnce(AudioClip clip, bool isLong = false)
    {
        // If the pool yields no object, the coroutine ends without playing anything.
        GameObject gObj = audioPool.Pop();
        
        if (gObj)
        {
            // The object is activated first because Unity will not play an AudioSource on an
            // inactive GameObject.
            gObj.gameObject.SetActive(true);
            
            AudioSource audio = gObj.GetComponent<AudioSource>();
            
            if (audio)
            {
                audio.PlayOneShot(clip, volumeSE);
            }
            
            // The hold time does not depend on clip length. A clip longer than one second, or two
            // with isLong, is cut off when the object is deactivated below.
            yield return new WaitForSeconds(isLong == false ? 1 : 2);
            
            gObj.gameObject.SetActive(false);
            
            // The object goes back to the pool only after the wait, so the pool's size limits how
            // many effects can overlap within that window.
            audioPool.Push(gObj);
        }
    }
    
    public void SetMusicVolume(float value)
    {
        // Also pushes the value to bgmSource right away, which resets the 0.4 scaling used by
        // PlayMainMenuBgm.
        bgmSource.volume = volumeMusic = value;
    }

    public void SetSEVolume(float value)
    {
        // Only stores the value; effects already playing keep their volume and later plays use the
        // new one.
        volumeSE = value;
    }

    public void ChangeMusicVolume()
    {
        isMusicOn = !isMusicOn;
        // Toggle from on to off sets volume 0. That 0 is saved under "MusicOn", and on the next
        // Init the flag reads back as false.
        volumeMusic = (isMusicOn == false) ? 0 : 1;

        SetMusicVolume(volumeMusic);

        PlayerPrefs.SetFloat("MusicOn", volumeMusic);
        PlayerPrefs.Save();
    }

    public void ChangeSEVolume()
    {
        isSEOn = !isSEOn;
        // Same 0/1 toggle as music, saved under "SEOn"; the pooled effects and the warning pick it
        // up the next time they start.
        volumeSE = (isSEOn == false) ? 0 : 1;
        
        SetSEVolume(volumeSE);

        PlayerPrefs.SetFloat("SEOn", volumeSE);
        PlayerPrefs.Save();
    }

}
