/*
 * After 0.3 s, sets a 60 FPS target with vsync, disables screen sleep, stores the height/width
 * ratio in PlayerPrefs and loads Title asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {

		this.Invoke ("NextScene",0.3f);
	}

	private void NextScene () {
		// FPS設定
		QualitySettings.vSyncCount = 1;
		//垂直同期を無視して固定FPSに
		Application.targetFrameRate = 60;

		// スリープを無効にする
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// ディスプレイの比率を計算
		float height = Screen.height;
		float width = Screen.width;
		// A zero width keeps 1.78; a 1080x1920 portrait screen gives 1.78.
		float ratio = 1.78f;
		if (width > 0) {
			ratio = height / width;
		}
		PlayerPrefs.SetFloat ("DisplayRatio", ratio);

		PlayerPrefs.Save ();

		SceneManager.LoadSceneAsync("Title");
	}
}
