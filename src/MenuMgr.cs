/*
 * Runs the pause menu and its option and credits sub-panels. A panel is shown by setting its local
 * x to 0 and hidden by setting it to 10000. Each button handler moves tomeiPanel to the origin and
 * starts a coroutine. The coroutine waits (usually Global.BUTTON_TIME), does its work and moves
 * tomeiPanel back to x 10000. Update reads tomeiPanel's x to tell whether such a coroutine is
 * still pending. Opening the menu pauses the game through Global.Pause and closeMenu resumes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuMgr : MonoBehaviour
{
	/// <summary>
	/// Sprites for the ImageMenuPlayer and ImageMenuStr images: the first pair is used when
	/// PlayerSelect is 0, the second pair for any other value.
	/// </summary>
	public Sprite sprBrave;
	public Sprite sprBraveStr;
	public Sprite sprMage;
	public Sprite sprMageStr;

	void Awake(){

	}

	// Use this for initialization
	void Start ()
	{
		// Each panel is looked up before it is deactivated, because GameObject.Find only returns
		// active objects; the references are kept in GameMgr so later code can reactivate them.
		GameMgr._backMenu = GameObject.Find ("backMenu");
		GameMgr._backMenu.SetActive (false);
		GameMgr._backOption = GameObject.Find ("backOption");
		GameMgr._backOption.SetActive (false);
		GameMgr._backCredits = GameObject.Find ("backCredits");
		GameMgr._backCredits.SetActive (false);
	}

	void Update ()
	{
		// Escape closes only one panel per press, checked in order option, credits, menu, so a
		// sub-panel open over the menu is closed first. It acts only when tomeiPanel is at a
		// non-zero x, meaning no button coroutine is mid-transition.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (GameMgr._backOption.transform.localPosition.x == 0.0f) {
				if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0.0f) {
					// Escape on the option panel stores the volumes and save data as OnClickOK
					// does, but closes at once without the BUTTON_TIME wait.
					PlayerPrefs.SetFloat ("master_volume", Global.MasterVolume);
					PlayerPrefs.SetFloat ("bgm_volume", Global.BgmVolume);
					PlayerPrefs.SetFloat ("se_volume", Global.SeVolume);
					FileController<SaveData>.save (Global.saveData);
					closeOption ();
				}
			} else if (GameMgr._backCredits.transform.localPosition.x == 0.0f) {
				if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0.0f) {
					closeCredits ();
				}
			} else if (GameMgr._backMenu.transform.localPosition.x == 0.0f) {
				if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0.0f) {
					closeMenu ();
					// Only this Escape path sets MsgBoxBackCount; closing through the menu key or
					// the close button leaves it alone.
					Global.MsgBoxBackCount = 10;
				}
			}
		}

		// The menu key is Android's Menu key, or M on any platform. It works only in the Main
		// state with none of these back flags raised, and only when option and credits are
		// off-screen, no message box is up and no transition is pending.
		if (GameMgr._state == GameMgr.eState.Main
		    && !Global.TreasureBoxBackFlag
		    && !Global.ShopBackFlag
		    && !Global.SkillBackFlag
		    && !Global.MiracleBackFlag
		    && !Global.HeroBackFlag
		    && !Global.ThankYouBackFlag
		    && !Global.ThankYouMageBackFlag
		    && !Global.ReviewBackFlag
			&& !Global.ContinueBackFlag) {
			if ((Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Menu))
			    || Input.GetKeyDown (KeyCode.M)) {
				if (GameMgr._backOption.transform.localPosition.x != 0.0f) {
					if (GameMgr._backCredits.transform.localPosition.x != 0.0f && !Global.MsgBoxBackFlag) {
						if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0.0f) {
							// Toggles the menu. It closes when the menu is on-screen and
							// MenuBackFlag is set, and opens when the menu is off-screen and the
							// flag is clear. A position that disagrees with the flag does nothing.
							if (GameMgr._backMenu.transform.localPosition.x == 0.0f && Global.MenuBackFlag) {
								closeMenu ();
							} else if (GameMgr._backMenu.transform.localPosition.x != 0.0f && !Global.MenuBackFlag) {
								OnClickMenuKey ();
							}
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Button path into the menu: raises MenuBackFlag and pauses at once, then GoToMenu shows the
	/// panel after Global.BUTTON_TIME. OnClickMenuKey does the same but waits only for the end of
	/// the current frame.
	/// </summary>
	public void OnClickMenu ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		Global.MenuBackFlag = true;
		Global.Pause ();
		StartCoroutine ("GoToMenu");
	}

	IEnumerator GoToMenu ()
	{		

		// All three panels are activated together, so GoToCredits and closeCredits can later find
		// backCredits by name while the menu is open.
		GameMgr._backMenu.SetActive (true);
		GameMgr._backOption.SetActive (true);
		GameMgr._backCredits.SetActive (true);

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		SetMenuParam ();

		// The menu moves on-screen and tomeiPanel moves away only after SetMenuParam has filled in
		// the values.
		GameMgr._backMenu.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickMenuKey ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		Global.MenuBackFlag = true;
		Global.Pause ();
		StartCoroutine ("GoToMenuKey");
	}

	IEnumerator GoToMenuKey ()
	{
		
		GameMgr._backMenu.SetActive (true);
		GameMgr._backOption.SetActive (true);
		GameMgr._backCredits.SetActive (true);

		yield return new WaitForEndOfFrame ();

		SetMenuParam ();

		GameMgr._backMenu.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Fills the menu from save data. PlayerSelect 0 uses the brave sprites and GetPlayer* stats,
	/// and any other value uses the mage sprites and GetPlayerMage* stats. Each stat goes through
	/// Mathf.Round, so a max HP of 152.6 shows as 153.
	/// </summary>
	void SetMenuParam ()
	{
		if (Global.saveData.PlayerSelect == 0) {
			MyCanvas.Find<Image> ("ImageMenuPlayer").sprite = sprBrave;
			MyCanvas.Find<Image> ("ImageMenuStr").sprite = sprBraveStr;
			GameObject.Find ("TextMenuMaxHp").GetComponent<Text> ().text = (string.Empty + Mathf.Round (Global.GetPlayerHpMax ()));
			GameObject.Find ("TextMenuStr").GetComponent<Text> ().text = (string.Empty + Mathf.Round (Global.GetPlayerStr ()));
			GameObject.Find ("TextMenuSpeed").GetComponent<Text> ().text = ("SPEED: " + Mathf.Round (Global.GetPlayerSpd ()));
			GameObject.Find ("TextMenuCharisma").GetComponent<Text> ().text = ("CHARISMA: " + Mathf.Round (Global.GetPlayerCha ()));
		} else {
			MyCanvas.Find<Image> ("ImageMenuPlayer").sprite = sprMage;
			MyCanvas.Find<Image> ("ImageMenuStr").sprite = sprMageStr;
			GameObject.Find ("TextMenuMaxHp").GetComponent<Text> ().text = (string.Empty + Mathf.Round (Global.GetPlayerMageHpMax ()));
			GameObject.Find ("TextMenuStr").GetComponent<Text> ().text = (string.Empty + Mathf.Round (Global.GetPlayerMageStr ()));
			GameObject.Find ("TextMenuSpeed").GetComponent<Text> ().text = ("SPEED: " + Mathf.Round (Global.GetPlayerMageSpd ()));
			GameObject.Find ("TextMenuCharisma").GetComponent<Text> ().text = ("CHARISMA: " + Mathf.Round (Global.GetPlayerMageCha ()));
		}

		GameObject.Find ("TextMenuMaxDistance").GetComponent<Text> ().text = ("MAX     DISTANCE: " + Mathf.Round (Global.saveData.DistanceRecBest) + "km");

		// A best time of 100000000 or more shows a dash instead of a number. Under 10 seconds it
		// keeps four decimals, so 7.25 shows as 7.2500s; otherwise it is rounded, so 12.6 shows as
		// 13s.
		if (Global.saveData.TimeRecBest >= 100000000.0f) {
			GameObject.Find ("TextMenuBestTime").GetComponent<Text> ().text = ("BEST     TIME: " + "-");
		} else if (Global.saveData.TimeRecBest < 10.0f) {
			GameObject.Find ("TextMenuBestTime").GetComponent<Text> ().text = ("BEST     TIME: " + Global.saveData.TimeRecBest.ToString ("0.0000") + "s");
		} else {
			GameObject.Find ("TextMenuBestTime").GetComponent<Text> ().text = ("BEST     TIME: " + Mathf.Round (Global.saveData.TimeRecBest) + "s");
		}
	}

	public void OnClickCloseMenu ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToCloseMenu");
	}

	/// <summary>
	/// closeMenu does the real work after the wait: it deactivates all panels and resumes the game.
	/// </summary>
	IEnumerator GoToCloseMenu ()
	{

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		closeMenu ();

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickSaveExit ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);

		StartCoroutine ("GoToSaveExit");
	}

	/// <summary>
	/// Shows the loading canvas, waits, saves, moves blackPanel to the origin and quits. tomeiPanel
	/// is never moved back, since the application exits.
	/// </summary>
	IEnumerator GoToSaveExit ()
	{
	
		GameObject.Find ("loading3").GetComponent<connecting> ().showCanvas ();

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);
		print ("data saved.");

		GameObject.Find ("blackPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		Application.Quit ();
	}

	/// <summary>
	/// The menu is moved off-screen before the capture and put back at the end of GoToScreenShot,
	/// so the captured frame is taken without it.
	/// </summary>
	public void OnClickScreenShot ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);

		GameMgr._backMenu.transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToScreenShot");
	}

	IEnumerator GoToScreenShot ()
	{
		
		bool errorFlag = false;

		// The name holds the local time as year, month, day, hour, minute, second and
		// milliseconds, giving 17 digits between screenshot and .png. The same name goes to
		// CaptureScreenshot and to imagePath for polling.
		string fileName = System.String.Concat ("screenshot", System.DateTime.Now.ToString ("yyyyMMddhhmmssfff"), ".png");
		string imagePath = Global.ScreenShotFolder + fileName;

		yield return new WaitForEndOfFrame ();

		try {
			DirectoryUtils.SafeCreateDirectory (Global.ScreenShotFolder);
			// Older screenshot*.png files are deleted before the new capture is requested. An
			// exception in any of these steps only sets errorFlag, and the share still runs
			// without an image.
			DirectoryUtils.DeleteDirectoryFiles (Global.ScreenShotFolder, "screenshot*.png");

			Application.CaptureScreenshot ("screenshots/" + fileName); 

		} catch {
			errorFlag = true;
		}

		yield return new WaitForEndOfFrame ();

		GameObject.Find ("loading3").GetComponent<connecting> ().showCanvas ();

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		bool isFileComplete = false;

		// Polls once per frame until the file exists and can be opened for reading with
		// FileShare.None, which fails while another handle holds it. A missing file also makes the
		// open throw, so it counts as locked. Once count reaches 240 the loop gives up with
		// errorFlag set; that is up to 241 frames, about four seconds at 60 fps.
		for (int count = 0; !isFileComplete; count++) {
			yield return new WaitForEndOfFrame ();
			bool isFileExists = false;
			try {
				isFileExists = System.IO.File.Exists (imagePath);
			} catch {
				errorFlag = true;
			}

			bool isFileLocked = false;
			System.IO.FileStream stream = null;
			try {
				stream = new System.IO.FileStream (imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
			} catch {
				isFileLocked = true;
			} finally {
				if (stream != null) {
					stream.Close ();
				}
			}

			isFileComplete = isFileExists && !isFileLocked ? true : false;

			if (count >= 60 * 4) {
				errorFlag = true;
				break;
			}
		}

		yield return new WaitForEndOfFrame ();

		string body = "REACHED UP TO " + Mathf.Round (Global.saveData.Distance) + "km!! #jkl_soft [LEGEND OF RIGEL] ";

		// Sharing happens only on Android and iPhone players. The image is attached only if
		// polling found a complete file and no step failed; otherwise the text and link are shared
		// alone.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (isFileComplete && !errorFlag) {
				SocialConnector.Share (body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", imagePath);
			} else {
				SocialConnector.Share (body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", null);
			}
		}

		// The screen is restored whatever the outcome: the loading canvas is hidden, main BGM
		// restarts, ButtonScreenShot is re-enabled and the menu comes back on-screen.
		GameObject.Find ("loading3").GetComponent<connecting> ().hide ();

		Singleton<SoundPlayer>.instance.playBGM (Global.BgmMain, 0.8f);

		MyCanvas.Find<ButtonObj> ("ButtonScreenShot").Enabled = true;

		GameMgr._backMenu.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickShare ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		Singleton<SoundPlayer>.instance.stopBGM (0.4f);

		StartCoroutine ("GoToShare");
	}

	/// <summary>
	/// Runs the same capture, poll and share sequence as GoToScreenShot, except that the menu
	/// position is not touched and ButtonShare is re-enabled at the end.
	/// </summary>
	IEnumerator GoToShare ()
	{
	

		bool errorFlag = false;

		string fileName = System.String.Concat ("screenshot", System.DateTime.Now.ToString ("yyyyMMddhhmmssfff"), ".png");
		string imagePath = Global.ScreenShotFolder + fileName;

		yield return new WaitForEndOfFrame ();

		try {
			DirectoryUtils.SafeCreateDirectory (Global.ScreenShotFolder);
			DirectoryUtils.DeleteDirectoryFiles (Global.ScreenShotFolder, "screenshot*.png");

			Application.CaptureScreenshot ("screenshots/" + fileName); 

		} catch {
			errorFlag = true;
		}

		yield return new WaitForEndOfFrame ();
	
		GameObject.Find ("loading3").GetComponent<connecting> ().showCanvas ();

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		bool isFileComplete = false;

		Debug.Log ("Saving !! ");

		for (int count = 0; !isFileComplete; count++) {
			yield return new WaitForEndOfFrame ();
			bool isFileExists = false;
			try {
				isFileExists = System.IO.File.Exists (imagePath);
			} catch {
				errorFlag = true;
			}

			bool isFileLocked = false;
			System.IO.FileStream stream = null;
			try {
				stream = new System.IO.FileStream (imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
			} catch {
				isFileLocked = true;
			} finally {
				if (stream != null) {
					stream.Close ();
				}
			}

			isFileComplete = isFileExists && !isFileLocked ? true : false;

			if (count >= 60 * 4) {
				errorFlag = true;
				break;
			}
		}

		yield return new WaitForEndOfFrame ();

		string body = "REACHED UP TO " + Mathf.Round (Global.saveData.Distance) + "km!! #jkl_soft [LEGEND OF RIGEL] ";

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (isFileComplete && !errorFlag) {
				SocialConnector.Share (body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", imagePath);
			} else {
				SocialConnector.Share (body, "https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad", null);
			}
		}

		GameObject.Find ("loading3").GetComponent<connecting> ().hide ();

		Singleton<SoundPlayer>.instance.playBGM (Global.BgmMain, 0.8f);

		MyCanvas.Find<ButtonObj> ("ButtonShare").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickReview ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToReview");
	}

	/// <summary>
	/// Saves the game data, then opens an external page and re-enables ButtonReview.
	/// GoToOtherGames, GoToGoGraphics, GoToGoBgm, GoToGoBgm2 and GoToGoPrivacyPolicy follow the
	/// same wait, save, open, re-enable steps, each with its own button.
	/// </summary>
	IEnumerator GoToReview ()
	{

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.jaldaro.fantasyroad");

		MyCanvas.Find<ButtonObj> ("ButtonReview").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickOtherGames ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToOtherGames");
	}

	/// <summary>
	/// Same pattern as GoToReview, re-enabling ButtonOtherGames.
	/// </summary>
	IEnumerator GoToOtherGames ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("https://play.google.com/store/apps/developer?id=JKL++SOFT");

		MyCanvas.Find<ButtonObj> ("ButtonOtherGames").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickOption ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToOption");
	}

	/// <summary>
	/// Shows the option panel over the menu. Update checks its x to route Escape and to block the
	/// menu key while it is open.
	/// </summary>
	IEnumerator GoToOption ()
	{
	
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		GameMgr._backOption.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickSeTest ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		StartCoroutine ("GoToSeTest");
	}

	/// <summary>
	/// Plays se_damage after the wait, then re-enables ButtonSeTest and moves tomeiPanel away only
	/// one second later.
	/// </summary>
	IEnumerator GoToSeTest ()
	{
	
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		Singleton<SoundPlayer>.instance.playSE ("se_damage");

		yield return new WaitForSeconds (1.0f);

		MyCanvas.Find<ButtonObj> ("ButtonSeTest").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Writes the three volumes to PlayerPrefs and saves game data before the wait. closeOption
	/// then writes PlayerPrefs to disk through PlayerPrefs.Save.
	/// </summary>
	public void OnClickOK ()
	{

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		PlayerPrefs.SetFloat ("master_volume", Global.MasterVolume);
		PlayerPrefs.SetFloat ("bgm_volume", Global.BgmVolume);
		PlayerPrefs.SetFloat ("se_volume", Global.SeVolume);
		FileController<SaveData>.save (Global.saveData);

		StartCoroutine ("GoToOK");
	}

	IEnumerator GoToOK ()
	{
	
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		closeOption ();

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickCredits ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		StartCoroutine ("GoToCredits");
	}

	/// <summary>
	/// backCredits is found by name here and in closeCredits, which works only while it is active,
	/// that is between opening the menu and closeMenu.
	/// </summary>
	IEnumerator GoToCredits ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		GameObject.Find ("backCredits").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickGoGraphics ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToGoGraphics");
	}

	IEnumerator GoToGoGraphics ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("http://graphics-credits.example/");

		MyCanvas.Find<ButtonObj> ("ButtonGoGraphics").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickGoBgm ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToGoBgm");
	}

	IEnumerator GoToGoBgm ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("http://bgm-credits.example/");

		MyCanvas.Find<ButtonObj> ("ButtonGoBgm").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickGoBgm2 ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToGoBgm2");
	}

	IEnumerator GoToGoBgm2 ()
	{

		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("https://www.assetstore.unity3d.com/");

		MyCanvas.Find<ButtonObj> ("ButtonGoBgm2").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickOKCredits ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToOKCredits");
	}

	/// <summary>
	/// Closes only the credits panel; the menu beneath stays open.
	/// </summary>
	IEnumerator GoToOKCredits ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		closeCredits ();

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	public void OnClickGoPrivacyPolicy ()
	{
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);

		StartCoroutine ("GoToGoPrivacyPolicy");
	}

	/// <summary>
	/// Same pattern as GoToReview, re-enabling ButtonGoPrivacyPolicy.
	/// </summary>
	IEnumerator GoToGoPrivacyPolicy ()
	{
		
		yield return new WaitForSeconds (Global.BUTTON_TIME);

		FileController<SaveData>.save (Global.saveData);

		Application.OpenURL ("http://legend-of-rigel.example/privacypolicy");

		MyCanvas.Find<ButtonObj> ("ButtonGoPrivacyPolicy").Enabled = true;

		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Reverses the open path. It re-enables ButtonMenu and ButtonClose, moves the menu off-screen
	/// and clears MenuBackFlag so the menu key opens it next time. It then deactivates all three
	/// panels and calls Global.Resume, pairing with the Global.Pause in OnClickMenu and
	/// OnClickMenuKey.
	/// </summary>
	void closeMenu ()
	{
		ButtonObj obj_but;

		obj_but = MyCanvas.Find<ButtonObj> ("ButtonMenu");
		obj_but.Enabled = true;

		GameMgr._backMenu.transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);

		obj_but = MyCanvas.Find<ButtonObj> ("ButtonClose");
		obj_but.Enabled = true;

		Global.MenuBackFlag = false;

		GameMgr._backMenu.SetActive (false);
		GameMgr._backOption.SetActive (false);
		GameMgr._backCredits.SetActive (false);

		Global.Resume ();
	}

	/// <summary>
	/// PlayerPrefs.Save writes to disk the volumes that callers set. The option panel then moves
	/// off-screen, and ButtonOption and ButtonOK are re-enabled.
	/// </summary>
	void closeOption ()
	{
		PlayerPrefs.Save ();

		ButtonObj obj_but;

		obj_but = MyCanvas.Find<ButtonObj> ("ButtonOption");
		obj_but.Enabled = true;

		GameMgr._backOption.transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);

		obj_but = MyCanvas.Find<ButtonObj> ("ButtonOK");
		obj_but.Enabled = true;
	}

	public void ChangeMasterVolume ()
	{

	}

	/// <summary>
	/// Moves credits off-screen and re-enables ButtonCredits and ButtonOKCredits; the panel stays
	/// active until closeMenu.
	/// </summary>
	void closeCredits ()
	{
		
		MyCanvas.Find<ButtonObj> ("ButtonCredits").Enabled = true;

		GameObject.Find ("backCredits").transform.localPosition = new Vector3 (10000.0f, 0.0f, 0.0f);

		MyCanvas.Find<ButtonObj> ("ButtonOKCredits").Enabled = true;
	}
}
