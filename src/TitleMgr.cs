/*
 * Runs the title scene: it resets per-run progress in the save data and handles the start, quit,
 * options, credits, sound-test and external-link buttons. Escape and a menu key are mapped onto
 * those windows. The options and credits windows are shown by moving them to x=0 and hidden by
 * moving them to x=10000, and Update reads those positions to decide what Escape does. Button
 * handlers move tomeiPanel to x=0 and start a named coroutine that waits Global.BUTTON_TIME, then
 * acts and usually moves tomeiPanel back off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleMgr : MonoBehaviour {
	public TitleMgr(){}
	
	/// <summary>
	/// Before Global.Init, the run is reset: level 1, stage 0 (or -1 when TutorialFlag is set),
	/// continue point at stage 0 level 1, and all per-run gains at 0. The save is written before
	/// Init runs.
	/// </summary>
	void Awake (){
		// 最初はレベル1
		Global.Level = 1;
		Global.Stage = 0;
		// チュートリアルは（セーブデータのフラグで）スキップして再開できる
		if (Global.saveData.TutorialFlag) {
			Global.Stage = -1;
		}
		// 続きから始める用のテンポラリーセーブ
		Global.saveData.ContinueStage = 0;
		Global.saveData.ContinueLevel = 1;

		// コインとかダイヤとかは初期化
		Global.saveData.PlusCoin = 0;
		Global.saveData.PlusDia = 0;
		Global.saveData.PlusHp = 0;
		Global.saveData.PlusWeapon = 0;

		FileController<SaveData>.save(Global.saveData); // セーブ

		// 情報の初期化
		// 以降、MgrはInit()を呼ばなくなった
		Global.Init();
	}

	void Start () {
		// WaitForSeconds uses scaled time, so with timeScale left at 0 none of the button
		// coroutines here would finish; resetting it to 1 keeps them running.
		Time.timeScale = 1f;
	}
	
	void Update () {
		// SoundPlayer is advanced by hand each frame from here.
		Singleton< SoundPlayer >.instance.update();
		// 続きから始めるのボタンの残り時間のカウントダウンを減らしていく
			Global.ContinueTime -= Time.deltaTime;
			// Both continue timers fall by the frame time with no floor, so they go negative once
			// they run out.
			Global.ContinueTime2 -= Time.deltaTime;

		//--------------------
		// 戻る（返回）キーでウィンドウを閉じる
		//--------------------
		// オプションやクレジットの画面を出している場合は閉じ、それ以外はアプリケーションを終了する
		if( Input.GetKeyDown( KeyCode.Escape ) ){
			// Escape is ignored while tomeiPanel is at x=0, that is, while a button action is
			// pending. Otherwise an open options window is closed first, saving volumes as OK
			// does, then an open credits window. Escape quits only when neither is open.
			if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0) {
				if (GameObject.Find ("backOption").transform.localPosition.x == 0) {
					// ボリュームをセーブしておく
					PlayerPrefs.SetFloat ("master_volume", Global.MasterVolume);
					PlayerPrefs.SetFloat ("bgm_volume", Global.BgmVolume);
					PlayerPrefs.SetFloat ("se_volume", Global.SeVolume);
					FileController<SaveData>.save (Global.saveData);
					closeOption ();
				} else if (GameObject.Find ("backCredits").transform.localPosition.x == 0) {
					closeCredits ();
				} else {
					OnClickEnd (); // アプリケーション終了
				}
			}
		}
		// メニューキー（AndroidではKeyCode.Menu, それ以外ではKeyCode.M）でオプションを開閉する
		if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Menu)) ||
			Input.GetKeyDown(KeyCode.M)) {
			// The menu key toggles options without checking tomeiPanel or waiting, and closing by
			// key saves volumes the same way as OK. M works on every platform; Menu works only on
			// Android.
			if (GameObject.Find ("backOption").transform.localPosition.x == 0) {
				// ボリュームをセーブしておく
				PlayerPrefs.SetFloat ("master_volume", Global.MasterVolume);
				PlayerPrefs.SetFloat ("bgm_volume", Global.BgmVolume);
				PlayerPrefs.SetFloat ("se_volume", Global.SeVolume);
				FileController<SaveData>.save (Global.saveData);
				closeOption ();
			} else {
				GameObject.Find ("backOption").transform.localPosition = new Vector3 (0,0,0);
			}
		}
	}
	//--------------------
	// GUIアクション
	//--------------------
	// スタート
	public void OnClickStart(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);
		StartCoroutine ("GoToMain");
	}
	private IEnumerator GoToMain(){
		// The loading overlay shows, and after the delay the Main scene replaces this one.
		// tomeiPanel is not moved back because the scene is left.
		GameObject.Find ("loading3").GetComponent<connecting> ().show();
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		SceneManager.LoadScene ("Main");
	}

	// 終了
	public void OnClickEnd(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);
		StartCoroutine ("GoToQuit");
	}
	private IEnumerator GoToQuit(){
		GameObject.Find ("loading3").GetComponent<connecting> ().show();
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		// The black panel is shown before Application.Quit. Quit has no effect in the editor, so
		// there the screen stays black.
		GameObject.Find("blackPanel").transform.localPosition = new Vector3 (0, 0, 0);
		Application.Quit();
	}
	//--------------------
	// 各ウインドウ
	//--------------------
	// オプションを開く
	public void OnClickOption(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToOption");
	}
	private IEnumerator GoToOption(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		// ButtonOption is re-enabled only later, in closeOption.
		GameObject.Find("backOption").transform.localPosition = new Vector3 (0, 0, 0);
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	//
	public void OnClickSeTest(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToSeTest");
	}
	private IEnumerator GoToSeTest(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		Singleton<SoundPlayer>.instance.playSE ("se_damage");
		yield return new WaitForSeconds (1.0f);
		// 次に押せるように戻す
		MyCanvas.Find<ButtonObj> ("ButtonSeTest").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	// OKを押して、オプションウインドウを閉じる
	public void OnClickOK(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		// ここでセットし、保存をしておく
		PlayerPrefs.SetFloat ("master_volume", Global.MasterVolume);
		PlayerPrefs.SetFloat ("bgm_volume", Global.BgmVolume);
		PlayerPrefs.SetFloat ("se_volume", Global.SeVolume);
		FileController<SaveData>.save (Global.saveData);
		StartCoroutine ("GoToOK");
	}
	private IEnumerator GoToOK(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		closeOption ();
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	// クレジットを開く
	public void OnClickCredits(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToCredits");
	}
	private IEnumerator GoToCredits(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		GameObject.Find ("backCredits").transform.localPosition = new Vector3 (0, 0, 0);
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}
	
	// 画像素材
	public void OnClickGoGraphics(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToGoGraphics");
	}
	private IEnumerator GoToGoGraphics(){
		// The three link buttons share one sequence: wait, open the external page, re-enable the
		// button, then release tomeiPanel.
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		//　外部アプリを立ち上げる
		Application.OpenURL ("http://graphics-credits.example/");
		// 次に押せるように戻す
		MyCanvas.Find<ButtonObj> ("ButtonGoGraphics").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	// BGM
	public void OnClickGoBgm(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToGoBgm");
	}
	private IEnumerator GoToGoBgm(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		//　外部アプリを立ち上げる
		Application.OpenURL ("https://www.assetstore.unity3d.com/");
		// 次に押せるように戻す
		MyCanvas.Find<ButtonObj> ("ButtonGoBgm").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	public void OnClickGoBgm2(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToGoBgm2");
	}
	private IEnumerator GoToGoBgm2(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		//　外部アプリを立ち上げる
		Application.OpenURL ("http://bgm-credits.example/");
		// 次に押せるように戻す
		MyCanvas.Find<ButtonObj> ("ButtonGoBgm2").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	// クレジットを閉じる
	public void OnClickOKCredits(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToOKCredits");
	}
	private IEnumerator GoToOKCredits(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		closeCredits ();
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	//--------------------
	// 処理
	//--------------------
	// オプションを閉じる
	private void closeOption(){
		// PlayerPrefsを保存して終了させる
		PlayerPrefs.Save ();

		// 動かないと困るButtonをReset
		ButtonObj btn = MyCanvas.Find<ButtonObj>("ButtonOption");
		// Both the button that opens options and the OK button are re-enabled, so the window can
		// be opened and confirmed again. The OK, Escape and menu-key paths all close through here.
		btn.Enabled = true;
		GameObject.Find ("backOption").transform.localPosition = new Vector3 (10000, 0, 0);
		// 動かないと困るButtonをReset
		btn = MyCanvas.Find<ButtonObj>("ButtonOK");
		btn.Enabled = true;
	}
	// シークバーの[0.0F/1.0F]
	public void ChangeMasterVolume(){
	}

	// クレジットを閉じる
	private void closeCredits(){
		// 動かないと困るButtonをReset
		ButtonObj btn = MyCanvas.Find<ButtonObj>("ButtonCredits");
		// Mirrors closeOption for the credits window, without touching PlayerPrefs.
		btn.Enabled = true;
		GameObject.Find ("backCredits").transform.localPosition = new Vector3 (10000, 0, 0);
		// 動かないと困るButtonをReset
		btn = MyCanvas.Find<ButtonObj>("ButtonOKCredits");
		btn.Enabled = true;
	}

}
