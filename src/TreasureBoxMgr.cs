/*
 * Runs a treasure-box popup that offers one of three randomly picked rewards (coins, strength or
 * max HP) for the selected player, with an optional eight-times variant that stores its amount and
 * then starts UniAdScript. openTreasureBox picks the warrior or mage coroutine by
 * saveData.PlayerSelect; that coroutine lays out buttons, icons and preview labels by moving them
 * between on-screen spots and x 10000, then scales PanelTreasureBox in with iTween. The Earn
 * handlers either apply the plain reward to Global.saveData at once and close, or save an
 * eight-times amount in a Plus field and start the ad. closeTreasureBox, reached from the close
 * button, the plain rewards or Escape, re-enables the buttons and calls Global.Resume. State is
 * shared through GameMgr._backTreasureBox, Global.TreasureBoxBackFlag, Global.ContinueTime and the
 * x position of tomeiPanel, which decides when Escape is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Xml.Serialization;

public class TreasureBoxMgr : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		
	}

    void Start()
    {
        // GameObject.Find only returns active objects, so backTreasureBox is looked up and cached
        // in GameMgr before it is deactivated; every later access in this class goes through that
        // static reference because Find could not locate it while it is inactive.
        GameMgr._backTreasureBox = GameObject.Find("backTreasureBox");
        GameMgr._backTreasureBox.SetActive(false);
    }
    // Update is called once per frame
    void Update()
	{
		// Escape closes the box only when it is open (background at x 0, as the open coroutines
		// place it) and tomeiPanel is away from x 0; tomeiPanel sits at x 0 during the opening
		// animation and during a button's delay, so Escape is ignored then.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GameMgr._backTreasureBox.transform.localPosition.x == 0) {
				if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0) {
					closeTreasureBox ();
					Global.MsgBoxBackCount = 10;
				}
			}
		}
	}


	/// <summary>
	/// Entry point for showing the box. PlayerSelect 0 uses the PlayerStr, PlayerHpMax and
	/// MiracleItemLV fields in the previews; any other value uses the Mage fields.
	/// </summary>
	public void openTreasureBox()
	{

		if (Global.saveData.PlayerSelect == 0)
		{
			// Coroutines are started by name, so renaming TreasureBoxOpen or TreasureBoxOpenMage
			// requires changing these strings too; the compiler will not catch a mismatch.
			StartCoroutine ("TreasureBoxOpen");
		} else {
			StartCoroutine ("TreasureBoxOpenMage");
		}

    }

    /// <summary>
    /// Lays out and animates the box for PlayerSelect 0. It chooses between the plain layout and
    /// the layout with eight-times buttons, fills the preview labels, then starts the scale-in
    /// tween whose completion hands control to completePanelTreasureBox.
    /// </summary>
    private IEnumerator TreasureBoxOpen()
    {
        // Activated before any Find below, since GameObject.Find skips inactive objects.
        GameMgr._backTreasureBox.SetActive(true);
        yield return new WaitForEndOfFrame();

        // The int overload of Random.Range excludes its upper bound, so syubetu is 1, 2 or 3: 1 is
        // coins, 2 is strength, and anything else (3) is max HP.
        int syubetu = UnityEngine.Random.Range(1, 4);
        bool showX8 = false;

        // The eight-times offer needs three things: some network reachability, ContinueTime below
        // zero, and a 1-in-2 roll (Random.Range(1, 3) returns 1 or 2). If any fails, showX8 stays
        // false and the plain layout below is used.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Global.ContinueTime < 0)
            {
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    // Taking the offer sets ContinueTime to 300, so later opens fall back to the
                    // plain layout until ContinueTime is negative again.
                    Global.ContinueTime = 300;

                        // Each branch shows one reward button at (-170, -80), its eight-times
                        // button at (150, -230) and its icon at (-240, -144), and parks the other
                        // two rewards' items at x 10000.
                        if (syubetu == 1)
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(-240, -144);
                                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                                // Coin preview: base = round(GetLevelPow() * 70 + Coin * 0.04),
                                // then times (1 + 0.05 * MiracleItemLV[10]), rounded. With
                                // GetLevelPow() 10, Coin 1000 and level 2: base round(700 + 40) =
                                // 740, times 1.1 gives 814, so the label reads 1000 >> 1814.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.Coin, Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (1)) + ((Global.saveData.Coin * 0.04f) * (1))) * (1 + (0.05f * Global.saveData.MiracleItemLV[10])))));
                                // The eight-times preview multiplies both base terms by 8 before
                                // rounding: round(5600 + 320) = 5920, times 1.1 = 6512, shown as
                                // >> 7512 with the example numbers. GoToEarnCoinX3 computes the
                                // same gain for PlusCoin.
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (8)) + ((Global.saveData.Coin * 0.04f) * (8))) * (1 + (0.05f * Global.saveData.MiracleItemLV[10])))));
                            }
                            else if (syubetu == 2)
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                                // PlayerSelect picks between the two weapon icons here:
                                // ImageEarnWeapon for 0, ImageEarnWeaponMage otherwise.
                                if (Global.saveData.PlayerSelect == 0)
                                {
                                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(-240, -144);
                                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                } else {
                                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(-240, -144);
                                }
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                                // Current strength comes from GetPlayerStr; the target passes the
                                // 4 percent gain, round(PlayerStr * 0.04), to GetPlayerStr2. With
                                // PlayerStr 250 the gain is 10, the same amount OnClickEarnWeapon
                                // adds.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerStr()), Mathf.Round(Global.GetPlayerStr2(Mathf.Round(Global.saveData.PlayerStr * 0.04f))));
                                // The eight-times gain rounds PlayerStr * 0.04 * 8 once, so
                                // PlayerStr 250 gives 80, matching the PlusWeapon value
                                // GoToEarnWeaponX3 stores.
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Mathf.Round(Global.GetPlayerStr2(Mathf.Round(Global.saveData.PlayerStr * 0.04f * 8))));
                            }
                            else
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(-240, -144);
                                // Target max HP = (PlayerHpMax + round(PlayerHpMax * 0.04)) * (1 +
                                // 0.05 * MiracleItemLV[14]), rounded; with PlayerHpMax 500 and
                                // level 0 that is 520. The left side uses GetPlayerHpMax rather
                                // than the raw field.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerHpMax()), Mathf.Round((((Global.saveData.PlayerHpMax) + Mathf.Round(Global.saveData.PlayerHpMax * 0.04f)) * (1 + (0.05f * Global.saveData.MiracleItemLV[14])))));
                                // Eight-times version: with PlayerHpMax 500 and level 0 the gain
                                // is round(160), so the label reads >> 660.
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Mathf.Round((((Global.saveData.PlayerHpMax) + Mathf.Round(Global.saveData.PlayerHpMax * 0.04f * 8)) * (1 + (0.05f * Global.saveData.MiracleItemLV[14])))));
                            }
                        // The eight-times label is placed on screen only on the offer path; the
                        // plain path parks it at x 10000.
                        GameObject.Find("TextTreasureBoxEffectX8").transform.localPosition = new Vector3(405, -300);
                    showX8 = true;
                }
            }
        }
        // Plain layout: the same single reward button, icon and one-times label per syubetu, then
        // all three eight-times buttons and the eight-times label are parked.
        if (!showX8)
        {
            if (syubetu == 1)
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(-240, -144);
                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                // Same one-times coin preview as on the offer path; the two copies have to stay in
                // step if the formula changes.
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.Coin, Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (1)) + ((Global.saveData.Coin * 0.04f) * (1))) * (1 + (0.05f * Global.saveData.MiracleItemLV[10])))));
            }
            else if (syubetu == 2)
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                if (Global.saveData.PlayerSelect == 0)
                {
                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(-240, -144);
                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                }
                else
                {
                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(-240, -144);
                }
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerStr()), Mathf.Round(Global.GetPlayerStr2(Mathf.Round(Global.saveData.PlayerStr * 0.04f))));
            }
            else
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(-240, -144);
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerHpMax()), Mathf.Round((((Global.saveData.PlayerHpMax) + Mathf.Round(Global.saveData.PlayerHpMax * 0.04f)) * (1 + (0.05f * Global.saveData.MiracleItemLV[14])))));
            }
            // Parked explicitly because an earlier open that took the offer leaves them at their
            // on-screen spots.
            GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("TextTreasureBoxEffectX8").transform.localPosition = new Vector3(10000, -230);
        }
        // tomeiPanel goes to x 0 for the duration of the scale-in, which makes Update ignore
        // Escape until GoCompletePanelTreasureBox moves it away again.
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        // The panel starts at scale 0 and iTween grows it to 1 over 0.3 seconds with an
        // overshooting easeOutBack curve.
        GameObject.Find("PanelTreasureBox").transform.localScale = new Vector3(0, 0, 0);
        // Placing the background at x 0 is what Update reads as the box being open.
        GameMgr._backTreasureBox.transform.localPosition = new Vector3(0, 0, 0);
        // Arms closeTreasureBox; until this flag is set, a close request does nothing.
        Global.TreasureBoxBackFlag = true;
        // oncompletetarget sends the completion message to the object named TreasureBoxMgr, so
        // that GameObject must carry this component for completePanelTreasureBox to run.
        iTween.ScaleTo(GameObject.Find("PanelTreasureBox"), iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "oncomplete", "completePanelTreasureBox", "oncompletetarget", GameObject.Find("TreasureBoxMgr"), "easeType", "easeOutBack"));
    }
    

            /// <summary>
            /// Mage counterpart of TreasureBoxOpen: the same layout, offer rules and positions, but
            /// the previews read PlayerMageStr, PlayerMageHpMax and the MiracleItemLVMage23 and
            /// MiracleItemLVMage14 fields. Changes to layout or offer logic have to be made in both
            /// coroutines.
            /// </summary>
            private IEnumerator TreasureBoxOpenMage()
    {
       
        GameMgr._backTreasureBox.SetActive(true);
        yield return new WaitForEndOfFrame();

        int syubetu = UnityEngine.Random.Range(1, 4);
        bool showX8 = false;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (Global.ContinueTime < 0)
            {
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    // ContinueTime is shared with the warrior coroutine, so an offer taken by
                    // either one affects offers for both.
                    Global.ContinueTime = 300;

                        if (syubetu == 1)
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(-240, -144);
                                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                                // The coin preview uses MiracleItemLVMage23 as the bonus level in
                                // place of MiracleItemLV[10]; with level 2 the factor is again
                                // 1.1.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.Coin, Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (1)) + ((Global.saveData.Coin * 0.04f) * (1))) * (1 + (0.05f * Global.saveData.MiracleItemLVMage23)))));
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (8)) + ((Global.saveData.Coin * 0.04f) * (8))) * (1 + (0.05f * Global.saveData.MiracleItemLVMage23)))));
                            }
                            else if (syubetu == 2)
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                                if (Global.saveData.PlayerSelect == 0)
                                {
                                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(-240, -144);
                                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                } else {
                                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(-240, -144);
                                }
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                                // GetPlayerMageStr2 receives the 4 percent gain of PlayerMageStr;
                                // with PlayerMageStr 250 that is 10.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageStr()), Mathf.Round(Global.GetPlayerMageStr2(Mathf.Round(Global.saveData.PlayerMageStr * 0.04f))));
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Mathf.Round(Global.GetPlayerMageStr2(Mathf.Round(Global.saveData.PlayerMageStr * 0.04f * 8))));
                            }
                            else
                            {
                                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(-170, -80);
                                GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
                                GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(150, -230);
                                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(-240, -144);
                                // Max HP preview scaled by MiracleItemLVMage14; with
                                // PlayerMageHpMax 500 and level 1 the target is round(520 * 1.05)
                                // = 546.
                                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageHpMax()), Mathf.Round((((Global.saveData.PlayerMageHpMax) + Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f)) * (1 + (0.05f * Global.saveData.MiracleItemLVMage14)))));
                                GameObject.Find("TextTreasureBoxEffectX8").GetComponent<TextObj>().SetLabelFormat(">> {0}", Mathf.Round((((Global.saveData.PlayerMageHpMax) + Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f * 8)) * (1 + (0.05f * Global.saveData.MiracleItemLVMage14)))));
                            }
                        GameObject.Find("TextTreasureBoxEffectX8").transform.localPosition = new Vector3(405, -300);
                    showX8 = true;
                }
            }
        }
        if (!showX8)
        {
            if (syubetu == 1)
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(-240, -144);
                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.Coin, Global.saveData.Coin + Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (1)) + ((Global.saveData.Coin * 0.04f) * (1))) * (1 + (0.05f * Global.saveData.MiracleItemLVMage23)))));
            }
            else if (syubetu == 2)
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                if (Global.saveData.PlayerSelect == 0)
                {
                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(-240, -144);
                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                }
                else
                {
                    GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                    GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(-240, -144);
                }
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageStr()), Mathf.Round(Global.GetPlayerMageStr2(Mathf.Round(Global.saveData.PlayerMageStr * 0.04f))));
            }
            else
            {
                GameObject.Find("ButtonEarnCoin").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnWeapon").transform.localPosition = new Vector3(10000, -80);
                GameObject.Find("ButtonEarnHpPotion").transform.localPosition = new Vector3(-170, -80);
                GameObject.Find("ImageEarnCoin").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeapon").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnWeaponMage").transform.localPosition = new Vector3(10000, -144);
                GameObject.Find("ImageEarnHpPotion").transform.localPosition = new Vector3(-240, -144);
                GameObject.Find("TextTreasureBoxEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageHpMax()), Mathf.Round((((Global.saveData.PlayerMageHpMax) + Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f)) * (1 + (0.05f * Global.saveData.MiracleItemLVMage14)))));
            }
            // Parks the eight-times buttons and label that a previous offer may have left on
            // screen.
            GameObject.Find("ButtonEarnCoinX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("ButtonEarnWeaponX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("ButtonEarnHpPotionX3").transform.localPosition = new Vector3(10000, -230);
            GameObject.Find("TextTreasureBoxEffectX8").transform.localPosition = new Vector3(10000, -230);
        }
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        GameObject.Find("PanelTreasureBox").transform.localScale = new Vector3(0, 0, 0);
        GameMgr._backTreasureBox.transform.localPosition = new Vector3(0, 0, 0);
        Global.TreasureBoxBackFlag = true;
        // Same scale-in and completion callback as the warrior path, so both coroutines end in
        // completePanelTreasureBox.
        iTween.ScaleTo(GameObject.Find("PanelTreasureBox"), iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "oncomplete", "completePanelTreasureBox", "oncompletetarget", GameObject.Find("TreasureBoxMgr"), "easeType", "easeOutBack"));
    }
    

    /// <summary>
    /// Used by the close button and by both plain rewards. tomeiPanel sits at x 0 during the
    /// BUTTON_TIME delay, so Escape cannot start a second close in the meantime.
    /// </summary>
    public void OnClickCloseTreasureBox()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        StartCoroutine("GoToCloseTreasureBox");
    }

    private IEnumerator GoToCloseTreasureBox()
    {
        // Closing waits Global.BUTTON_TIME seconds after the click before anything is hidden.
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        closeTreasureBox();
        // Moved back only after closing, so Escape stays ignored for the whole delay.
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
    }

    /// <summary>
    /// Public so Update can close directly without the BUTTON_TIME delay. The TreasureBoxBackFlag
    /// guard turns a second call into a no-op until the next open sets the flag again.
    /// </summary>
    public void closeTreasureBox()
    {
        if (Global.TreasureBoxBackFlag)
        {
            // Moving the background off x 0 means Update no longer treats the box as open.
            GameMgr._backTreasureBox.transform.localPosition = new Vector3(10000, 0, 0);
            ButtonObj button;
            // All eight buttons named below are switched back on, so the next open starts with
            // every button enabled whatever state a click left them in.
            button = MyCanvas.Find<ButtonObj>("ButtonCloseTreasureBox");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonNoThanks");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnCoin");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnWeapon");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnHpPotion");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnCoinX3");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnWeaponX3");
            button.Enabled = true;
            button = MyCanvas.Find<ButtonObj>("ButtonEarnHpPotionX3");
            button.Enabled = true;
            Global.TreasureBoxBackFlag = false;
            GameMgr._backTreasureBox.SetActive(false);

            // Global.Resume runs only when a close actually happened, because it sits inside the
            // flag guard.
            Global.Resume();
        }
    }

	/// <summary>
	/// Plain coin reward: passes round(GetLevelPow() * 70 + Coin * 0.04) to Global.AddCoin, 740 in
	/// the earlier example, without the MiracleItemLV factor that the preview label applies. It
	/// then saves and closes through the delayed close path.
	/// </summary>
	public void OnClickEarnCoin()
	{
        Global.AddCoin(Mathf.Round((Global.GetLevelPow() * 70 * (1)) + ((Global.saveData.Coin * 0.04f) * (1))));
        // Saved before the close starts, so the new values are written before the BUTTON_TIME
        // delay begins.
        FileController<SaveData>.save(Global.saveData);
        OnClickCloseTreasureBox();
	}

    /// <summary>
    /// Eight-times coin request: moves tomeiPanel to x 0 so Escape is ignored, calls stopBGM with
    /// 0.4, clears TutorialFlag, then defers the rest to GoToEarnCoinX3.
    /// </summary>
    public void OnClickEarnCoinX3()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Global.saveData.TutorialFlag = false;
        StartCoroutine("GoToEarnCoinX3");
    }

    /// <summary>
    /// Shows the loading3 canvas and waits BUTTON_TIME, then stores the eight-times gain in
    /// PlusCoin rather than adding it to Coin; nothing in this class credits PlusCoin.
    /// </summary>
    private IEnumerator GoToEarnCoinX3()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        if (Global.saveData.PlayerSelect == 0)
            {
                // Same formula as the eight-times preview label, with the bonus field chosen by
                // PlayerSelect: MiracleItemLV[10] for 0, MiracleItemLVMage23 otherwise. With the
                // earlier numbers PlusCoin becomes 6512.
                Global.saveData.PlusCoin = Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (8)) + ((Global.saveData.Coin * 0.04f) * (8))) * (1 + (0.05f * Global.saveData.MiracleItemLV[10]))));
            }
            else
            {
                Global.saveData.PlusCoin = Mathf.Round((Mathf.Round((Global.GetLevelPow() * 70 * (8)) + ((Global.saveData.Coin * 0.04f) * (8))) * (1 + (0.05f * Global.saveData.MiracleItemLVMage23))));
            }
        // Saved before StartUniAd(1) is called, so the pending PlusCoin is already on disk when
        // the ad starts.
        FileController<SaveData>.save(Global.saveData);
        GameObject.Find("EffectController").GetComponent<EffectController>().CoinRainStop();
        GameObject.Find("UniAdObject").GetComponent<UniAdScript>().StartUniAd(1);
    }

    /// <summary>
    /// Plain HP reward: adds 4 percent of the current max, rounded, to both current HP and max HP.
    /// The HP line runs first while the max is still unchanged, so both grow by the same amount;
    /// with a max of 500 both rise by 20. Swapping the two lines would base the HP gain on the new
    /// max.
    /// </summary>
    public void OnClickEarnHpPotion()
    {
        if (Global.saveData.PlayerSelect == 0)
        {
            Global.saveData.PlayerHp += Mathf.Round(Global.saveData.PlayerHpMax * 0.04f);
            Global.saveData.PlayerHpMax += Mathf.Round(Global.saveData.PlayerHpMax * 0.04f);
        } else {
            Global.saveData.PlayerMageHp += Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f);
            Global.saveData.PlayerMageHpMax += Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f);
        }
        FileController<SaveData>.save(Global.saveData);
        OnClickCloseTreasureBox();
    }

    /// <summary>
    /// Eight-times HP request, following the same sequence as the coin version before handing over
    /// to GoToEarnHpPotionX3.
    /// </summary>
    public void OnClickEarnHpPotionX3()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Global.saveData.TutorialFlag = false;
        StartCoroutine("GoToEarnHpPotionX3");
    }

    /// <summary>
    /// Stores round(HpMax * 0.04 * 8) in PlusHp, 160 for a max of 500, using the Mage max when
    /// PlayerSelect is not 0; then saves, calls HpRainStop and starts the ad.
    /// </summary>
    private IEnumerator GoToEarnHpPotionX3()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        if (Global.saveData.PlayerSelect == 0)
        {
            Global.saveData.PlusHp = Mathf.Round(Global.saveData.PlayerHpMax * 0.04f * 8);
        } else {
            Global.saveData.PlusHp = Mathf.Round(Global.saveData.PlayerMageHpMax * 0.04f * 8);
        }
        FileController<SaveData>.save(Global.saveData);
        GameObject.Find("EffectController").GetComponent<EffectController>().HpRainStop();
        GameObject.Find("UniAdObject").GetComponent<UniAdScript>().StartUniAd(1);
    }

    /// <summary>
    /// Plain strength reward: adds round(Str * 0.04) to PlayerStr or PlayerMageStr by PlayerSelect;
    /// with 250 the stat becomes 260, the same gain the preview passes to GetPlayerStr2.
    /// </summary>
    public void OnClickEarnWeapon()
    {
        if (Global.saveData.PlayerSelect == 0)
        {
            Global.saveData.PlayerStr = Global.saveData.PlayerStr + Mathf.Round(Global.saveData.PlayerStr * 0.04f);
        } else {
            Global.saveData.PlayerMageStr = Global.saveData.PlayerMageStr + Mathf.Round(Global.saveData.PlayerMageStr * 0.04f);
        }
        FileController<SaveData>.save(Global.saveData);
        OnClickCloseTreasureBox();
    }

    /// <summary>
    /// Eight-times strength request, with the same tomeiPanel, BGM and TutorialFlag steps as the
    /// coin version.
    /// </summary>
    public void OnClickEarnWeaponX3()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Global.saveData.TutorialFlag = false;
        StartCoroutine("GoToEarnWeaponX3");
    }

    /// <summary>
    /// Stores round(Str * 0.04 * 8) in PlusWeapon, for example 80 from strength 250, then saves,
    /// calls WeaponRainStop and starts the ad.
    /// </summary>
    private IEnumerator GoToEarnWeaponX3()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        if (Global.saveData.PlayerSelect == 0)
        {
            Global.saveData.PlusWeapon = Mathf.Round(Global.saveData.PlayerStr * 0.04f * 8);
        }
        else
        {
            Global.saveData.PlusWeapon = Mathf.Round(Global.saveData.PlayerMageStr * 0.04f * 8);
        }
        FileController<SaveData>.save(Global.saveData);
        GameObject.Find("EffectController").GetComponent<EffectController>().WeaponRainStop();
        GameObject.Find("UniAdObject").GetComponent<UniAdScript>().StartUniAd(1);
    }

    /// <summary>
    /// iTween completion callback named in the open coroutines' Hash, so it has to keep this exact
    /// name. It stops any scale tween still on the panel, then releases tomeiPanel after a further
    /// 0.3 seconds.
    /// </summary>
    public void completePanelTreasureBox()
    {
        iTween.Stop(GameObject.Find("PanelTreasureBox"), "scale");
        StartCoroutine("GoCompletePanelTreasureBox");
    }

    private IEnumerator GoCompletePanelTreasureBox()
    {
        // Escape stays ignored for another 0.3 seconds after the tween finishes.
        yield return new WaitForSeconds(0.3f);

        // Moving tomeiPanel to x 10000 lets Update react to Escape again.
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
    }
}
