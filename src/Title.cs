/*
 * Sets up the title screen. Start picks a canvas scaling mode from a stored display ratio, works
 * out the language from saved prefs or the system language, and localizes the loading label. It
 * then either shows a two-mark agreement frame, for Korean with no stored consent, or starts
 * NextScene directly. OnClickedAgreementOKButton toggles the marks and, once both are on, saves
 * consent and starts the same NextScene coroutine, which loads MainScene asynchronously while
 * driving the loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    [SerializeField] CanvasScaler canvasScaler;
    [SerializeField] Image imageLoadingBar;
    [SerializeField] Text textNowLoading;
    [SerializeField] Text textTitle;
    [SerializeField] GameObject objAgreementFrame;
    [SerializeField] GameObject[] objAgreementMarks;

    void Start()
    {
        // A stored ratio above 1.78 matches width (0), otherwise height (1); with no saved key the
        // default 1.78 is not greater, so height is matched, while a stored 2.0 gives width.
        if(PlayerPrefs.GetFloat("DisplayRatio", 1.78f) > 1.78f) {
            canvasScaler.matchWidthOrHeight = 0f;
        } else {
            canvasScaler.matchWidthOrHeight = 1f;
        }

        DataMaster.LanguageType languageType = DataMaster.LanguageType.English;
        // -1 means no saved choice, and then only a Korean system language switches away from
        // English; a saved value is cast straight to the enum, and any number without a case below
        // gets the English default label.
        int savedLanguage = PlayerPrefs.GetInt("Language", -1);

        if(savedLanguage == -1) {
            if(Application.systemLanguage == SystemLanguage.Korean) {
                languageType = DataMaster.LanguageType.Korean;
            }
        } else {
            languageType = (DataMaster.LanguageType)savedLanguage;
        }

        // Only Korean players who have not yet stored Agreement=1 must confirm before loading
        // starts.
        bool needToAgree = languageType == DataMaster.LanguageType.Korean && PlayerPrefs.GetInt("Agreement", 0) == 0;

        switch(languageType)
        {
            case DataMaster.LanguageType.English: {
                textNowLoading.text = "Now loading";
                break;
            }

            case DataMaster.LanguageType.Korean: {
                textNowLoading.text = "로딩 중";
                break;
            }

            case DataMaster.LanguageType.ChineseSm: {
                textNowLoading.text = "正在加载";
                break;
            }

            case DataMaster.LanguageType.ChineseTr: {
                textNowLoading.text = "正在加載";
                break;
            }

            case DataMaster.LanguageType.Japanese: {
                textNowLoading.text = "ローディング中";
                break;
            }

            case DataMaster.LanguageType.Spanish: {
                textNowLoading.text = "Cargando";
                break;
            }

            case DataMaster.LanguageType.Portuguese: {
                textNowLoading.text = "Carregando";
                break;
            }
            
            case DataMaster.LanguageType.Russian: {
                textNowLoading.text = "Загрузка";
                break;
            }

            case DataMaster.LanguageType.Italian: {
                textNowLoading.text = "Caricamento in corso";
                break;
            }

            case DataMaster.LanguageType.German: {
                textNowLoading.text = "Lade";
                break;
            }

            case DataMaster.LanguageType.French: {
                textNowLoading.text = "Chargement";
                break;
            }

            case DataMaster.LanguageType.Indonesian: {
                textNowLoading.text = "Sedang mengunduh";
                break;
            }

            case DataMaster.LanguageType.Thai: {
                textNowLoading.text = "กำลังโหลด";
                break;
            }

            case DataMaster.LanguageType.Arabic: {
                textNowLoading.text = "يتم التحميل الآن";
                break;
            }

            case DataMaster.LanguageType.Vietnamese: {
                textNowLoading.text = "Đang tải";
                break;
            }

            default: {
                textNowLoading.text = "Now loading";
                break;
            }
        }

        textTitle.text = languageType == DataMaster.LanguageType.Korean ? "一起去探险吧!" : "一起去探险吧!";

        if(needToAgree) {
            objAgreementFrame.SetActive(true);
            // Both marks start hidden so the player must turn each one on through
            // OnClickedAgreementOKButton.
            objAgreementMarks[0].SetActive(false);
            objAgreementMarks[1].SetActive(false);
        } else {
            objAgreementFrame.SetActive(false);
            StartCoroutine(NextScene());
        }
    } // Start().

    IEnumerator NextScene()
    {
        yield return new WaitForSeconds(1f);

        // Load next scene.
        var waitSecond = new WaitForSeconds(0.5f);
        AsyncOperation async = SceneManager.LoadSceneAsync("MainScene");

        while (!async.isDone) {
            // Progress is halved, so the bar fills at most to half while loading; a progress of
            // 0.9 shows 0.45, and polling repeats every half second through the reused waitSecond.
            imageLoadingBar.fillAmount = async.progress * 0.5f;
            yield return waitSecond;
        }

        // Snaps the bar to 0.5 once loading reports done, matching the halved scale above.
        imageLoadingBar.fillAmount = 0.5f;
        yield return null;
    }

    public void OnClickedAgreementOKButton(int index) {
        // Indices outside 0..1 are ignored, which keeps access within the two mark entries used
        // here.
        if(index > 1 || index < 0) {
            return;
        }

        objAgreementMarks[index].SetActive(!objAgreementMarks[index].activeSelf);

        // Consent is saved and loading starts only when both marks are on; turning one off again
        // just leaves the frame open.
        if(objAgreementMarks[0].activeSelf && objAgreementMarks[1].activeSelf) {
            PlayerPrefs.SetInt("Agreement", 1);
            objAgreementFrame.SetActive(false);
            StartCoroutine(NextScene());
        }
    } // OnClickedAgreementOKButton().
}
