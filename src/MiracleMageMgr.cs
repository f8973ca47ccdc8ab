/*
 * Runs the mage's miracle-item panel: 25 slots, each with a level kept in Global, where level 0
 * means locked. Start fills the detail labels for slot 0, counts the unlocked slots and prices
 * both buttons. The slot click handlers call moveCursor, which moves the cursor and refreshes the
 * details. The level-up and buy coroutines spend diamonds, change a level, refresh labels and
 * buttons, and save. The static selMiracleNo and unlockedMiracleItemNum hold the selection and
 * unlock count shared by all of these, and Start resets both.
 */
using UnityEngine;
using System.Collections;

public class MiracleMageMgr : MonoBehaviour
{
	public Sprite sprLockedItem;
	/// <summary>
	/// Indexed by slot number, so SetIcons needs one sprite for each of the 25 slots.
	/// </summary>
	public Sprite[] sprMiracleItem;
	/// <summary>
	/// Slot index is also the index into this array and the case number in GetMiracleDesc, so all
	/// three must stay in the same order.
	/// </summary>
	string[] miracleName = new string[] { "ENCHANTED STRAP", "HEAVENLY ARTIFACT", "INFINITE PLANT", "POTION OF LIFE", "MAGIC POTION", "MIRACLE STAFF", "SUPER ORB", "KING'S CUBE", "GALACTIC STAFF", "TREASURE HORN", "TRANSCEND BAG", "DEVIL SKULL", "BOOK OF ALL THINGS", "FIRE ORB", "LAST BOOK", "MASK OF AVATAR", "SPLIT DRAG", "NINJA SCROLL", "CUP OF WORLD", "GREAT RUNE", "MYSTERIOUS HOURGLASS", "ATOMIC PYRAMID", "DECORATION OF ANOTHER WORLD", "ANCIENT DIAMOND", "ROCK OF DEADLY SINS" };
	
	void Awake() {
	}
	
	// Use this for initialization
	void Start()
	{
		// The statics outlive a scene, so both are reset here before anything reads them.
		selMiracleNo = 0;
		unlockedMiracleItemNum = 0;
		SetIcons();
		
		// The same locked-or-unlocked display as in moveCursor, applied to slot 0 as the first
		// selection.
		if (Global.GetMiracleItemLVMage(selMiracleNo) == 0)
		{
			GameObject.Find("TextItemNameMage").GetComponent<TextObj>().Label = "LOCKED ITEM";
			GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = "LEVEL: 0";
			GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = "LOCKED ITEM DESC";
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = "-";
		}
		else
		{
			GameObject.Find("TextItemNameMage").GetComponent<TextObj>().Label = miracleName[selMiracleNo];
			GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo)));
			GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);

			// Levelling up costs 2 to the power of the current rounded level, for example level 3
			// costs 8 diamonds. With too few diamonds the button stays disabled.
			if (Global.saveData.Dia < Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))) )
			{
				GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
			}
			else
			{
				GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = true;
			}
				
			GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))) + "d";
		}

		// Counts the slots whose level is above zero. GoToBuyNextItem relies on this count
		// matching the number of locked slots when it picks a random slot.
		unlockedMiracleItemNum = 0;
		for (int i = 0; i < 25; i++)
		{
			if (Global.GetMiracleItemLVMage(i) > 0)
			{
				unlockedMiracleItemNum++;
			}
		}
		if (unlockedMiracleItemNum >= 25)
		{
			GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = "-";
		}
		else
		{
			// The next unlock costs 2 to the power of the unlocked count, for example 4 unlocked
			// items make the next cost 16 diamonds. At 25 the button is disabled and shows "-".
			if (Global.saveData.Dia < Mathf.Pow(2f, unlockedMiracleItemNum))
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			}
			else
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = true;
			}
			
			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, unlockedMiracleItemNum) + "d";
		}

		GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().SetSeClick("se_levelUpItem");
		GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().SetSeClick("se_buyNextItem");

		// GameObject.Find only returns active objects, so the reference is stored before the panel
		// is deactivated. Update and closeWindow reach it through GameMgr afterwards.
		GameMgr._backMiracleMage = GameObject.Find("backMiracleMage");
		GameMgr._backMiracleMage.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		// Back button
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// x at 0 is taken as the panel being on screen, because closeWindow moves it to x
			// 10000 to hide it.
			if (GameMgr._backMiracleMage.transform.localPosition.x == 0)
			{
				// OnClickCloseButton places tomeiPanel at x 0 for the length of its close delay,
				// so Escape does nothing while a button close is already pending.
				if (GameObject.Find("tomeiPanel").transform.localPosition.x != 0)
				{
					closeWindow();
					// Set only on the Escape path, not when the close button is used.
					Global.MsgBoxBackCount = 10;
				}
			}
		}
	}

	/// <summary>
	/// Shows the locked sprite for each level-0 slot and the slot's own sprite for the others.
	/// Objects are looked up by the name "ImageMiracleMage" plus the index, so slots 0 to 24 must
	/// exist in the scene.
	/// </summary>
	void SetIcons()
	{
		for (int i = 0; i < 25; i++)
		{
			if (Global.GetMiracleItemLVMage(i) == 0)
			{
				GameObject.Find("ImageMiracleMage" + i).GetComponent<UnityEngine.UI.Image>().sprite = sprLockedItem;
			}
			else
			{
				GameObject.Find("ImageMiracleMage" + i).GetComponent<UnityEngine.UI.Image>().sprite = sprMiracleItem[i];
			}
		}
	}
	
	public void OnClickCloseButton()
	{
		// Puts tomeiPanel at x 0 until the coroutine has closed the window, then moves it back off
		// screen.
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
		StartCoroutine("GoToCloseButton");
	}
	
	IEnumerator GoToCloseButton()
	{
		// The window closes only after this delay.
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		closeWindow();
		GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0, 0);
	}
	
	void closeWindow()
	{
		// Hides the panel by moving it off screen, then turns it off with SetActive(false) below.
		// Update's position check reads the x value set here.
		GameObject.Find("backMiracleMage").transform.localPosition = new Vector3(10000f, 0, 0);
		ButtonObj closeButton = MyCanvas.Find<ButtonObj>("ButtonCloseMiracleMage");
		closeButton.Enabled = true;
		ButtonObj miracleButton = MyCanvas.Find<ButtonObj>("ButtonMiracle");
		miracleButton.Enabled = true;
		
		// Clears the flag, re-enables the close and miracle buttons and calls Global.Resume, so
		// the window leaves no state behind when it closes.
		Global.MiracleBackFlag = false;
		GameMgr._backMiracleMage.SetActive(false);
		Global.Resume();
	}

	/// <summary>
	/// Each of the 25 handlers passes its slot index and the matching image name to moveCursor.
	/// </summary>
	public void OnClickMiracle0()
	{
		moveCursor(0, "ImageMiracleMage0");
	}
	
	public void OnClickMiracle1()
	{
		moveCursor(1, "ImageMiracleMage1");
	}
	
	public void OnClickMiracle2()
	{
		moveCursor(2, "ImageMiracleMage2");
	}
	
	public void OnClickMiracle3()
	{
		moveCursor(3, "ImageMiracleMage3");
	}
	
	public void OnClickMiracle4()
	{
		moveCursor(4, "ImageMiracleMage4");
	}
	
	public void OnClickMiracle5()
	{
		moveCursor(5, "ImageMiracleMage5");
	}
	
	public void OnClickMiracle6()
	{
		moveCursor(6, "ImageMiracleMage6");
	}
	
	public void OnClickMiracle7()
	{
		moveCursor(7, "ImageMiracleMage7");
	}
	
	public void OnClickMiracle8()
	{
		moveCursor(8, "ImageMiracleMage8");
	}
	
	public void OnClickMiracle9()
	{
		moveCursor(9, "ImageMiracleMage9");
	}
	
	public void OnClickMiracle10()
	{
		moveCursor(10, "ImageMiracleMage10");
	}
	
	public void OnClickMiracle11()
	{
		moveCursor(11, "ImageMiracleMage11");
	}
	
	public void OnClickMiracle12()
	{
		moveCursor(12, "ImageMiracleMage12");
	}
	
	public void OnClickMiracle13()
	{
		moveCursor(13, "ImageMiracleMage13");
	}
	
	public void OnClickMiracle14()
	{
		moveCursor(14, "ImageMiracleMage14");
	}
	
	public void OnClickMiracle15()
	{
		moveCursor(15, "ImageMiracleMage15");
	}
	
	public void OnClickMiracle16()
	{
		moveCursor(16, "ImageMiracleMage16");
	}
	
	public void OnClickMiracle17()
	{
		moveCursor(17, "ImageMiracleMage17");
	}
	
	public void OnClickMiracle18()
	{
		moveCursor(18, "ImageMiracleMage18");
	}
	
	public void OnClickMiracle19()
	{
		moveCursor(19, "ImageMiracleMage19");
	}
	
	public void OnClickMiracle20()
	{
		moveCursor(20, "ImageMiracleMage20");
	}
	
	public void OnClickMiracle21()
	{
		moveCursor(21, "ImageMiracleMage21");
	}
	
	public void OnClickMiracle22()
	{
		moveCursor(22, "ImageMiracleMage22");
	}
	
	public void OnClickMiracle23()
	{
		moveCursor(23, "ImageMiracleMage23");
	}

	public void OnClickMiracle24()
	{
		moveCursor(24, "ImageMiracleMage24");
	}

	// Mage Item Frame 이동
	public void moveCursor(int miracleNo, string imageMiracleStr)
	{
		// Clicking the slot that is already selected plays no sound and moves nothing. Because
		// Start selects 0, the first click on slot 0 does nothing.
		if (selMiracleNo == miracleNo)
			return; // 변경 없음

		selMiracleNo = miracleNo;

		GameObject imageMiracle = GameObject.Find(imageMiracleStr);
		
		Singleton<SoundPlayer>.instance.playSE("se_select");
		
		// The cursor takes 0.1 seconds to slide to the clicked slot. Only the image's world x and
		// y are used, and z is set to 0.
		iTween.MoveTo(GameObject.Find("ImageMiracleCursorMage"), iTween.Hash(
			"position", new Vector3(imageMiracle.transform.position.x, imageMiracle.transform.position.y, 0),
			"time", 0.1f,
			"oncomplete", "completeMoveCursor",
			"oncompletetarget", gameObject,
			"easeType", "easeOutQuad"));
		
		// A locked slot shows placeholder text and a disabled level-up button with no price.
		if (Global.GetMiracleItemLVMage(selMiracleNo) == 0)
		{
			GameObject.Find("TextItemNameMage").GetComponent<TextObj>().Label = "LOCKED ITEM";
			GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = "LEVEL: 0";
			GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = "LOCKED ITEM DESC";
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = "-";
		}
		else
		{
			GameObject.Find("TextItemNameMage").GetComponent<TextObj>().Label = miracleName[miracleNo];
			GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.GetMiracleItemLVMage(miracleNo)));
			GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = GetMiracleDesc(miracleNo);
			
			// The same check as in Start and GoToLevelUp: a diamond total under the price keeps the
			// button disabled.
			if (Global.saveData.Dia < Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(miracleNo))))
			{
				GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
			}
			else
			{
				GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = true;
			}
			
			GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(miracleNo))) + "d";
		}
	}

	/// <summary>
	/// Moves the cursor the same way as moveCursor but skips the early return, the sound and the
	/// label updates. GoToBuyNextItem uses it because it sets selMiracleNo and refreshes the labels
	/// itself.
	/// </summary>
	public void moveCursorOnly(string imageMiracleStr)
	{	
		GameObject imageMiracle = GameObject.Find(imageMiracleStr);
	
		iTween.MoveTo(GameObject.Find("ImageMiracleCursorMage"), iTween.Hash(
			"position", new Vector3(imageMiracle.transform.position.x, imageMiracle.transform.position.y, 0),
			"time", 0.1f,
			"oncomplete", "completeMoveCursor",
			"oncompletetarget", gameObject,
			"easeType", "easeOutQuad"));
	}

	/// <summary>
	/// Named as the oncomplete callback of both cursor tweens and does nothing when called.
	/// </summary>
	public void completeMoveCursor()
	{
	}
	
	/// <summary>
	/// Builds the bonus text from the rounded level times a per-slot step of 3, 4 or 5 percent.
	/// Some slots cap the shown value, for example slot 1 at level 27 gives 135, which is shown as
	/// 133.
	/// </summary>
	string GetMiracleDesc(int miracleNo)
	{
		string desc = string.Empty;
		// The level is rounded to an int, so the percent is always a whole number.
		int lv = Mathf.RoundToInt(Global.GetMiracleItemLVMage(miracleNo));
		
		switch (miracleNo)
		{
		case 0: 
			desc = string.Format("+{0}% CHARISMA", lv * 5);
			break;
		case 1: 
			// Above the cap the fixed value is printed instead of lv * 5. Slot 6 at level 20 gives
			// 80, which is shown as 77.
			if (lv * 5 > 133)
				desc = string.Format("+{0}% SPEED", 133);
			else
				desc = string.Format("+{0}% SPEED", lv * 5);
			break;
		case 2: 
			desc = string.Format("+{0}% XP", lv * 5);
			break;
		case 3: 
			desc = string.Format("+{0}% HP", lv * 5);
			break;
		case 4:
			desc = string.Format("+{0}% WEAPON", lv * 5);
			break;
		case 5: 
			desc = string.Format("+{0}% CRITICAL DAMAGE", lv * 5);
			break;
		case 6: 
			if (lv * 4 > 77)
				desc = string.Format("+{0}% CRITICAL CHANCE", 77);
			else
				desc = string.Format("+{0}% CRITICAL CHANCE", lv * 4);
			break;
		case 7: 
			desc = string.Format("+{0}% COIN COLLECTION", lv * 5);
			break;
		case 8: 
			desc = string.Format("+{0}% BOSS COIN", lv * 5);
			break;
		case 9: 
			desc = string.Format("+{0}% TREASURE BOX CHANCE", lv * 4);
			break;
		case 10: 
			desc = string.Format("+{0}% BONUS DIA", lv * 5);
			break;
		case 11:
			if (lv * 3 > 47)
				desc = string.Format("-{0}% MONSTER SIZE", 47);
			else
				desc = string.Format("-{0}% MONSTER SIZE", lv * 3);
			break;
		case 12:
			if (lv * 4 > 77)
				desc = string.Format("-{0}% SKILL LEVEL UP COST", 77);
			else
				desc = string.Format("-{0}% SKILL LEVEL UP COST", lv * 4);
			break;
		case 13: 
			desc = string.Format("+{0}% SKILL FIRE BALL DAMAGE", lv * 5);
			break;
		case 14:
			if (lv * 5 > 100)
				desc = string.Format("-{0}% SKILL FIRE BALL COOL DOWN", 100);
			else
				desc = string.Format("-{0}% SKILL FIRE BALL COOL DOWN", lv * 5);
			break;
		case 15: 
			desc = string.Format("+{0}% SKILL AVATAR DURATION", lv * 5);
			break;
		case 16:
			if (lv * 5 > 100)
				desc = string.Format("-{0}% SKILL AVATAR COOL DOWN", 100);
			else
				desc = string.Format("-{0}% SKILL AVATAR COOL DOWN", lv * 5);
			break;
		case 17:
			if (lv * 5 > 77)
				desc = string.Format("+{0}% HIDDEN ART DURATION", 77);
			else
				desc = string.Format("+{0}% HIDDEN ART DURATION", lv * 5);
			break;
		case 18:
			if (lv * 5 > 87)
				desc = string.Format("-{0}% HIDDEN ART COOL DOWN", 87);
			else
				desc = string.Format("-{0}% HIDDEN ART COOL DOWN", lv * 5);
			break;
		case 19:
			desc = string.Format("+{0}% COIN MISSILE DAMAGE", lv * 5);
			break;
		case 20:
			if (lv * 5 > 100)
				desc = string.Format("-{0}% COIN MISSILE COOL DOWN", 100);
			else
				desc = string.Format("-{0}% COIN MISSILE COOL DOWN", lv * 5);
			break;
		case 21:
			if (lv * 5 > 100)
				desc = string.Format("+{0}% TELEPORT DISTANCE", 100);
			else
				desc = string.Format("+{0}% TELEPORT DISTANCE", lv * 5);
			break;
		case 22:
			if (lv * 5 > 87)
				desc = string.Format("-{0}% TELEPORT COOL DOWN", 87);
			else
				desc = string.Format("-{0}% TELEPORT COOL DOWN", lv * 5);
			break;
		case 23:
			if (lv * 5 > 77)
				desc = string.Format("+{0}% STEAL DIAMONDS DURATION", 77);
			else
				desc = string.Format("+{0}% STEAL DIAMONDS DURATION", lv * 5);
			break;
		case 24:
			if (lv * 5 > 43)
				desc = string.Format("-{0}% STEAL DIAMONDS COOL DOWN", 43);
			else
				desc = string.Format("-{0}% STEAL DIAMONDS COOL DOWN", lv * 5);
			break;
		// Indexes outside 0 to 24 give an empty description.
		default: 
			desc = string.Empty; // 컴파일용 - 실제 사용안함
			break;
		}
		
		return desc;
	}
	
	public void OnClickLevelUp()
	{
		StartCoroutine("GoToLevelUp");
	}
	
	IEnumerator GoToLevelUp()
	{
		// The price is charged at the current level before the level is raised. Level 5 costs 32
		// diamonds and leads to level 6.
		Global.UseDia(Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))));
		// At 10,000,000 diamonds or more the balance is shown in scientific form, for example
		// 12,345,678 shows as "1.23E+7d". Smaller balances are rounded to a whole number.
		if (Global.saveData.Dia >= 10000000f)
		{
			MyCanvas.Find<TextObj>("TextDia").SetLabelFormat(string.Empty + Global.saveData.Dia.ToString("0.##E+0") + "d");
		} else {
			MyCanvas.Find<TextObj>("TextDia").SetLabelFormat("{0}d", Mathf.Round(Global.saveData.Dia));
		}
		
		// The labels are refreshed right after the level is raised, so they show the new level
		// before the wait.
		Global.AddMiracleItemLVMage(selMiracleNo, 1);
		GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo)));
		GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);

		// The buttons are checked again only after this delay, against the new price of 2 to the
		// power of the new level.
		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		if (Global.saveData.Dia < Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))))
		{
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
		}
		else
		{
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = true;
		}
		
		GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))) + "d";

		// The buy button is checked again because spending diamonds may have left too few for the
		// next unlock.
		if (unlockedMiracleItemNum >= 25)
		{
			GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = "-";
		}
		else
		{
			if (Global.saveData.Dia < Mathf.Pow(2f, unlockedMiracleItemNum))
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			}
			else
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = true;
			}

			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, unlockedMiracleItemNum) + "d";
		}

		FileController<SaveData>.save(Global.saveData);
	}
	
	public void OnClickBuyNextItem()
	{
		StartCoroutine("GoToBuyNextItem");
	}
	
	IEnumerator GoToBuyNextItem()
	{
		int count = 0;
		int buyIndex;
		
		// Charges 2 to the power of the unlocked count before choosing a slot.
		Global.UseDia(Mathf.Pow(2f, unlockedMiracleItemNum));
		if (Global.saveData.Dia >= 10000000)
		{
			MyCanvas.Find<TextObj>("TextDia").SetLabelFormat(string.Empty + Global.saveData.Dia.ToString("0.##E+0") + "d");
		} else {
			MyCanvas.Find<TextObj>("TextDia").SetLabelFormat("{0}d", Mathf.Round(Global.saveData.Dia));
		}
		
		// Random.Range with int bounds leaves out the upper bound, so buyIndex runs from 1 to the
		// number of locked slots. With 22 unlocked it is 1, 2 or 3.
		buyIndex = UnityEngine.Random.Range(0, 25 - unlockedMiracleItemNum) + 1;
		
		// Walks the slots and stops at the buyIndex-th locked one. With slots 3, 9 and 17 locked
		// and buyIndex 2, slot 9 is chosen.
		for (int i = 0;i < 25; i++)
		{
			if (Global.GetMiracleItemLVMage(i) == 0)
			{
				count++;
				
				if (count == buyIndex)
				{
					selMiracleNo = i;
					break;
				}
			}
		}
		
		// Mage Item Frame 이동
		moveCursorOnly("ImageMiracleMage" + selMiracleNo);
		
		// Three scale steps are passed in this order: grow to 1.5 in 0.1 seconds, hold at 1.5 for
		// 1 second, then shrink back to 1.0 in 0.1 seconds.
		iTweenExtention.SerialPlay(GameObject.Find("ImageMiracleMage" + selMiracleNo), new iTweenAction(iTween.ScaleTo), iTween.Hash(
			"scale", new Vector3(1.5f, 1.5f, 1.5f),
			"time", 0.1f,
			"easeType", "easeOutQuad"), new iTweenAction(iTween.ScaleTo), iTween.Hash(
			"scale", new Vector3(1.5f, 1.5f, 1.5f),
			"time", 1.0f,
			"easeType", "easeOutQuad"), new iTweenAction(iTween.ScaleTo), iTween.Hash(
			"scale", new Vector3(1.0f, 1.0f, 1.0f),
			"time", 0.1f,
			"easeType", "easeOutQuad"));

		// Raises the chosen slot from level 0 to 1, which unlocks it. SetIcons then swaps its
		// locked sprite for the item sprite.
		Global.AddMiracleItemLVMage(selMiracleNo, 1);
		SetIcons();
		
		GameObject.Find("TextItemNameMage").GetComponent<TextObj>().Label = miracleName[selMiracleNo];
		GameObject.Find("TextItemLevelMage").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo)));
		GameObject.Find("TextItemDescMage").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);
		
		if (Global.saveData.Dia < Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))))
		{
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
		}
		else
		{
			GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = true;
		}
		
		GameObject.Find("TextLevelUpDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, Mathf.Round(Global.GetMiracleItemLVMage(selMiracleNo))) + "d";

		// The unlock count is raised only after this delay, so the buy price and buttons below are
		// set with the new count.
		yield return new WaitForSeconds(Global.BUTTON_TIME);
		
		// After this step the count again matches the number of slots with a level above zero.
		unlockedMiracleItemNum++;
		
		if (unlockedMiracleItemNum >= 25)
		{
			GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = "-";
		}
		else
		{
			if (Global.saveData.Dia < Mathf.Pow(2f, unlockedMiracleItemNum))
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
			}
			else
			{
				GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = true;
			}

			GameObject.Find("TextBuyDiaMage").GetComponent<TextObj>().Label = Mathf.Pow(2f, unlockedMiracleItemNum) + "d";
		}

		// Save data is written only once the purchase and all label updates are done.
		FileController<SaveData>.save(Global.saveData);
	}
	
	/// <summary>
	/// Static, so it keeps its value across instances and scene loads. Start sets it back to 0.
	/// </summary>
	public static int selMiracleNo = 0;
	/// <summary>
	/// Number of unlocked slots. It sets the buy price and is capped at 25, where the buy button is
	/// disabled.
	/// </summary>
	public static int unlockedMiracleItemNum;
}
