/*
 * Drives a thank-you window whose buttons lead to closing it, resetting the mage character's saved
 * stats, sharing a screenshot, or opening a store page. The window and a panel named tomeiPanel
 * are shown by moving them to x 0 and hidden by moving them to x 10000. tomeiPanel is moved in
 * while a button coroutine or the opening animation runs and moved out when it ends, and the
 * Escape handler closes the window only while tomeiPanel is out. The button coroutines wait
 * Global.BUTTON_TIME and write Global.saveData to disk before finishing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ThankYouMageMgr : MonoBehaviour
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// The window is looked up once here, kept in GameMgr._backThankYouMage and deactivated;
		// the open and close paths reach it only through that static field.
		GameMgr._backThankYouMage = GameObject.Find("backThankYouMage");
		GameMgr._backThankYouMage.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape closes only when the window sits at x 0 and tomeiPanel is away from the
			// origin, i.e. while no transition is running.
			if (GameMgr._backThankYouMage.transform.localPosition.x == 0) {
				if (GameObject.Find("tomeiPanel").transform.localPosition.x != 0) {
					closeWindow();
					Global.MsgBoxBackCount = 10;
				}
			}
		}
	}

	public void OpenThankYouMage()
	{
		StartCoroutine("GoOpenThankYouMage");
	}
	/// <summary>
	/// Activates the window and waits a frame before positioning it. It then scales the panel from
	/// 0 to 1 in 0.3 s with an easeOutBack curve; tomeiPanel stays at the origin until
	/// completePanelThankYouMage moves it away.
	/// </summary>
	private IEnumerator GoOpenThankYouMage()
	{
		GameMgr._backThankYouMage.SetActive(true);
		yield return new WaitForEndOfFrame();
		
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
		GameObject.Find("PanelThankYouMage").transform.localScale = new Vector3(0f, 0f, 0f);
		GameMgr._backThankYouMage.transform.localPosition = new Vector3(0f, 0f, 0f);
		Global.ThankYouMageBackFlag = true;
		// This flag reaches disk when closeWindow saves.
		Global.saveData.ThankYouMageFlag = 1;
		
		// The completion callback is sent to the object named ThankYouMageMgr, so that object must
		// exist and carry this component.
		iTween.ScaleTo(GameObject.Find("PanelThankYouMage"), iTween.Hash(
		"scale", new Vector3(1.0f, 1.0f, 1.0f),
			"time", 0.3f, 
		"oncomplete", "completePanelThankYouMage",
		"oncompletetarget", GameObject.Find("ThankYouMageMgr"),
		"easeType", "easeOutBack"));
	}

	public void OnClickCloseWindow()
	{
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
		StartCoroutine("GoToCloseWindow");
	}
	/// <summary>
	/// tomeiPanel is moved away only after closeWindow has finished.
	/// </summary>
	private IEnumerator GoToCloseWindow()
	{
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		closeWindow();
		
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0f, 0f);
	}

	public void OnClickMakeFriendMage()
	{
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
		// The window leaves the screen and the game state changes at once; the save values are
		// reset only after the delay.
		GameMgr._backThankYouMage.transform.localPosition = new Vector3(10000f, 0f, 0f);
		GameMgr._state = GameMgr.eState.MakeFriendMage;
		StartCoroutine("GoToMakeFriendMage");
	}
	private IEnumerator GoToMakeFriendMage()
	{
		// Resets the mage to starting values: level 1, 3000 HP and strength, each of the six
		// skills back to level 0 with its effect time and cooldown (e.g. 12 * 60 = 720 for
		// FireBall), and all 25 MiracleItemLVMage entries to 0.
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		Global.saveData.LVMage = 1;
		Global.saveData.TutorialFlagHero = false;
		
		Global.saveData.PlayerMageHp = 3000;
		Global.saveData.PlayerMageHpMax = 3000;
		Global.saveData.PlayerMageStr = 3000;
		Global.saveData.PlayerMageSpd = 150;
		Global.saveData.PlayerMageCha = 100;
		Global.saveData.CriticalChanceMage = 0.05f;
		Global.saveData.CriticalDamageMage = 2;
		
		Global.saveData.FireBallLV = 0;
		Global.saveData.FireBallStatus = 0;
		Global.saveData.FireBallEffectSec = 5;
		Global.saveData.FireBallCoolDownSec = 12 * 60;
		
		Global.saveData.AvatarLV = 0;
		Global.saveData.AvatarStatus = 0;
		Global.saveData.AvatarEffectSec = 10;
		Global.saveData.AvatarCoolDownSec = 5 * 60;
		
		Global.saveData.HiddenArtLV = 0;
		Global.saveData.HiddenArtStatus = 0;
		Global.saveData.HiddenArtEffectSec = 10;
		Global.saveData.HiddenArtCoolDownSec = 7 * 60;
		
		Global.saveData.CoinMissileLV = 0;
		Global.saveData.CoinMissileStatus = 0;
		Global.saveData.CoinMissileEffectSec = 0;
		Global.saveData.CoinMissileCoolDownSec = 10 * 60;
		
		Global.saveData.StealDiamondsLV = 0;
		Global.saveData.StealDiamondsStatus = 0;
		Global.saveData.StealDiamondsEffectSec = 10;
		Global.saveData.StealDiamondsCoolDownSec = 9 * 60;
		
		Global.saveData.TeleportLV = 0;
		Global.saveData.TeleportStatus = 0;
		Global.saveData.TeleportEffectSec = 4;
		Global.saveData.TeleportCoolDownSec = 10 * 60;
		
		Global.saveData.MiracleItemLVMage11 = 0;
		Global.saveData.MiracleItemLVMage12 = 0;
		Global.saveData.MiracleItemLVMage13 = 0;
		Global.saveData.MiracleItemLVMage14 = 0;
		Global.saveData.MiracleItemLVMage15 = 0;
		Global.saveData.MiracleItemLVMage21 = 0;
		Global.saveData.MiracleItemLVMage22 = 0;
		Global.saveData.MiracleItemLVMage23 = 0;
		Global.saveData.MiracleItemLVMage24 = 0;
		Global.saveData.MiracleItemLVMage25 = 0;
		Global.saveData.MiracleItemLVMage31 = 0;
		Global.saveData.MiracleItemLVMage32 = 0;
		Global.saveData.MiracleItemLVMage33 = 0;
		Global.saveData.MiracleItemLVMage34 = 0;
		Global.saveData.MiracleItemLVMage35 = 0;
		Global.saveData.MiracleItemLVMage41 = 0;
		Global.saveData.MiracleItemLVMage42 = 0;
		Global.saveData.MiracleItemLVMage43 = 0;
		Global.saveData.MiracleItemLVMage44 = 0;
		Global.saveData.MiracleItemLVMage45 = 0;
		Global.saveData.MiracleItemLVMage51 = 0;
		Global.saveData.MiracleItemLVMage52 = 0;
		Global.saveData.MiracleItemLVMage53 = 0;
		Global.saveData.MiracleItemLVMage54 = 0;
		Global.saveData.MiracleItemLVMage55 = 0;
		
		// closeWindow writes these reset values to disk.
		closeWindow();
	}

	/// <summary>
	/// Shared close path for Escape, the close button and the mage reset. It saves, hides and
	/// deactivates the window, re-enables its three buttons, clears ThankYouMageBackFlag and
	/// resumes the game.
	/// </summary>
	private void closeWindow()
	{
		FileController<SaveData>.save(Global.saveData);
		GameMgr._backThankYouMage.transform.localPosition = new Vector3(10000f, 0f, 0f);
		ButtonObj btn = MyCanvas.Find<ButtonObj>("ButtonCloseThankYouMage");
		btn.Enabled = true;
		btn = MyCanvas.Find<ButtonObj>("ButtonNoThanksThankYouMage");
		btn.Enabled = true;
		btn = MyCanvas.Find<ButtonObj>("ButtonMakeFriendMage");
		btn.Enabled = true;
		Global.ThankYouMageBackFlag = false;
		GameMgr._backThankYouMage.SetActive(false);
		Global.Resume();
		GameMgr._rouyaMageController.SetExitCount(60);
	}

	public void OnClickShare()
	{
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
		// Music fades out over 0.4 s during sharing, and the main track is restarted with a 0.8 s
		// fade at the end.
		Singleton<SoundPlayer>.instance.stopBGM(0.4f);
		StartCoroutine("GoToShare");
	}
	private IEnumerator GoToShare()
	{
		bool errorFlag = false;
		// The path and error flag are read right after the capture call; the loop below waits for
		// a file to be ready at that path.
		Global.CaptureScreenShot();
		string fileName = Global.ScreenShotFileName;
		string imagePath = Global.ScreenShotFolder + fileName;
		errorFlag = Global.ScreenShotErrorFlag;
		
		yield return new WaitForEndOfFrame();
		GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		FileController<SaveData>.save(Global.saveData);

		bool isFileComplete = false;
		int count = 0;
		// Polls once per frame. The file counts as complete when it exists and can be opened for
		// reading with FileShare.None, which throws while another handle holds it or when it is
		// missing. After 241 polls the loop sets errorFlag and gives up.
		while (isFileComplete == false) {
			yield return new WaitForEndOfFrame();
			bool isFileExists = false;
			try {
				isFileExists = System.IO.File.Exists(imagePath);
			} catch {
				errorFlag = true;
			}
			bool isFileLocked = false;
			System.IO.FileStream stream = null;
			try {
				stream = new System.IO.FileStream(imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
			} catch {
				isFileLocked = true;
			} finally {
				if (stream != null)
					stream.Close();
			}
			isFileComplete = (isFileExists && !isFileLocked) ? true : false;
			count++;
			if (count > 240) {
				errorFlag = true;
				break;
			}
		}

		yield return new WaitForEndOfFrame();		// 画像ファイル加工されるのを待つ
		string body;
		body = "REACHED UP TO " + Mathf.Round(Global.saveData.Distance) + "km!! #jaldaro [LEGEND OF RIGEL] ";
		
		if ((Application.platform == RuntimePlatform.IPhonePlayer)
			|| (Application.platform == RuntimePlatform.Android)
		) {
			//define text data to share	
			if (isFileComplete && !errorFlag) {
				SocialConnector.Share (body,
				"https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad"
				, imagePath);
			} else {
				SocialConnector.Share (body,
				"https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad"
				, null);
			}
		}
		GameObject.Find("loading3").GetComponent<connecting>().hide();
		Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
		ButtonObj btn = MyCanvas.Find<ButtonObj>("ButtonThankYouMageShare");
		btn.Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0f, 0f);
	}

	public void OnClickReview()
	{
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
		StartCoroutine("GoToReview");
	}

	/// <summary>
	/// Saves before Application.OpenURL opens the page outside the game, then re-enables the review
	/// button.
	/// </summary>
	private IEnumerator GoToReview()
	{
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		FileController<SaveData>.save(Global.saveData);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad");
		ButtonObj btn = MyCanvas.Find<ButtonObj>("ButtonThankYouMageReview");
		btn.Enabled = true;
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0f, 0f);
	}

	public void completePanelThankYouMage()
	{
		// Stops the scale tween, then after a further 0.3 s moves tomeiPanel off screen, which
		// lets Escape close the window again.
		iTween.Stop(GameObject.Find("PanelThankYouMage"), "scale");
		StartCoroutine("GoCompletePanelThankYouMage");
	}

	private IEnumerator GoCompletePanelThankYouMage()
	{
		yield return new WaitForSeconds(0.3f);
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0f, 0f);
	}
}
