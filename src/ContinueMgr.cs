/*
 * Runs the continue dialog. Pressing Escape or the close button hides it and restores the main BGM
 * unless the boss track is playing. The continue button rewinds the save data to the continue
 * point, moves both player objects, refills HP, saves, and starts an ad. Start must run before
 * Update and closeWindow, because both read the panel that Start finds. The button handlers move
 * tomeiPanel to the origin before their delayed coroutine runs, and Escape acts only while that
 * panel is away from x 0.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ContinueMgr : MonoBehaviour {

	public Sprite sprBrave;
	public Sprite sprMage;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
		GameMgr._backContinue = GameObject.Find("backContinue");
		GameMgr._backContinue.SetActive(false);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			//　コンテニュー確認画面
			if(GameMgr._backContinue.transform.localPosition.x == 0){
				if(GameObject.Find ("tomeiPanel").transform.localPosition.x != 0){
					//BGMを戻す
					if(Global.BgmMain != "bgm_boss"){
						// Player 0 uses bgm_main, and any other selection uses the mage track.
						if(Global.saveData.PlayerSelect == 0){
							Global.BgmMain = "bgm_main";
						}else{
							Global.BgmMain = "bgm_mainMage";
						}
					}
					closeWindow();
				}
			}
		}
	}

	public void OnClickCloseWindow(){
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0,0,0); 
		//BGMを戻す
		if(Global.BgmMain != "bgm_boss"){
			if(Global.saveData.PlayerSelect == 0){
				Global.BgmMain = "bgm_main";
			}else{
				Global.BgmMain = "bgm_mainMage";
			}
		}

		//戻る
		StartCoroutine("GoToCloseWindow");
	}

	IEnumerator GoToCloseWindow(){
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);	//暗転回避
		closeWindow();
	}

	public void OnClickContinue(){
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0,0,0); 

		//BGMをフェードアウト
		Singleton<SoundPlayer>.instance.stopBGM(0.4f);

		//チュートリアルはクリア
		Global.saveData.TutorialFlag = false;

		//再開させる
		StartCoroutine("GoToContinue");
	}

	IEnumerator GoToContinue(){
		GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
		yield return new WaitForSeconds (Global.BUTTON_TIME);	//暗転回避

		//コンテニュー地点に戻す
		Global.saveData.Distance = Global.saveData.DistanceContinue;
		Global.saveData.MapNo = Global.saveData.MapNoContinue;
		// The continue point is cleared after use, so both fields read 0 on the next continue.
		Global.saveData.DistanceContinue = 0;
		Global.saveData.MapNoContinue = 0;

		//前に戻す
		Transform tfPlayer;
		if(Global.saveData.PlayerSelect == 0){
			tfPlayer = GameMgr._player.GetComponent<Transform>();
			tfPlayer.position = new Vector3(tfPlayer.position.x,Global.saveData.Distance-0.3f,tfPlayer.position.z);

			tfPlayer = GameMgr._playerMage.GetComponent<Transform>();
			// The unselected character is moved to x -10000, and both characters get a y of
			// Distance minus 0.3.
			tfPlayer.position = new Vector3(-10000,Global.saveData.Distance-0.3f,tfPlayer.position.z);
		}else{
			tfPlayer = GameMgr._player.GetComponent<Transform>();
			tfPlayer.position = new Vector3(-10000,Global.saveData.Distance-0.3f,tfPlayer.position.z);

			tfPlayer = GameMgr._playerMage.GetComponent<Transform>();
			tfPlayer.position = new Vector3(tfPlayer.position.x,Global.saveData.Distance-0.3f,tfPlayer.position.z);
		}

		//背景の移動
		GameObject.Find("back").transform.position = new Vector3(0,153.6f*(Global.saveData.MapNo-1),0);

		//HPリセット
		if(Global.saveData.PlayerSelect == 0){
			Global.saveData.PlayerHp = Global.GetPlayerHpMax();
		}else{
			Global.saveData.PlayerMageHp = Global.GetPlayerMageHpMax();
		}
		FileController<SaveData>.save(Global.saveData);

		//おまけ広告を始める
		UniAdScript ad;
		ad = GameObject.Find ("UniAdObject").GetComponent<UniAdScript>();

		ad.StartUniAd (2);
	}

	public void closeWindow(){
		// Does nothing unless ContinueBackFlag is set, and it is cleared below, so a second call
		// does nothing.
		if(Global.ContinueBackFlag == true){
			GameMgr._backContinue.transform.localPosition = new Vector3(10000,0,0); 
			
			//ほかの操作をいったん可能に
			ButtonObj button;
			button = MyCanvas.Find<ButtonObj>("ButtonContinueClose");	
			button.Enabled = true;
			button = MyCanvas.Find<ButtonObj>("ButtonNoThanksContinue");	
			button.Enabled = true;
			button = MyCanvas.Find<ButtonObj>("ButtonContinueMovie");	
			button.Enabled = true;

			//Backの操作もできるようにしておく
			Global.ContinueBackFlag = false;
			GameMgr._backContinue.SetActive(false);
			
			// After resuming, GameMgr moves to the game-over fade-in state.
			Global.Resume();
			GameMgr._state = GameMgr.eState.GameoverFadeIn;
		}
	}
}
