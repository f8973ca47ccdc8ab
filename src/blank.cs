/*
 * Sets up the game on the first scene. It fixes a 320x480 full-screen portrait resolution at 60 Hz
 * and keeps the screen awake. It loads the volumes and save data into Global, and resets mage
 * progress for saves from versions 1.00 to 1.02. After a short wait it shows the loading graphic
 * and loads Main.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class blank : MonoBehaviour {

	void Start () {

		//縦画面
		int width = 320;
		int height = 480;
		bool isFull = true;
		int rate = 60;
		Global.ScreenWidth = width;
		Screen.SetResolution(width, height, isFull, rate);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// This is read before the overwrite below, so it holds the previously stored version; a
		// first run gets 1.03 by default and skips the reset.
		Global.GameVersion = PlayerPrefs.GetString ("game_version", "1.03");
		PlayerPrefs.SetString ("game_version", "1.03");
		PlayerPrefs.Save ();
		Global.MasterVolume = PlayerPrefs.GetFloat ("master_volume", 1.6f); 
		Global.BgmVolume = PlayerPrefs.GetFloat ("bgm_volume", 1.0f);
		Global.SeVolume = PlayerPrefs.GetFloat ("se_volume", 0.5f);
		Global.saveData = FileController<SaveData>.load();

		//データの破損があった場合はゼロクリアさせる
		if (Global.GameVersion != "1.03") {
			//前バージョンのバグで、進化済みのメイジが送られていた場合
			if(Global.GameVersion == "1.00" || Global.GameVersion == "1.01" || Global.GameVersion == "1.02"){
				Global.saveData.PlayerSelect = 0;
				Global.saveData.TutorialFlagHero = false;
				Global.saveData.ThankYouMageFlag = 0;
				Global.saveData.LVMage = 0;
				Global.saveData.XPMage = 0;
			}
		}

		// The coroutine is started by its method name, so renaming sleep would stop the scene from
		// loading.
		StartCoroutine("sleep");
	}

	// Update is called once per frame
	void Update () {
		
	}

	private IEnumerator sleep() {
		Debug.Log ("start");

		yield return new WaitForSeconds(0.2f);
		GameObject.Find("loading3").transform.localPosition = new Vector3(0,0,0);
		yield return new WaitForSeconds(0.3f);
		


		if (Global.saveData.ContinueStage > 0) {
			SceneManager.LoadScene ("Main");
		}else{
			SceneManager.LoadScene ("Main");
		}


	}
}
