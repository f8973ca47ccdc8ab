/*
 * Drives the in-game heads-up display. Each call to Update reads player, currency and monster
 * values from Global and Global.saveData and writes them into canvas labels, switching to
 * scientific notation once the numbers get large. Update also runs a three-state timer for each of
 * twelve skills (0 idle, 1 effect running, 2 cooling down). Each timer is stored in
 * Global.saveData as a status plus two absolute DateTime end times, and the remaining minutes and
 * seconds are shown on labels under each skill button. When a phase expires, Update advances the
 * status, swaps which label is visible, turns off skill-specific visuals, and re-enables the
 * skill's button once the cooldown is over. The constructor resolves every label reference once,
 * so it must run while those scene objects can be found.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Plain C# class, not a MonoBehaviour, so Unity never calls its Update on its own; whoever creates
/// it must construct it after the scene is loaded and call Update repeatedly for the labels and
/// skill timers to move.
/// </summary>
public class Gui {
	/// <summary>
	/// Found once through the scene object named Player; in this class it is used only to call
	/// sizeChange when the WarSong effect or cooldown ends.
	/// </summary>
	PlayerController _playerController;
	
	/// <summary>
	/// Stat labels resolved once through MyCanvas.Find by object name; Update rewrites the text of
	/// each of these on every call.
	/// </summary>
	TextObj _txtLV;
	TextObj _txtXP;
	TextObj _txtHp;
	TextObj _txtStr;
	TextObj _txtCoin;
	TextObj _txtDia;
	TextObj _txtDist;
	TextObj _txtTime;
	/// <summary>
	/// Monster labels are fed from Global.MonsterHp, Global.MonsterHpMax and Global.MonsterStr, not
	/// from the save data the player labels use.
	/// </summary>
	TextObj _txtMonsterHp;
	TextObj _txtMonsterStr;
	/// <summary>
	/// Each skill has four timer objects: an effect label, a cooldown label, and a Sec2 label
	/// nested as a child of each. Update writes the same text into a label and its Sec2 child but
	/// only toggles the parent's active state, and in Unity deactivating a parent also hides its
	/// children.
	/// </summary>
	GameObject _txtSkillBombEffectSec;
	GameObject _txtSkillBombEffectSec2;
	GameObject _txtSkillBombCoolDownSec;
	GameObject _txtSkillBombCoolDownSec2;
	GameObject _txtSkillDashEffectSec;
	GameObject _txtSkillDashEffectSec2;
	GameObject _txtSkillDashCoolDownSec;
	GameObject _txtSkillDashCoolDownSec2;
	GameObject _txtSkillCriticalAttackEffectSec;
	GameObject _txtSkillCriticalAttackEffectSec2;
	GameObject _txtSkillCriticalAttackCoolDownSec;
	GameObject _txtSkillCriticalAttackCoolDownSec2;
	GameObject _txtSkillBerserkerShotEffectSec;
	GameObject _txtSkillBerserkerShotEffectSec2;
	GameObject _txtSkillBerserkerShotCoolDownSec;
	GameObject _txtSkillBerserkerShotCoolDownSec2;
	GameObject _txtSkillWarSongEffectSec;
	GameObject _txtSkillWarSongEffectSec2;
	GameObject _txtSkillWarSongCoolDownSec;
	GameObject _txtSkillWarSongCoolDownSec2;
	GameObject _txtSkillTransformEffectSec;
	GameObject _txtSkillTransformEffectSec2;
	GameObject _txtSkillTransformCoolDownSec;
	GameObject _txtSkillTransformCoolDownSec2;
	GameObject _txtSkillFireBallEffectSec;
	GameObject _txtSkillFireBallEffectSec2;
	GameObject _txtSkillFireBallCoolDownSec;
	GameObject _txtSkillFireBallCoolDownSec2;
	GameObject _txtSkillAvatarEffectSec;
	GameObject _txtSkillAvatarEffectSec2;
	GameObject _txtSkillAvatarCoolDownSec;
	GameObject _txtSkillAvatarCoolDownSec2;
	GameObject _txtSkillHiddenArtEffectSec;
	GameObject _txtSkillHiddenArtEffectSec2;
	GameObject _txtSkillHiddenArtCoolDownSec;
	GameObject _txtSkillHiddenArtCoolDownSec2;
	GameObject _txtSkillCoinMissileEffectSec;
	GameObject _txtSkillCoinMissileEffectSec2;
	GameObject _txtSkillCoinMissileCoolDownSec;
	GameObject _txtSkillCoinMissileCoolDownSec2;
	GameObject _txtSkillTeleportEffectSec;
	GameObject _txtSkillTeleportEffectSec2;
	GameObject _txtSkillTeleportCoolDownSec;
	GameObject _txtSkillTeleportCoolDownSec2;
	GameObject _txtSkillStealDiamondsEffectSec;
	GameObject _txtSkillStealDiamondsEffectSec2;
	GameObject _txtSkillStealDiamondsCoolDownSec;
	GameObject _txtSkillStealDiamondsCoolDownSec2;

	TextObj _txtDebug;

	int screenWidth;

	/// <summary>
	/// GameObject.Find searches only active objects, so Player and every skill button must be
	/// active when this runs, or the chained GetComponent/transform call on the null result throws.
	/// Transform.Find also returns inactive children, so the timer labels themselves may start
	/// hidden.
	/// </summary>
	public Gui () {
		// Throws if the Player object exists but has no PlayerController component attached,
		// because GetComponent then returns null and the WarSong branch later calls into it.
		_playerController = GameObject.Find ("Player").GetComponent<PlayerController>();

		// MyCanvas.Find is given the label object names; each result is stored and reused, so
		// renaming a label in the scene means changing the string here.
		_txtLV = MyCanvas.Find<TextObj>("TextLV");
		_txtXP = MyCanvas.Find<TextObj>("TextXP");
		_txtHp = MyCanvas.Find<TextObj>("TextHp");
		_txtStr = MyCanvas.Find<TextObj>("TextStr");
		_txtCoin = MyCanvas.Find<TextObj>("TextCoin");
		_txtDia = MyCanvas.Find<TextObj>("TextDia");
		_txtDist = MyCanvas.Find<TextObj>("TextDist");
		_txtTime = MyCanvas.Find<TextObj>("TextTime");
		_txtMonsterHp = MyCanvas.Find<TextObj>("TextMonsterHp");
		_txtMonsterStr = MyCanvas.Find<TextObj>("TextMonsterStr");
		// The plain label is a direct child of the button; the Sec2 label is found one level
		// deeper, under the plain label, which is what ties its visibility to its parent's
		// SetActive calls in Update.
		_txtSkillBombEffectSec = GameObject.Find ("ButtonSkillBomb").transform.Find("TextBombEffectSec").gameObject;
		_txtSkillBombEffectSec2 = GameObject.Find ("ButtonSkillBomb").transform.Find("TextBombEffectSec")
			.transform.Find ("TextBombEffectSec2").gameObject;
		_txtSkillBombCoolDownSec = GameObject.Find ("ButtonSkillBomb").transform.Find ("TextBombCoolDownSec").gameObject;
		_txtSkillBombCoolDownSec2 = GameObject.Find ("ButtonSkillBomb").transform.Find ("TextBombCoolDownSec")
			.transform.Find ("TextBombCoolDownSec2").gameObject;

		// The same four-label lookup repeats for every skill. Names follow the pattern ButtonSkill
		// + skill for the button and Text + skill + EffectSec or CoolDownSec, optionally followed
		// by 2. Each line depends on that exact scene hierarchy.
		_txtSkillDashEffectSec = GameObject.Find ("ButtonSkillDash").transform.Find ("TextDashEffectSec").gameObject;
		_txtSkillDashEffectSec2 = GameObject.Find ("ButtonSkillDash").transform.Find("TextDashEffectSec")
			.transform.Find ("TextDashEffectSec2").gameObject;
		_txtSkillDashCoolDownSec = GameObject.Find ("ButtonSkillDash").transform.Find("TextDashCoolDownSec").gameObject;
		_txtSkillDashCoolDownSec2 = GameObject.Find ("ButtonSkillDash").transform.Find("TextDashCoolDownSec")
			.transform.Find ("TextDashCoolDownSec2").gameObject;

		_txtSkillCriticalAttackEffectSec = GameObject.Find ("ButtonSkillCriticalAttack").transform
			.Find("TextCriticalAttackEffectSec").gameObject;
		_txtSkillCriticalAttackEffectSec2 = GameObject.Find ("ButtonSkillCriticalAttack").transform.Find ("TextCriticalAttackEffectSec")
			.transform.Find ("TextCriticalAttackEffectSec2").gameObject;
		_txtSkillCriticalAttackCoolDownSec = GameObject.Find ("ButtonSkillCriticalAttack").transform
			.Find ("TextCriticalAttackCoolDownSec").gameObject;
		_txtSkillCriticalAttackCoolDownSec2 = GameObject.Find ("ButtonSkillCriticalAttack").transform.Find ("TextCriticalAttackCoolDownSec")
			.transform.Find ("TextCriticalAttackCoolDownSec2").gameObject;

		_txtSkillBerserkerShotEffectSec = GameObject.Find ("ButtonSkillBerserkerShot").transform
			.Find ("TextBerserkerShotEffectSec").gameObject;
		_txtSkillBerserkerShotEffectSec2 = GameObject.Find ("ButtonSkillBerserkerShot").transform.Find ("TextBerserkerShotEffectSec")
			.transform.Find ("TextBerserkerShotEffectSec2").gameObject;
		_txtSkillBerserkerShotCoolDownSec = GameObject.Find ("ButtonSkillBerserkerShot").transform
			.Find ("TextBerserkerShotCoolDownSec").gameObject;
		_txtSkillBerserkerShotCoolDownSec2 = GameObject.Find ("ButtonSkillBerserkerShot").transform.Find ("TextBerserkerShotCoolDownSec")
			.transform.Find ("TextBerserkerShotCoolDownSec2").gameObject;

		_txtSkillWarSongEffectSec = GameObject.Find ("ButtonSkillWarSong").transform.Find ("TextWarSongEffectSec").gameObject;
		_txtSkillWarSongEffectSec2 = GameObject.Find ("ButtonSkillWarSong").transform.Find ("TextWarSongEffectSec")
			.transform.Find ("TextWarSongEffectSec2").gameObject;
		_txtSkillWarSongCoolDownSec = GameObject.Find ("ButtonSkillWarSong").transform.Find ("TextWarSongCoolDownSec").gameObject;
		_txtSkillWarSongCoolDownSec2 = GameObject.Find ("ButtonSkillWarSong").transform.Find("TextWarSongCoolDownSec")
			.transform.Find ("TextWarSongCoolDownSec2").gameObject;

		_txtSkillTransformEffectSec = GameObject.Find ("ButtonSkillTransform").transform.Find ("TextTransformEffectSec").gameObject;
		_txtSkillTransformEffectSec2 = GameObject.Find ("ButtonSkillTransform").transform.Find ("TextTransformEffectSec")
			.transform.Find ("TextTransformEffectSec2").gameObject;
		_txtSkillTransformCoolDownSec = GameObject.Find ("ButtonSkillTransform").transform.Find("TextTransformCoolDownSec").gameObject;
		_txtSkillTransformCoolDownSec2 = GameObject.Find ("ButtonSkillTransform").transform.Find("TextTransformCoolDownSec")
			.transform.Find ("TextTransformCoolDownSec2").gameObject;

		_txtSkillFireBallEffectSec = GameObject.Find ("ButtonSkillFireBall").transform.Find ("TextFireBallEffectSec").gameObject;
		_txtSkillFireBallEffectSec2 = GameObject.Find ("ButtonSkillFireBall").transform.Find ("TextFireBallEffectSec")
			.transform.Find ("TextFireBallEffectSec2").gameObject;
		_txtSkillFireBallCoolDownSec = GameObject.Find ("ButtonSkillFireBall").transform.Find ("TextFireBallCoolDownSec").gameObject;
		_txtSkillFireBallCoolDownSec2 = GameObject.Find ("ButtonSkillFireBall").transform.Find ("TextFireBallCoolDownSec")
			.transform.Find ("TextFireBallCoolDownSec2").gameObject;
		
		// Avatar and HiddenArt labels are resolved the same way as the others; in Update their
		// timers additionally call into GameMgr._playerMageController.
		_txtSkillAvatarEffectSec = GameObject.Find ("ButtonSkillAvatar").transform.Find ("TextAvatarEffectSec").gameObject;
		_txtSkillAvatarEffectSec2 = GameObject.Find ("ButtonSkillAvatar").transform.Find ("TextAvatarEffectSec")
			.transform.Find ("TextAvatarEffectSec2").gameObject;
		_txtSkillAvatarCoolDownSec = GameObject.Find ("ButtonSkillAvatar").transform.Find ("TextAvatarCoolDownSec").gameObject;
		_txtSkillAvatarCoolDownSec2 = GameObject.Find ("ButtonSkillAvatar").transform.Find ("TextAvatarCoolDownSec")
			.transform.Find ("TextAvatarCoolDownSec2").gameObject;
		
		_txtSkillHiddenArtEffectSec = GameObject.Find ("ButtonSkillHiddenArt").transform.Find ("TextHiddenArtEffectSec").gameObject;
		_txtSkillHiddenArtEffectSec2 = GameObject.Find ("ButtonSkillHiddenArt").transform.Find ("TextHiddenArtEffectSec")
			.transform.Find ("TextHiddenArtEffectSec2").gameObject;
		_txtSkillHiddenArtCoolDownSec = GameObject.Find ("ButtonSkillHiddenArt").transform.Find ("TextHiddenArtCoolDownSec").gameObject;
		_txtSkillHiddenArtCoolDownSec2 = GameObject.Find ("ButtonSkillHiddenArt").transform.Find ("TextHiddenArtCoolDownSec")
			.transform.Find ("TextHiddenArtCoolDownSec2").gameObject;
		
		_txtSkillCoinMissileEffectSec = GameObject.Find ("ButtonSkillCoinMissile").transform.Find ("TextCoinMissileEffectSec").gameObject;
		_txtSkillCoinMissileEffectSec2 = GameObject.Find ("ButtonSkillCoinMissile").transform.Find ("TextCoinMissileEffectSec")
			.transform.Find ("TextCoinMissileEffectSec2").gameObject;
		_txtSkillCoinMissileCoolDownSec = GameObject.Find ("ButtonSkillCoinMissile").transform.Find ("TextCoinMissileCoolDownSec").gameObject;
		_txtSkillCoinMissileCoolDownSec2 = GameObject.Find ("ButtonSkillCoinMissile").transform.Find ("TextCoinMissileCoolDownSec")
			.transform.Find ("TextCoinMissileCoolDownSec2").gameObject;
		
		_txtSkillTeleportEffectSec = GameObject.Find ("ButtonSkillTeleport").transform.Find ("TextTeleportEffectSec").gameObject;
		_txtSkillTeleportEffectSec2 = GameObject.Find ("ButtonSkillTeleport").transform.Find ("TextTeleportEffectSec")
			.transform.Find ("TextTeleportEffectSec2").gameObject;
		_txtSkillTeleportCoolDownSec = GameObject.Find ("ButtonSkillTeleport").transform.Find ("TextTeleportCoolDownSec").gameObject;
		_txtSkillTeleportCoolDownSec2 = GameObject.Find ("ButtonSkillTeleport").transform.Find ("TextTeleportCoolDownSec")
			.transform.Find ("TextTeleportCoolDownSec2").gameObject;
		
		_txtSkillStealDiamondsEffectSec = GameObject.Find ("ButtonSkillStealDiamonds").transform.Find ("TextStealDiamondsEffectSec").gameObject;
		_txtSkillStealDiamondsEffectSec2 = GameObject.Find ("ButtonSkillStealDiamonds").transform.Find ("TextStealDiamondsEffectSec")
			.transform.Find ("TextStealDiamondsEffectSec2").gameObject;
		_txtSkillStealDiamondsCoolDownSec = GameObject.Find ("ButtonSkillStealDiamonds").transform.Find ("TextStealDiamondsCoolDownSec").gameObject;
		_txtSkillStealDiamondsCoolDownSec2 = GameObject.Find ("ButtonSkillStealDiamonds").transform.Find ("TextStealDiamondsCoolDownSec")
			.transform.Find ("TextStealDiamondsCoolDownSec2").gameObject;
	}

	/// <summary>
	/// Refreshes all labels from global state and advances the skill timers. Skill times are
	/// compared against DateTime.Now, the local wall clock, so a countdown measures real time and
	/// is unaffected by Unity's Time.timeScale or frame rate. Timers only advance and buttons only
	/// re-enable while this keeps being called.
	/// </summary>
	public void Update (GameMgr.eSelMode selMode, Tower tower) {

		//hp, str
		float lv, xp, hp, hpMax, str;
		// PlayerSelect 0 reads the first character's fields; any other value reads the Mage
		// fields, so the HUD follows whichever character is selected.
		if (Global.saveData.PlayerSelect == 0) {
			lv = Global.saveData.LV;
			xp = Global.saveData.XP;
			hp = Global.saveData.PlayerHp;
			hpMax = Global.GetPlayerHpMax();
			str = Global.GetPlayerStr();
		} else {
			lv = Global.saveData.LVMage;
			xp = Global.saveData.XPMage;
			hp = Global.saveData.PlayerMageHp;
			hpMax = Global.GetPlayerMageHpMax();
			str = Global.GetPlayerMageStr();
		}

		// At 1e7 and above the value is rounded and printed with the custom format "0.##E+0". For
		// example, 12,345,678 shows as "LV: 1.23E+7". Below that threshold the rounded number is
		// shown in full.
		if (lv >= 1e+07f) {
			_txtLV.SetLabelFormat ("LV: {0}", Mathf.Round (lv).ToString ("0.##E+0"));
		} else {
			_txtLV.SetLabelFormat ("LV: {0}", Mathf.Round (lv));
		}
		if (xp >= 1e+07f) {
			_txtXP.SetLabelFormat ("XP: {0}", Mathf.Round (xp).ToString ("0.##E+0"));
		} else {
			_txtXP.SetLabelFormat ("XP: {0}", Mathf.Round (xp));
		}

		// From 1,000,000 max HP upward, the label switches to a percentage of max. For example, hp
		// 500,000 with hpMax 2,000,000 gives Round(25) and shows "25%/2E+6".
		if (hpMax >= 1e+06f) {
			// An infinite max is handled apart because the percentage formula would give 0 for any
			// finite hp, or NaN for infinite hp. Instead the label shows 0% when hp is at or below
			// zero and 100% otherwise.
			if( hpMax == Mathf.Infinity) {
				if (hp <= 0) {
					_txtHp.SetLabelFormat ("{0}%/{1}", 0, Mathf.Round (hpMax).ToString ("0.##E+0"));
				} else {
					_txtHp.SetLabelFormat ("{0}%/{1}", 100, Mathf.Round (hpMax).ToString ("0.##E+0"));
				}
			} else {
				// The percentage is rounded to a whole number, so anything under 0.5% of max
				// already shows as 0% while hp is still positive.
				_txtHp.SetLabelFormat ("{0}%/{1}", Mathf.Round (hp / hpMax * 100), Mathf.Round (hpMax).ToString ("0.##E+0"));
			}
		} else {
			// Under 1,000,000 both the current and max HP are rounded and shown as a plain hp/max
			// pair.
			_txtHp.SetLabelFormat("{0}/{1}", Mathf.Round(hp), Mathf.Round(hpMax));
		}
		// The label's X and Y scale follow Global.HpScale on every call, with Z kept at 1; the
		// scale is reapplied each call, so it tracks that value without any extra hook.
		_txtHp.transform.localScale = new Vector3 (Global.HpScale, Global.HpScale, 1f);
		//str

		if (str >= 1e+07f) {
			// Strength uses the same 1e7 threshold and rounding as LV and XP, but the label has no
			// prefix, only the number.
			_txtStr.SetLabelFormat ("{0}", Mathf.Round (str).ToString ("0.##E+0"));
		} else {
			_txtStr.SetLabelFormat ("{0}", Mathf.Round (str));
		}
		// Scaled from Global.WeaponScale each call, the same way the HP label uses Global.HpScale.
		_txtStr.transform.localScale = new Vector3(Global.WeaponScale, Global.WeaponScale, 1f);

		//coin
		if (Global.saveData.Coin >= 1e+07f) {
			// Coin is not rounded before the scientific format, unlike LV and XP. The text is
			// built by concatenation and passed as the whole format string with no arguments. For
			// example, 25,000,000 shows "2.5E+7c".
			_txtCoin.SetLabelFormat ("" + Global.saveData.Coin.ToString ("0.##E+0") + "c");
		} else {
			// Below 1e7 the coin count is rounded to a whole number, followed by a c.
			_txtCoin.SetLabelFormat("{0}c", Mathf.Round(Global.saveData.Coin));
		}
		_txtCoin.transform.localScale = new Vector3 (Global.CoinScale, Global.CoinScale, 1f);

		//dia
		if (Global.saveData.Dia >= 1e+07f) {
			// Diamonds mirror the coin logic exactly, with a d suffix and Global.DiaScale for the
			// label size.
			_txtDia.SetLabelFormat ("" + Global.saveData.Dia.ToString ("0.##E+0") + "d");
		} else {
			_txtDia.SetLabelFormat("{0}d", Mathf.Round(Global.saveData.Dia));
		}
		_txtDia.transform.localScale = new Vector3(Global.DiaScale, Global.DiaScale, 1f);

		//dist & time
		_txtDist.SetLabelFormat("{0}km", Mathf.Round(Global.saveData.Distance));
		// Distance and time are always rounded and shown plainly with km and s units; they have no
		// scientific-notation branch, however large they grow.
		_txtTime.SetLabelFormat("{0}s", Mathf.Round(Global.saveData.Time));

		//monster
		if (Global.MonsterHpMax >= 100000f) {
			// Monster HP switches to a percentage at 100,000, a lower threshold than the player's
			// 1,000,000. It uses "0.#E0" with one decimal and no plus sign, so 250,000 shows
			// "2.5E5". The infinite-max case shows 0% or 100%, the same way as the player's.
			if( Global.MonsterHpMax == Mathf.Infinity) {
				if (Global.MonsterHp <= 0) {
					_txtMonsterHp.SetLabelFormat ("{0}%/{1}", 0, Global.MonsterHpMax.ToString ("0.#E0"));
				} else {
					_txtMonsterHp.SetLabelFormat ("{0}%/{1}", 100, Global.MonsterHpMax.ToString ("0.#E0"));
				}
			} else {
				// Example: MonsterHp 30,000 of MonsterHpMax 120,000 gives Round(25) and shows
				// "25%/1.2E5".
				_txtMonsterHp.SetLabelFormat ("{0}%/{1}", Mathf.Round (Global.MonsterHp / Global.MonsterHpMax * 100), Global.MonsterHpMax.ToString ("0.#E0"));
			}
		} else {
			// Only the current HP is rounded here; the max is printed as stored, so a fractional
			// max keeps its decimals.
			_txtMonsterHp.SetLabelFormat("{0}/{1}", Mathf.Round (Global.MonsterHp), Global.MonsterHpMax);
		}

		if (Global.MonsterStr >= 1e+07f) {
			// MonsterStr is printed unrounded in both branches; at 1e7 and above it uses the same
			// E+ format as player strength.
			_txtMonsterStr.SetLabelFormat ("{0}", Global.MonsterStr.ToString ("0.##E+0"));
		} else {

			_txtMonsterStr.SetLabelFormat ("{0}", Global.MonsterStr);
		}

		//bomb
		if (Global.saveData.BombStatus == 1) {
			// Status 1 means the bomb effect is running. A status other than 1 or 2, such as idle
			// 0, skips the bomb entirely and leaves its labels and button untouched.
			TimeSpan t;
			
			// Now is read once, so the end-time checks and the subtractions in this branch all use
			// the same instant.
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.BombEffectEndTime > dt) {
				t = Global.saveData.BombEffectEndTime - dt;
				// TimeSpan.ToString yields [d.]hh:mm:ss[.fffffff], and splitting on ':' and '.'
				// leaves minutes in temp[1] and seconds in temp[2] when there is no day part. For
				// example, 90.5 s remaining prints "00:01:30.5000000", which splits into 00, 01,
				// 30 and 5000000 and shows "01:30". The hours in temp[0] are not displayed.
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillBombEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillBombEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				// The effect has ended. Both effect labels are set to 00:00, and only the parent
				// is deactivated, which also hides its Sec2 child.
				_txtSkillBombEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillBombEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillBombEffectSec.SetActive(false);
				
				
				// If the cooldown end is still in the future, the skill moves to status 2 and the
				// cooldown label is shown with its first remaining time. Because the status tests
				// use if / else if, the status-2 branch takes over only from the next call.
				if(Global.saveData.BombCoolDownEndTime > dt) {
					Global.saveData.BombStatus = 2;
					t = Global.saveData.BombCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillBombCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillBombCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					// Activating the parent cooldown label also brings its Sec2 child back into
					// view.
					_txtSkillBombCoolDownSec.SetActive(true);
				} else {
					// Both end times have already passed, for instance when the cooldown end is
					// not later than the effect end. The status then goes straight from 1 to 0 and
					// the button is re-enabled without the cooldown label ever being shown.
					Global.saveData.BombStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = true;
				}
			}
			
		} else if (Global.saveData.BombStatus == 2) {
			// Status 2 means cooling down; only the cooldown labels are rewritten until the
			// cooldown end time passes.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.BombCoolDownEndTime > dt) {
				t = Global.saveData.BombCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillBombCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillBombCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillBombCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillBombCoolDownSec2.GetComponent<Text>().text = "00:00";
				// Cooldown over: the label is hidden, the status returns to 0, and the button is
				// looked up by name and enabled again. This is the only way out of status 2 in
				// this method.
				_txtSkillBombCoolDownSec.SetActive(false);
				Global.saveData.BombStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = true;
			}
		}


		//Dash
		if (Global.saveData.DashStatus == 1) {
			// Dash runs the same three-state timer as the bomb, with one extra step when its
			// effect ends.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.DashEffectEndTime > dt) {
				t = Global.saveData.DashEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillDashEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillDashEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillDashEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillDashEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillDashEffectSec.SetActive(false);
				// When the dash effect ends, the GameMgr._playerSonic object is deactivated,
				// whether or not a cooldown follows.
				GameMgr._playerSonic.SetActive(false);
				
				
				if(Global.saveData.DashCoolDownEndTime > dt) {
					Global.saveData.DashStatus = 2;
					t = Global.saveData.DashCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillDashCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillDashCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillDashCoolDownSec.SetActive(true);
				} else {
					Global.saveData.DashStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = true;
				}
			}
			
		} else if (Global.saveData.DashStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.DashCoolDownEndTime > dt) {
				t = Global.saveData.DashCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillDashCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillDashCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillDashCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillDashCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillDashCoolDownSec.SetActive(false);
				Global.saveData.DashStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = true;
			}
		}

		//CriticalAttack
		if (Global.saveData.CriticalAttackStatus == 1) {
			// Critical attack uses the same timer. GameMgr._auraOrange is switched off in both
			// sub-branches after the effect ends, and again when a status-2 cooldown expires, so
			// the aura is off whichever path the timer takes.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.CriticalAttackEffectEndTime > dt) {
				t = Global.saveData.CriticalAttackEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillCriticalAttackEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillCriticalAttackEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillCriticalAttackEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillCriticalAttackEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillCriticalAttackEffectSec.SetActive(false);
				
				
				if(Global.saveData.CriticalAttackCoolDownEndTime > dt) {
					Global.saveData.CriticalAttackStatus = 2;
					// Here the aura is switched off together with the move to status 2, in the
					// same call that first shows the cooldown label.
					GameMgr._auraOrange.SetActive (false);
					t = Global.saveData.CriticalAttackCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillCriticalAttackCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillCriticalAttackCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillCriticalAttackCoolDownSec.SetActive(true);
				} else {
					Global.saveData.CriticalAttackStatus = 0;
					GameMgr._auraOrange.SetActive (false);
					MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = true;
				}
			}
			
		} else if (Global.saveData.CriticalAttackStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.CriticalAttackCoolDownEndTime > dt) {
				t = Global.saveData.CriticalAttackCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillCriticalAttackCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillCriticalAttackCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillCriticalAttackCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillCriticalAttackCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillCriticalAttackCoolDownSec.SetActive(false);
				Global.saveData.CriticalAttackStatus = 0;
				// Reached from status 2 only; the aura was normally already turned off on the way
				// into the cooldown, so this repeats that step.
				GameMgr._auraOrange.SetActive (false);
				MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = true;
			}
		}
		
		//BerserkerShot
		if (Global.saveData.BerserkerShotStatus == 1) {
			// Berserker shot has no extra cleanup; only its labels, status and button change.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.BerserkerShotEffectEndTime > dt) {
				t = Global.saveData.BerserkerShotEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillBerserkerShotEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillBerserkerShotEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillBerserkerShotEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillBerserkerShotEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillBerserkerShotEffectSec.SetActive(false);
				
				
				if(Global.saveData.BerserkerShotCoolDownEndTime > dt) {
					Global.saveData.BerserkerShotStatus = 2;
					t = Global.saveData.BerserkerShotCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillBerserkerShotCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillBerserkerShotCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillBerserkerShotCoolDownSec.SetActive(true);
				} else {
					Global.saveData.BerserkerShotStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = true;
				}
			}
			
		} else if (Global.saveData.BerserkerShotStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.BerserkerShotCoolDownEndTime > dt) {
				t = Global.saveData.BerserkerShotCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillBerserkerShotCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillBerserkerShotCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillBerserkerShotCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillBerserkerShotCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillBerserkerShotCoolDownSec.SetActive(false);
				Global.saveData.BerserkerShotStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = true;
			}
		}

		//WarSong
		if (Global.saveData.WarSongStatus == 1) {
			// War song uses the same timer, and restores the player and the strength label when
			// its effect ends.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.WarSongEffectEndTime > dt) {
				t = Global.saveData.WarSongEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillWarSongEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillWarSongEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillWarSongEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillWarSongEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillWarSongEffectSec.SetActive(false);
				
				
				if(Global.saveData.WarSongCoolDownEndTime > dt) {
					Global.saveData.WarSongStatus = 2;
					// The reset calls _playerController.sizeChange(1f, 0.2f) and paints TextStr
					// white (RGB 1, 1, 1). It runs in both sub-branches here and again at cooldown
					// expiry, so a skill that goes from effect to cooldown to idle performs it
					// twice.
					_playerController.sizeChange(1f, 0.2f);
					// TextStr is looked up with GameObject.Find at this moment rather than cached,
					// so the object must be active then, or the GetComponent call on the null
					// result throws.
					GameObject.Find("TextStr").GetComponent<Text>().color = new Color(1f, 1f, 1f);
					t = Global.saveData.WarSongCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillWarSongCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillWarSongCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillWarSongCoolDownSec.SetActive(true);
				} else {
					Global.saveData.WarSongStatus = 0;
					_playerController.sizeChange(1f, 0.2f);
					GameObject.Find("TextStr").GetComponent<Text>().color = new Color(1f, 1f, 1f);
					MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = true;
				}
			}
			
		} else if (Global.saveData.WarSongStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.WarSongCoolDownEndTime > dt) {
				t = Global.saveData.WarSongCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillWarSongCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillWarSongCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillWarSongCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillWarSongCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillWarSongCoolDownSec.SetActive(false);
				Global.saveData.WarSongStatus = 0;
				// The same size and colour reset as on the way out of the effect, repeated when
				// the cooldown finishes.
				_playerController.sizeChange(1f, 0.2f);
				GameObject.Find("TextStr").GetComponent<Text>().color = new Color(1f, 1f, 1f);
				MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = true;
			}
		}

		//Transform
		if (Global.saveData.TransformStatus == 1) {
			// Transform follows the critical attack pattern, but uses GameMgr._auraPurple as its
			// aura.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.TransformEffectEndTime > dt) {
				t = Global.saveData.TransformEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillTransformEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillTransformEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillTransformEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillTransformEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillTransformEffectSec.SetActive(false);
				
				
				if(Global.saveData.TransformCoolDownEndTime > dt) {
					Global.saveData.TransformStatus = 2;
					// The purple aura is deactivated once the effect ends, both here and in the
					// idle sub-branch below.
					GameMgr._auraPurple.SetActive (false);
					t = Global.saveData.TransformCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillTransformCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillTransformCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillTransformCoolDownSec.SetActive(true);
				} else {
					Global.saveData.TransformStatus = 0;
					GameMgr._auraPurple.SetActive (false);
					MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = true;
				}
			}
			
		} else if (Global.saveData.TransformStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.TransformCoolDownEndTime > dt) {
				t = Global.saveData.TransformCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillTransformCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillTransformCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillTransformCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillTransformCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillTransformCoolDownSec.SetActive(false);
				Global.saveData.TransformStatus = 0;
				GameMgr._auraPurple.SetActive (false);
				MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = true;
			}
		}

		//FireBall
		if (Global.saveData.FireBallStatus == 1) {
			// Fireball has no extra cleanup beyond labels, status and button.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.FireBallEffectEndTime > dt) {
				t = Global.saveData.FireBallEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillFireBallEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillFireBallEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillFireBallEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillFireBallEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillFireBallEffectSec.SetActive(false);
				
				
				if(Global.saveData.FireBallCoolDownEndTime > dt) {
					Global.saveData.FireBallStatus = 2;
					t = Global.saveData.FireBallCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillFireBallCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillFireBallCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillFireBallCoolDownSec.SetActive(true);
				} else {
					Global.saveData.FireBallStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = true;
				}
			}
			
		} else if (Global.saveData.FireBallStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.FireBallCoolDownEndTime > dt) {
				t = Global.saveData.FireBallCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillFireBallCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillFireBallCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillFireBallCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillFireBallCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillFireBallCoolDownSec.SetActive(false);
				Global.saveData.FireBallStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = true;
			}
		}

		//Avatar
		if (Global.saveData.AvatarStatus == 1) {
			// Avatar uses the same timer. Its mage-side switch-off happens inside the
			// running-effect branch rather than at expiry.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.AvatarEffectEndTime > dt) {
				t = Global.saveData.AvatarEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillAvatarEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillAvatarEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				// In the last second before the end time, the split yields "00" and "00" while the
				// effect is still running. For example, 0.4 s left prints "00:00:00.4000000". In
				// that case AvatarMageRateOff is called on GameMgr._playerMageController, possibly
				// on several consecutive calls until the end time passes. The expiry branches
				// below do not call it.
				if (temp[1] == "00" && temp[2] == "00") {
					GameMgr._playerMageController.AvatarMageRateOff();
				}
			} else {
				_txtSkillAvatarEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillAvatarEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillAvatarEffectSec.SetActive(false);
				
				
				if(Global.saveData.AvatarCoolDownEndTime > dt) {
					Global.saveData.AvatarStatus = 2;
					t = Global.saveData.AvatarCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillAvatarCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillAvatarCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillAvatarCoolDownSec.SetActive(true);
				} else {
					Global.saveData.AvatarStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = true;
				}
			}
			
		} else if (Global.saveData.AvatarStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.AvatarCoolDownEndTime > dt) {
				t = Global.saveData.AvatarCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillAvatarCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillAvatarCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillAvatarCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillAvatarCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillAvatarCoolDownSec.SetActive(false);
				Global.saveData.AvatarStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = true;
			}
		}

		//HiddenArt
		if (Global.saveData.HiddenArtStatus == 1) {
			// Hidden art uses the same timer, with a mage-side switch-off when its effect ends.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.HiddenArtEffectEndTime > dt) {
				t = Global.saveData.HiddenArtEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillHiddenArtEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillHiddenArtEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillHiddenArtEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillHiddenArtEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillHiddenArtEffectSec.SetActive(false);
				
				
				if(Global.saveData.HiddenArtCoolDownEndTime > dt) {
					Global.saveData.HiddenArtStatus = 2;
					// HiddenArtOff runs as the effect ends, in both sub-branches. The status-2
					// expiry further down does not call it again.
					GameMgr._playerMageController.HiddenArtOff();
					t = Global.saveData.HiddenArtCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillHiddenArtCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillHiddenArtCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillHiddenArtCoolDownSec.SetActive(true);
				} else {
					Global.saveData.HiddenArtStatus = 0;
					GameMgr._playerMageController.HiddenArtOff();
					MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = true;
				}
			}
			
		} else if (Global.saveData.HiddenArtStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.HiddenArtCoolDownEndTime > dt) {
				t = Global.saveData.HiddenArtCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillHiddenArtCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillHiddenArtCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillHiddenArtCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillHiddenArtCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillHiddenArtCoolDownSec.SetActive(false);
				Global.saveData.HiddenArtStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = true;
			}
		}

		//CoinMissile
		if (Global.saveData.CoinMissileStatus == 1) {
			// Coin missile has no extra cleanup beyond labels, status and button.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.CoinMissileEffectEndTime > dt) {
				t = Global.saveData.CoinMissileEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillCoinMissileEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillCoinMissileEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillCoinMissileEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillCoinMissileEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillCoinMissileEffectSec.SetActive(false);
				
				
				if(Global.saveData.CoinMissileCoolDownEndTime > dt) {
					Global.saveData.CoinMissileStatus = 2;
					t = Global.saveData.CoinMissileCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillCoinMissileCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillCoinMissileCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillCoinMissileCoolDownSec.SetActive(true);
				} else {
					Global.saveData.CoinMissileStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = true;
				}
			}
			
		} else if (Global.saveData.CoinMissileStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.CoinMissileCoolDownEndTime > dt) {
				t = Global.saveData.CoinMissileCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillCoinMissileCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillCoinMissileCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillCoinMissileCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillCoinMissileCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillCoinMissileCoolDownSec.SetActive(false);
				Global.saveData.CoinMissileStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = true;
			}
		}

		//Teleport
		if (Global.saveData.TeleportStatus == 1) {
			// Teleport has no extra cleanup beyond labels, status and button.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.TeleportEffectEndTime > dt) {
				t = Global.saveData.TeleportEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillTeleportEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillTeleportEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillTeleportEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillTeleportEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillTeleportEffectSec.SetActive(false);
				
				
				if(Global.saveData.TeleportCoolDownEndTime > dt) {
					Global.saveData.TeleportStatus = 2;
					t = Global.saveData.TeleportCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillTeleportCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillTeleportCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillTeleportCoolDownSec.SetActive(true);
				} else {
					Global.saveData.TeleportStatus = 0;
					MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = true;
				}
			}
			
		} else if (Global.saveData.TeleportStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.TeleportCoolDownEndTime > dt) {
				t = Global.saveData.TeleportCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillTeleportCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillTeleportCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillTeleportCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillTeleportCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillTeleportCoolDownSec.SetActive(false);
				Global.saveData.TeleportStatus = 0;
				MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = true;
			}
		}

		// StealDiamonds
		if (Global.saveData.StealDiamondsStatus == 1) {
			// Steal diamonds follows the aura pattern, using GameMgr._auraBlue.
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.StealDiamondsEffectEndTime > dt) {
				t = Global.saveData.StealDiamondsEffectEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillStealDiamondsEffectSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillStealDiamondsEffectSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillStealDiamondsEffectSec.GetComponent<Text>().text = "00:00";
				_txtSkillStealDiamondsEffectSec2.GetComponent<Text>().text = "00:00";
				_txtSkillStealDiamondsEffectSec.SetActive(false);
				
				
				if(Global.saveData.StealDiamondsCoolDownEndTime > dt) {
					Global.saveData.StealDiamondsStatus = 2;
					// The blue aura is turned off as the effect ends into a cooldown; the sibling
					// branch does the same when no cooldown remains.
					GameMgr._auraBlue.SetActive (false);
					t = Global.saveData.StealDiamondsCoolDownEndTime - dt;
					string[] temp = t.ToString().Split(':', '.');
					_txtSkillStealDiamondsCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillStealDiamondsCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
					_txtSkillStealDiamondsCoolDownSec.SetActive(true);
				} else {
					Global.saveData.StealDiamondsStatus = 0;
					GameMgr._auraBlue.SetActive (false);
					MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = true;
				}
			}
			
		} else if (Global.saveData.StealDiamondsStatus == 2) {
			TimeSpan t;
			
			DateTime dt = System.DateTime.Now;
			if (Global.saveData.StealDiamondsCoolDownEndTime > dt) {
				t = Global.saveData.StealDiamondsCoolDownEndTime - dt;
				string[] temp = t.ToString().Split(':', '.');
				_txtSkillStealDiamondsCoolDownSec.GetComponent<Text>().text = temp[1] + ":" + temp[2];
				_txtSkillStealDiamondsCoolDownSec2.GetComponent<Text>().text = temp[1] + ":" + temp[2];
			} else {
				_txtSkillStealDiamondsCoolDownSec.GetComponent<Text>().text = "00:00";
				_txtSkillStealDiamondsCoolDownSec2.GetComponent<Text>().text = "00:00";
				_txtSkillStealDiamondsCoolDownSec.SetActive(false);
				Global.saveData.StealDiamondsStatus = 0;
				// The blue aura is switched off once more when the cooldown ends, so a status-2
				// state always finishes with the aura inactive.
				GameMgr._auraBlue.SetActive (false);
				MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = true;
			}
		}
		
	}
	
	public void upgradeDisabled() {
	}

	public void upgradeSetVisible(bool visible) {
	}
}
