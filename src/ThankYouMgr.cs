/*
 * Shows the end-of-run result window: it fills in earned diamonds, distance and time, and handles
 * the close, return, share and review buttons. The button handlers move tomeiPanel to x=0, then
 * start a coroutine by name that acts after a delay. Most of these coroutines move tomeiPanel back
 * to x=10000 when they finish. Start caches the window backdrop in GameMgr._backThankYou, and
 * every later method here reaches it through that field. closeWindow is the shared exit path: it
 * saves, hides the backdrop, re-enables the exit buttons, clears Global.ThankYouBackFlag and
 * resumes play.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
// 感谢页面
public class ThankYouMgr : MonoBehaviour {
	public ThankYouMgr(){}
	void Awake(){
	}
	// Use this for initialization
	void Start () {
		// GameObject.Find skips inactive objects, so the backdrop must be found while it is still
		// active and kept in GameMgr._backThankYou. Later code here reaches it only through that
		// field.
		GameMgr._backThankYou = GameObject.Find ("backThankYou");
		GameMgr._backThankYou.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// 返回键处理
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape closes the window only when the backdrop is on-screen at x=0 and tomeiPanel
			// is away from x=0. That is, it acts outside the spans where a button action has moved
			// tomeiPanel to 0.
			if (GameMgr._backThankYou.transform.localPosition.x == 0) {
				if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0) {
					// Like the close button, Escape drops the earned diamonds to 0 before
					// closeWindow saves.
					Global.saveData.PlusDia = 0;
					closeWindow ();
					Global.MsgBoxBackCount = 10;
				}
			}
		}
	}

	//--------------------------------
	//  メッセージボックスを開く
	//--------------------------------
	public void OpenThankYou(){
		// The coroutine is started by its method name as a string, so renaming GoOpenThankYou
		// without changing this string stops the window from opening.
		StartCoroutine ("GoOpenThankYou");
	}
	private IEnumerator GoOpenThankYou(){
		// GameObject.Find returns only active objects, so the backdrop is activated before the
		// lookups below.
		GameMgr._backThankYou.SetActive (true);
		yield return new WaitForEndOfFrame ();

		// Player selection 0 takes its bonus level from MiracleItemLV[11]; any other selection
		// uses MiracleItemLVMage31.
		if (Global.saveData.PlayerSelect == 0) {
			// Diamonds grow with distance, shrink with time, multiply by 8 per stage step and add
			// 5% per bonus level. With Distance 120, stage 2, level 4 and Time 60: 120*10*8*1.2/60
			// gives 192.
			Global.saveData.PlusDia = Mathf.Round (Global.saveData.Distance * 10 * Mathf.Pow (8, Global.GetStage () - 1) * (1+0.05f*Global.saveData.MiracleItemLV[11])/ Global.saveData.Time);
		} else {
			Global.saveData.PlusDia = Mathf.Round (Global.saveData.Distance * 10 * Mathf.Pow (8, Global.GetStage () - 1) * (1+0.05f*Global.saveData.MiracleItemLVMage31)/ Global.saveData.Time);
		}
		// The reward never drops below 8^(stage-1), for example at least 1 on stage 1 and 64 on
		// stage 3, however slow the run.
		if (Global.saveData.PlusDia < Mathf.Pow (8, Global.GetStage () - 1)) {
			Global.saveData.PlusDia = Mathf.Pow (8, Global.GetStage () - 1);
		}
		GameObject.Find ("TextEarnDiamond").GetComponent<Text> ().text = string.Format ("EARN  {0}  DIAMOND", Mathf.Round (Global.saveData.PlusDia));
		GameObject.Find ("TextDistThankYou").GetComponent<Text> ().text = string.Format ("DIST: {0}km", Mathf.Round (Global.saveData.Distance));
		// 10秒を切ると小数第四位まで表示する（秒単位）
		float time = Global.saveData.Time;
		// Times under 10 s keep four decimals, so 7.5 shows as 7.5000. Longer times are rounded to
		// whole seconds, so 12.6 shows as 13.
		if (time < 10) {
			GameObject.Find ("TextTimeThankYou").GetComponent<Text> ().text = string.Format ("TIME: {0}s", time.ToString ("0.0000"));
		} else {
			GameObject.Find ("TextTimeThankYou").GetComponent<Text> ().text = string.Format ("TIME: {0}s", Mathf.Round (time));
		}
		// TimeRecBest keeps the smallest time seen; a slower run leaves it unchanged.
		if (Global.saveData.TimeRecBest > time) {
			Global.saveData.TimeRecBest = time;
		}
		// tomeiPanel comes on-screen for the opening animation. It leaves 0.3 s after the
		// animation ends, in GoCompletePanelThankYou.
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		// パネル
		GameObject.Find("PanelThankYou").transform.localScale = new Vector3 (0f, 0f, 0f);
		GameMgr._backThankYou.transform.localPosition = new Vector3 (0, 0, 0);
		// The flag stays true until closeWindow clears it.
		Global.ThankYouBackFlag = true;
		// The panel was shrunk to scale 0 above and now grows to full size over 0.3 s. iTween then
		// calls completePanelThankYou by name on the ThankYouMgr object, so that method must stay
		// public under that name.
		iTween.ScaleTo (GameObject.Find("PanelThankYou"), iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "oncomplete", "completePanelThankYou", "oncompletetarget", GameObject.Find("ThankYouMgr"), "easeType", "easeOutBack"));
	}

	//--------------------------------
	//  ボタンを押した時の処理
	//--------------------------------
	//---------------------------------------
	// しめるボタンで終了
	//---------------------------------------
	public void OnClickCloseWindow(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		// PlusDia is zeroed before closeWindow saves, so the save it writes holds 0 for it.
		Global.saveData.PlusDia = 0;
		StartCoroutine ("GoToCloseWindow");
	}
	private IEnumerator GoToCloseWindow(){
		// closeWindow runs only after Global.BUTTON_TIME, and tomeiPanel moves off-screen only
		// after that.
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		closeWindow ();
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}
	//---------------------------------------
	// にげるボタン
	//---------------------------------------
	public void OnClickGoBackToTheCastle(){
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);
		// The backdrop moves off at once, not after the delay.
		GameMgr._backThankYou.transform.localPosition = new Vector3 (10000, 0, 0);
		StartCoroutine ("GoToGoBackToTheCastle");
	}
	private IEnumerator GoToGoBackToTheCastle(){
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		// The state is switched before closeWindow resumes play, so the resumed game sees
		// CongratulationsGoCastle.
		GameMgr._state = GameMgr.eState.CongratulationsGoCastle;
		closeWindow ();
	}
	//--------------------------------
	// とじる
	//--------------------------------
	private void closeWindow(){
		// セーブをここで一応する
		FileController<SaveData>.save (Global.saveData);
		// The save runs before the buttons are reset and play resumes. It therefore writes the
		// data as the caller left it, for example with PlusDia already zeroed by the close and
		// Escape paths.
		GameMgr._backThankYou.transform.localPosition = new Vector3 (10000, 0, 0);
		// 連続して押せないように戻す
		ButtonObj btn = MyCanvas.Find<ButtonObj> ("ButtonCloseThankYou");
		// All three exit buttons are re-enabled whichever one was pressed, so each works the next
		// time the window opens.
		btn.Enabled = true;
		btn = MyCanvas.Find<ButtonObj> ("ButtonNoThanksThankYou");
		btn.Enabled = true;
		btn = MyCanvas.Find<ButtonObj> ("ButtonGoCastle");
		btn.Enabled = true;
		Global.ThankYouBackFlag = false;
		// Deactivation comes after the lookups above. The backdrop stays reachable through
		// GameMgr._backThankYou for the next OpenThankYou.
		GameMgr._backThankYou.SetActive (false);
		// ゲーム開始状態に戻して終了する
		Global.Resume ();
		// プリンセスの再登場用の設定
		GameMgr._princessController.SetExitCount (60); // 60秒後に再登場
	}
	//---------------------------------------
	// シェアボタンで終了
	//---------------------------------------
	public void OnClickShare(){
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);
		StartCoroutine ("GoToShare");
	}
	private IEnumerator GoToShare(){
		bool errorFlag = false;
		// The path and error flag are read right after the capture request; the file may not exist
		// yet, so it is polled below.
		Global.CaptureScreenShot ();
		string fileName = Global.ScreenShotFileName;
		string imagePath = Global.ScreenShotFolder + fileName;

		errorFlag = Global.ScreenShotErrorFlag;

		yield return new WaitForEndOfFrame ();
		// connectingを表示する
		GameObject.Find ("loading3").GetComponent<connecting> ().showCanvas ();

		//------------------------
		//  スクリーンショットが完了し、読み込みが可能になるまで待つ
		//------------------------
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		// 保存しておく
		FileController<SaveData>.save (Global.saveData);

		// Each pass of the loop waits one frame. The file counts as ready only when it exists and
		// can be opened for reading with FileShare.None, which fails while any other handle still
		// holds it. After 241 passes the loop stops and sets errorFlag.
		bool isFileComplete = false;
		{
			int count = 0;
			while( ! isFileComplete ){
				yield return new WaitForEndOfFrame();
				//----------------------------
				// ファイルが生成されているか？
				//----------------------------
				bool isFileExists = false;
				try {
					isFileExists = File.Exists (imagePath);
				} catch {
					errorFlag = true;
				}

				//----------------------------
				// ファイルが読み込み中でないか？
				//----------------------------
				bool isFileLocked = false;
				FileStream stream = null;
				try { 
					stream = new FileStream( imagePath, FileMode.Open, FileAccess.Read, FileShare.None); 
				} catch { 
					isFileLocked = true;
				} finally { 
					// The probe stream is closed at once so that this check does not itself keep
					// the file locked.
					if (stream != null) stream.Close(); 
				}

				isFileComplete = ( isFileExists && ! isFileLocked ) ? true : false;

				//------------
				//  タイムアウト
				//------------
				count ++;
				if( count > 240 ){
					errorFlag = true;
					break;
				}
			}
		}
		yield return new WaitForEndOfFrame();
		// SNSで使われるメッセージ
		string body = "REACHED UP TO " + Mathf.Round(Global.saveData.Distance) + "km!! #jkl_soft [LEGEND OF RIGEL] " ;

		// Sharing runs only on iPhone and Android; on other platforms the coroutine goes straight
		// to cleanup. The image is attached only when the file became ready without an error;
		// otherwise the text and link are shared without it.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			if (isFileComplete && ! errorFlag) {
                SocialConnector.Share( body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", imagePath );
			} else {
                SocialConnector.Share( body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", null );
			}
		}
		// Cleanup restores the main BGM and the share button but leaves the result window open.
		GameObject.Find ("loading3").GetComponent<connecting> ().hide ();
		Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
		MyCanvas.Find<ButtonObj>("ButtonThankYouShare").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	//---------------------------------------
	// レビューをしてくれたボタン
	//---------------------------------------
	public void OnClickReview(){
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (0, 0, 0);
		StartCoroutine ("GoToReview");
	}
	private IEnumerator GoToReview(){
		// The save runs before the external page opens; the review button is then re-enabled so it
		// can be pressed again.
		yield return new WaitForSeconds (Global.BUTTON_TIME);
		// セーブをここで一応する
		FileController<SaveData>.save (Global.saveData);
		// レビュー画面を開く
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad");
		MyCanvas.Find<ButtonObj>("ButtonThankYouReview").Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}

	//-------------------------------
	//  感謝の文章表示処理終了
	//-------------------------------
	public void completePanelThankYou(){
		// Stops any scale tween still on the panel, then waits 0.3 s more before releasing
		// tomeiPanel. Escape therefore stays ignored until about 0.6 s after opening.
		iTween.Stop (GameObject.Find ("PanelThankYou"), "scale");
		StartCoroutine ("GoCompletePanelThankYou");
	}
	private IEnumerator GoCompletePanelThankYou(){
		yield return new WaitForSeconds (0.3f);
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3 (10000, 0, 0);
	}
}
