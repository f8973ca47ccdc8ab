/*
 * Shows a review and share panel over the paused game and runs its buttons, each of which waits
 * Global.BUTTON_TIME in a coroutine before acting. "tomeiPanel" is put at x=0 when a button is
 * pressed and moved back to x=10000 once that coroutine finishes. Opening sets
 * Global.ReviewBackFlag, pauses, and slides GameMgr._backReview to x=0. Share, review and
 * other-games save Global.saveData before leaving the game, and closing resumes play and sets
 * GameMgr._state to GameoverFadeIn.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.IO;
using System;

public class ReviewMgr : MonoBehaviour {

	public Sprite sprBrave;
	public Sprite sprMage;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		// GameObject.Find returns only active objects, so backReview must be active when the scene
		// loads; it is hidden straight after being cached.
		GameMgr._backReview = GameObject.Find("backReview");
		GameMgr._backReview.SetActive( false );
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape closes only while the panel sits at x=0 and tomeiPanel is away from 0, so it
			// is ignored while a button's coroutine is still running.
			if (GameMgr._backReview.transform.localPosition.x == 0 )
			{
				if (GameObject.Find("tomeiPanel").transform.localPosition.x != 0 )
				{
					closeWindow();
				}
			}
		}
	}
	public void DispReviewWindow () {
		//たまご画面を消去
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);

		Global.ReviewBackFlag = true;	//ゲーム停止

		Global.Pause();

		// The coroutine is started by its name string, so renaming GoToReviewWindow stops it from
		// starting without a compile error.
		StartCoroutine ("GoToReviewWindow");
	}
	
	private IEnumerator GoToReviewWindow()
	{
		GameMgr._backReview.SetActive( true );

		//アニメ待ち
		yield return new WaitForSeconds(Global.BUTTON_TIME);

		// 画面をカメラの位置に移動させ画面を消す
		GameMgr._backReview.transform.localPosition = new Vector3(0, 0, 0);
		//たまご画面を再度表示
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);

	}
	public void OnClickCloseWindow () {

		//たまご画面を消去
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
		
		StartCoroutine ("GoToCloseWindow");
	}
	
	private IEnumerator GoToCloseWindow()
	{
		//アニメ待ち
		yield return new WaitForSeconds(Global.BUTTON_TIME);

		closeWindow();
	}

	public void OnClickShare () {
		
		//たまご画面を消去
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
		
		StartCoroutine ("GoToShare");
	}

	//シェア
	private IEnumerator GoToShare()
	{
		
		//変数
		bool errorFlag = false;
		
		//---　スクリーンショットファイルパス取得　---//
		// ファイル名
		string fileName = Global.ScreenShotFileName;
		// フルパス（各プラットフォーム向け画像保存先パスは共通で使われる変数です）
		string imagePath = Global.ScreenShotFolder + fileName;
		
		//ロード
		errorFlag = Global.ScreenShotErrorFlag;
		// The loading display stays up until the share call returns and is hidden near the end of
		// this coroutine.
		GameObject.Find ("loading3").GetComponent<connecting>().showCanvas();

		//アニメ待ち
		yield return new WaitForSeconds(Global.BUTTON_TIME);

		//---　セーブ　---//
		FileController<SaveData>.save (Global.saveData);
		
		
		//---　ファイルの存在チェック　---//
		//撮影完了のチェック
		Boolean isFileComplete = false;
		{
			// Each frame the file must both exist and open with FileShare.None; an exclusive open
			// fails while another writer still holds it. The count limit ends the wait: at the
			// 241st failed check count becomes 241 (> 240), errorFlag is set and the loop exits,
			// about four seconds at 60 fps.
			int count = 0;
			while (!isFileComplete)
			{
				yield return new WaitForEndOfFrame();
				Boolean isFileExists = false;
				
				//ファイルが存在しなかった場合の処理を記述
				try {
					isFileExists = File.Exists(imagePath);
				}catch(Exception){
					// A failed existence check sets errorFlag for good; a locked frame only
					// waits for the next one.
					errorFlag = true;
				}
				//ファイルのロック判定
				bool isFileLocked = false;
				FileStream stream = null;
				try {
					// loking the file
					stream = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.None);
				}catch(Exception){
					isFileLocked = true;
				}finally{
					if (stream != null) stream.Close();
				}
				// コピー完了判定：ファイルが存在している　＆　ファイルがロックされていない
				isFileComplete = (isFileExists && !isFileLocked)? true : false;
				
				//240フレーム経過でループを抜ける
				count ++; if (count > 60*4) {
					errorFlag = true;
					break;
				}
			}
		}
		yield return new WaitForEndOfFrame();
		
		
		//---　テキスト　---//
		string body = "REACHED UP TO " + Mathf.Round(Global.saveData.DistanceRec) + "km!! #beldavik_soft [LEGEND OF RIGEL] ";
		
		//---　シェア画面呼び出し　---//
		// Androidだった場合の処理を記載
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.OSXEditor
		    ){
			// Sharing happens only on Android or the macOS editor. The image is attached only when
			// the file check passed and errorFlag is still false, including the value copied from
			// Global.ScreenShotErrorFlag. Otherwise the text and link are shared with a null
			// image.
			if (isFileComplete && !errorFlag) {	//スクリーンショット成功
				SocialConnector.Share(
					body
					,"https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad"
					,imagePath);
			} else {	//スクリーンショット失敗
				SocialConnector.Share(
					body
					,"https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad"
					,null);
			}
			
		}
		//ロード非表示
		GameObject.Find ("loading3").GetComponent<connecting>().hide();
		// These steps run on every platform, so the share button and tomeiPanel are restored even
		// when nothing was shared.
		MyCanvas.Find<ButtonObj>( "ButtonReviewShare").Enabled = true;
		
		//たまご画面を再度表示
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
		
	}

	public void OnClickReview () {
		
		//たまご画面を消去
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
		
		StartCoroutine ("GoToReview");
	}

	//Review
	private IEnumerator GoToReview()
	{
		
		//アニメ待ち
		yield return new WaitForSeconds(Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);
		
		Application.OpenURL(  "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad");
		
		MyCanvas.Find<ButtonObj>( "ButtonReviewReview").Enabled = true;
		//たまご画面を再度表示
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
	}
	public void OnClickOtherGames () {
		
		//たまご画面を消去
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
		
		StartCoroutine ("GoToOtherGames");
	}
	
	//OtherGames
	private IEnumerator GoToOtherGames()
	{
		
		//アニメ待ち
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		
		FileController<SaveData>.save (Global.saveData);
		
		Application.OpenURL(  "https://play.google.com/store/apps/developer?id=BELDAVIK++SOFT");
	
		MyCanvas.Find<ButtonObj>( "ButtonReviewOtherGames").Enabled = true;
		//たまご画面を再度表示
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
	}
	
	/// <summary>
	/// Moves the panel off screen, re-enables the close button and clears ReviewBackFlag, then
	/// deactivates the panel, resumes the game and sets the gameover fade-in state.
	/// </summary>
	private void closeWindow()
	{
		// 画面をカメラの位置から移動させ画面を消す
		GameMgr._backReview.transform.localPosition = new Vector3(10000, 0, 0);

		//ボタン
		ButtonObj button = MyCanvas.Find<ButtonObj>( "ButtonReviewClose" );
		button.Enabled = true;
		
		Global.ReviewBackFlag = false;	//ゲーム再開
		
		GameMgr._backReview.SetActive( false );

		Global.Resume();

		GameMgr._state = GameMgr.eState.GameoverFadeIn;	//遷移
	}
}
