/*
 * Runs a regular enemy. Each frame it hides or removes itself by its height relative to the
 * player's travelled distance, and on contact it takes damage, hits back and pays out rewards.
 * OnTriggerEnter2DMine dispatches on the other object's layer name and works out the hit with
 * Damage. It then reads _hp to choose hit or death effects and refreshes the shared monster HUD
 * through Global and MyCanvas. Damage clamps hp and calls the coin or diamond bonus and Vanish,
 * except on the final stage, where DamageBoss and VanishBoss take over. Vanish plays particles and
 * removes the object after a short red flash in VanishWait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyMonsterBase : Token
{
	/// <summary>
	/// Portrait sprites for the HUD, indexed by _no, so the array needs at least _no + 1 entries.
	/// </summary>
	public Sprite[] spr;

	/// <summary>
	/// Monster kind index. It selects the HUD sprite, and Update never shrinks or restores kind 17.
	/// </summary>
	protected int _no = 0;
	/// <summary>
	/// Monster strength. A contact hit that the monster survives costs the player _str / 100 hp, or
	/// a quarter of that on a critical. It is also copied to Global.MonsterStr for the HUD.
	/// </summary>
	protected float _str = 0f;
	protected float _def = 0f;
	protected float _int = 0;
	protected float _men = 0f;
	protected float _spd = 0f;
	protected float _spd2 = 0f;
	protected float _luc = 0;
	protected float _cha = 0f;

	/// <summary>
	/// Current hp. Damage lowers it and clamps it at 0, except on the final stage, where it may go
	/// negative.
	/// </summary>
	protected float _hp = 20f;
	protected float _hpMax = 20f;
	protected float _kokyouY = 0f;
	/// <summary>
	/// Full-size scale and collider radius. Update restores them near the player, and the critical
	/// squash and completeCritical are based on them.
	/// </summary>
	protected float _scaleX = 0f;
	protected float _scaleY = 0f;
	protected float _radius = 0f;

	/// <summary>
	/// Rewards the collision handler pays when a hit kills the monster.
	/// </summary>
	protected float _coin = 0f;
	protected float _xp = 0f;

	protected int _tAnim = 0;

	/// <summary>
	/// Culls by the distance along Y from Global.saveData.Distance - 0.3, only in the Main and the
	/// two fade-in states. Beyond 115.2 below or 92.16 above, the monster is removed with no
	/// effects. Beyond 15.36 either way, it is shrunk to almost nothing with a tiny collider so it
	/// cannot be hit. Within 15.36, full size comes back. Example: Distance 100.3 and Y 80 give 20,
	/// so the monster is shrunk but kept.
	/// </summary>
	void Update ()
	{
		if ((GameMgr._state == GameMgr.eState.Main)
			|| (GameMgr._state == GameMgr.eState.GameoverFadeIning)
			|| (GameMgr._state == GameMgr.eState.TeleportFadeIning)) {
			if ((Global.saveData.Distance - 0.3f - Y > 115.200005f) || (Y - (Global.saveData.Distance - 0.3f) > 92.16f)) {
				// Tweens are stopped before removal, and base.Vanish is called to skip the
				// particles of the override.
				iTween.Stop (gameObject, "move");
				iTween.Stop (gameObject, "scale");
				iTween.Stop (gameObject, "rotate");
				iTween.Stop (gameObject, "value");
				iTween.Stop (gameObject, "shake");
				base.Vanish ();
			} else if ((Global.saveData.Distance - 0.3f - Y > 15.360001f) || (Y - (Global.saveData.Distance - 0.3f) > 15.360001f)) {
				if (_no != 17) {
					// Only shrinks from full size, so this runs once on leaving the near band
					// rather than every frame. The critical squash, at 1.2 times _scaleX, also
					// counts as full size here.
					if (GetComponent<Transform> ().localScale.x >= _scaleX) {
						GetComponent<Transform> ().localScale = new Vector3 (0.0001f, 0.0001f, 1.0f);
						GetComponent<CircleCollider2D> ().radius = 0.0001f;
					}
				}
			} else {
				if (_no != 17) {
					// Only restores when smaller than full size, so a running critical squash,
					// which is wider, is left alone.
					if (GetComponent<Transform> ().localScale.x < _scaleX) {
						GetComponent<Transform> ().localScale = new Vector3 (_scaleX, _scaleY, 1.0f);
						GetComponent<CircleCollider2D> ().radius = _radius;
					}
				}
			}
		}
	}

	private void UpdateAngle ()
	{
	}

	/// <summary>
	/// Collision entry that takes the other object. Each branch calls Damage first and then reads
	/// _hp. Above 0 it plays hit effects and, for contact layers, hits back; otherwise it plays a
	/// death sound and pays _coin and XP. Every handled branch then publishes the monster's hp, max
	/// hp and strength to Global and shows the regular monster HUD. Layer E and unlisted layers do
	/// nothing.
	/// </summary>
	public void OnTriggerEnter2DMine (GameObject otherGameObject)
	{
		if (GameMgr._state != GameMgr.eState.Main) {
			return;
		}

		// Damage clamps hp to 0 outside stage 12, so this stops a dead monster from paying coins
		// and XP again on a later contact.
		if (_hp == 0) {
			return;
		}

		string layer_name = LayerMask.LayerToName (otherGameObject.layer);
		if (layer_name == "E") {
			return;
		} else if (layer_name == "Player") {
			Global.saveData.TutorialFlagAttack = false;
			// When both strengths are infinite, the monster dies outright and the player's hp is
			// also set to 0.
			if (System.Single.IsPositiveInfinity (_str) && System.Single.IsPositiveInfinity (Global.GetPlayerStr ())) {
				Damage (System.Single.PositiveInfinity);

				Global.saveData.PlayerHp = 0;

				if (Global.saveData.TransformStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_coinPlus");

				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}
				iTween.Stop (gameObject, "move");
				iTween.Stop (gameObject, "scale");
				iTween.Stop (gameObject, "rotate");
				iTween.Stop (gameObject, "value");
				iTween.Stop (gameObject, "shake");

				// The instant-kill reward: _coin, on top of any TransformToCoin bonus Damage paid,
				// plus player XP.
				Global.AddCoin (_coin);

				Global.XPup (_xp);

			} else if (Random.Range (0.0f, 1.0f) <= Global.GetCriticalChance ()) {
				// The critical roll passed. With CriticalAttackStatus 1 the damage gets an extra
				// 5% per CriticalAttackLV. Both forms get 5% per level of MiracleItemLV[24].
				if (Global.saveData.CriticalAttackStatus == 1) {
					// Worked example with str 1000, CriticalDamage 2, CriticalAttackLV 10 and item
					// level 0: 1000/100*2 = 20, times 1+0.5 = 30, times 1 = 30.
					Damage ((Global.GetPlayerStr () / 100 * Global.saveData.CriticalDamage * (1f + 0.05f * Global.saveData.CriticalAttackLV)) * (1f + 0.05f * Global.saveData.MiracleItemLV [24]));
				} else {
					Damage (Global.GetPlayerStr () / 100 * Global.saveData.CriticalDamage * (1f + 0.05f * Global.saveData.MiracleItemLV [24]));
				}

				if (_hp > 0) { //痛い
					Singleton<SoundPlayer>.instance.playSE ("se_critical");

					// Hops up 0.8 and squashes to 1.2 wide and 0.7 tall over 0.1 s.
					// completeCritical returns the scale when this ends.
					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"
					));
					iTween.ScaleTo (gameObject, iTween.Hash (
						"scale", new Vector3 (_scaleX * 1.2f, _scaleY * 0.7f, gameObject.transform.localScale.z),
						"time", 0.1f,
						"oncomplete", "completeCritical",
						"oncompletetarget", gameObject,
						"easeType", "easeOutQuad"								
					));

					// A counterattack on a critical costs a quarter: monster str 400 takes
					// 400/100/4 = 1 hp from the player, clamped at 0.
					Global.saveData.PlayerHp -= _str / 100 / 4;
					if (Global.saveData.PlayerHp <= 0.0f) {
						Global.saveData.PlayerHp = 0.0f;
					}
				} else {
					if (Global.saveData.TransformStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_coinPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");

					}
					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					Global.AddCoin (_coin);

					Global.XPup (_xp);

				}
			} else {
				// A normal hit deals a hundredth of player strength: str 500 deals 5.
				Damage (Global.GetPlayerStr () / 100);

				if (_hp > 0) { //痛い
					Singleton<SoundPlayer>.instance.playSE ("se_damage");

					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
					// Counterattack: monster str 300 takes 3 hp from the player, clamped at 0.
					Global.saveData.PlayerHp -= _str / 100;
					if (Global.saveData.PlayerHp <= 0.0f) {
						Global.saveData.PlayerHp = 0.0f;
					}
					// The player's running move tween is stopped first so the 0.4 knock-back
					// starts from where the player is now.
					iTween.Stop (Global._playerObject, "move");
					iTween.MoveTo (Global._playerObject, iTween.Hash (
						"position", new Vector3 (Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.4f, Global._playerObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
				} else {
					if (Global.saveData.TransformStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_coinPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");
					}
					// On death, tweens are stopped so no hop or squash keeps running while the
					// death effects play.
					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					// This is on top of any TransformToCoin bonus Damage already paid.
					Global.AddCoin (_coin);

					Global.XPup (_xp);

				}

			}

			// Shared HUD values for whichever monster was hit last.
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			// The portrait is swapped to this monster kind, and the boss and treasure box images
			// are hidden so only one portrait shows.
			monster.sprite = spr [_no];

			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);

		} else if (layer_name == "PlayerMage") {
			//ヒドゥンアート★
			if (Global.saveData.HiddenArtStatus == 1 && Global.saveData.HiddenArtLV < 3000) {
				// With HiddenArtStatus 1, the mage's hits are ignored until HiddenArtLV reaches
				// 3000. From there HiddenArtLV is added flat to each hit, and the mage takes no
				// counterattack.
				return;
			}
			Global.saveData.TutorialFlagAttack = false;

			// This is the same instant kill as the Player branch. The differences: the mage's hp
			// is zeroed only without Hidden Art, XP goes to the mage, and the death sound follows
			// StealDiamondsStatus.
			if (System.Single.IsPositiveInfinity (_str) && System.Single.IsPositiveInfinity (Global.GetPlayerMageStr ())) {
				Damage (System.Single.PositiveInfinity);
				//ヒドゥンアート★
				if (Global.saveData.HiddenArtStatus == 1) {
				} else {
					Global.saveData.PlayerMageHp = 0;
				}

				if (Global.saveData.StealDiamondsStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}
				iTween.Stop (gameObject, "move");
				iTween.Stop (gameObject, "scale");
				iTween.Stop (gameObject, "rotate");
				iTween.Stop (gameObject, "value");
				iTween.Stop (gameObject, "shake");

				Global.AddCoin (_coin);

				Global.XPMageup (_xp);

			} else if (Random.Range (0.0f, 1.0f) <= Global.GetCriticalChanceMage ()) {
				//ヒドゥンアート★
				if (Global.saveData.HiddenArtStatus == 1) {
					// Mage critical: no CriticalAttack bonus, and 5% per MiracleItemLVMage21.
					// Example with mage str 2000, CriticalDamageMage 3 and level 4: 2000/100*3 =
					// 60, times 1.2 = 72, plus HiddenArtLV 3000 gives 3072.
					Damage (Global.GetPlayerMageStr () / 100 * Global.saveData.CriticalDamageMage * (1f + 0.05f * Global.saveData.MiracleItemLVMage21) + Global.saveData.HiddenArtLV);
				} else {
					Damage (Global.GetPlayerMageStr () / 100 * Global.saveData.CriticalDamageMage * (1f + 0.05f * Global.saveData.MiracleItemLVMage21));
				}
				if (_hp > 0) { //痛い
					Singleton<SoundPlayer>.instance.playSE ("se_critical");

					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
					iTween.ScaleTo (gameObject, iTween.Hash (
						"scale", new Vector3 (_scaleX * 1.2f, _scaleY * 0.7f, gameObject.transform.localScale.z),
						"time", 0.1f,
						"oncomplete", "completeCritical",
						"oncompletetarget", gameObject,
						"easeType", "easeOutQuad"								
					));
					//ヒドゥンアート★
					if (Global.saveData.HiddenArtStatus == 1) {
					} else {
						// A counterattack on a critical costs the mage a quarter of _str / 100.
						Global.saveData.PlayerMageHp -= _str / 100 / 4;
						if (Global.saveData.PlayerMageHp <= 0.0f) {
							Global.saveData.PlayerMageHp = 0.0f;
						}
					}
				} else {
					if (Global.saveData.StealDiamondsStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");
					}
					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					Global.AddCoin (_coin);

					Global.XPMageup (_xp);
				}
			} else {
				//ヒドゥンアート★
				if (Global.saveData.HiddenArtStatus == 1) {
					// Hidden Art adds its level flat: mage str 1000 and level 3000 deal 10 + 3000
					// = 3010.
					Damage (Global.GetPlayerMageStr () / 100 + Global.saveData.HiddenArtLV);
				} else {
					Damage (Global.GetPlayerMageStr () / 100);
				}   

				if (_hp > 0) { //痛い
					Singleton<SoundPlayer>.instance.playSE ("se_damage");

					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
					//ヒドゥンアート★
					if (Global.saveData.HiddenArtStatus == 1) {
					} else {
						// Without Hidden Art the mage loses _str / 100 and is knocked down 0.4;
						// with it, neither happens.
						Global.saveData.PlayerMageHp -= _str / 100;
						if (Global.saveData.PlayerMageHp <= 0.0f) {
							Global.saveData.PlayerMageHp = 0.0f;
						}
						iTween.Stop (Global._playerObject, "move");
						iTween.MoveTo (Global._playerObject, iTween.Hash (
							"position", new Vector3 (Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.4f, Global._playerObject.transform.position.z),
							"time", 0.1f,
							"easeType", "easeOutQuad"									
						));
					}
				} else {
					if (Global.saveData.StealDiamondsStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");
					}
					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					Global.AddCoin (_coin);

					Global.XPMageup (_xp);
				}

			}	
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			monster.sprite = spr [_no];
			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} else if (layer_name == "AvatarMage") {
			// Avatar hits use the mage's strength and critical values plus a flat AvatarLV. This
			// branch has no instant kill and no counterattack on anyone.
			Global.saveData.TutorialFlagAttack = false;
			if (Random.Range (0.0f, 1.0f) <= Global.GetCriticalChanceMage ()) {
				// Example with mage str 1000, CriticalDamageMage 2, item level 0 and AvatarLV 50:
				// 1000/100*2 = 20, plus 50 = 70.
				Damage (Global.GetPlayerMageStr () / 100 * Global.saveData.CriticalDamageMage * (1f + 0.05f * Global.saveData.MiracleItemLVMage21) + Global.saveData.AvatarLV);
				if (_hp > 0) { //痛い
					Singleton<SoundPlayer>.instance.playSE ("se_critical");

					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
					iTween.ScaleTo (gameObject, iTween.Hash (
						"scale", new Vector3 (_scaleX * 1.2f, _scaleY * 0.7f, gameObject.transform.localScale.z),
						"time", 0.1f,
						"oncomplete", "completeCritical",
						"oncompletetarget", gameObject,
						"easeType", "easeOutQuad"								
					));
				} else {
					if (Global.saveData.StealDiamondsStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");
					}
					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					Global.AddCoin (_coin);

					Global.XPMageup (_xp);

				}
			} else {
				// Normal avatar hit: mage str 1000 and AvatarLV 50 deal 10 + 50 = 60.
				Damage (Global.GetPlayerMageStr () / 100 + Global.saveData.AvatarLV);

				if (_hp > 0) {
					Singleton<SoundPlayer>.instance.playSE ("se_damage");

					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
						"time", 0.1f,
						"easeType", "easeOutQuad"									
					));
				} else {
					if (Global.saveData.StealDiamondsStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
					} else {
						Singleton<SoundPlayer>.instance.playSE ("se_explode");
					}

					iTween.Stop (gameObject, "move");
					iTween.Stop (gameObject, "scale");
					iTween.Stop (gameObject, "rotate");
					iTween.Stop (gameObject, "value");
					iTween.Stop (gameObject, "shake");

					Global.AddCoin (_coin);

					Global.XPMageup (_xp);
				}

			}	
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();
		
			monster.sprite = spr [_no];
			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} else if (layer_name == "Shot") {
			// Projectile hit: the projectile's Power is the damage as is, without the /100 of
			// contact hits. The projectile is removed before the damage is applied.
			Shot shot = otherGameObject.GetComponent<Shot> ();
			float power = shot.Power;
			shot.Vanish ();

			Damage (power);

			// Projectiles never trigger a counterattack. A kill plays the coin or explode sound
			// and pays coins and player XP.
			if (_hp <= 0) {
				if (Global.saveData.TransformStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_coinPlus");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}
				Global.AddCoin (_coin);

				Global.XPup (_xp);
			} else if (Global.Stage == Global.FINAL_STAGE) { //ボス
				if (_hp > 0) {
					Singleton<SoundPlayer>.instance.playSE ("se_damage");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}
			} else {
				Singleton<SoundPlayer>.instance.playSE ("se_damage");
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			monster.sprite = spr [_no];

			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} else if (layer_name == "ShotSword") {
			// Sword projectile, handled the same as Shot but with ShotSword's Power.
			ShotSword shot = otherGameObject.GetComponent<ShotSword> ();
			float power = shot.Power;
			shot.Vanish ();

			Damage (power);

			if (_hp <= 0) {
				if (Global.saveData.TransformStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_coinPlus");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}

				Global.AddCoin (_coin);

				Global.XPup (_xp);
			} else if (Global.Stage == Global.FINAL_STAGE) { //ボス
				if (_hp > 0) {
					Singleton<SoundPlayer>.instance.playSE ("se_damage");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}
			} else {
				Singleton<SoundPlayer>.instance.playSE ("se_damage");
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			monster.sprite = spr [_no];

			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} else if (layer_name == "ShotFB") {
			// Fireball projectile: a kill uses the diamond or explode sound and pays mage XP
			// instead of player XP.
			ShotFireBall shot = otherGameObject.GetComponent<ShotFireBall> ();
			float power = shot.Power;
			shot.Vanish ();

			Damage (power);

			if (_hp <= 0) {
				if (Global.saveData.StealDiamondsStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");

				}

				Global.AddCoin (_coin);

				Global.XPMageup (_xp);
			} else {
				Singleton<SoundPlayer>.instance.playSE ("se_damage");
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			monster.sprite = spr [_no];

			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} else if (layer_name == "ShotCoin") {
			// Coin projectile, handled the same as the fireball but with ShotCoin's Power.
			ShotCoin shot = otherGameObject.GetComponent<ShotCoin> ();
			float power = shot.Power;
			shot.Vanish ();

			Damage (power);

			if (_hp <= 0) {
				if (Global.saveData.StealDiamondsStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE ("se_diaPlus");
				} else {
					Singleton<SoundPlayer>.instance.playSE ("se_explode");
				}

				Global.AddCoin (_coin);

				Global.XPMageup (_xp);
			} else {
				Singleton<SoundPlayer>.instance.playSE ("se_damage");
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject obj = MyCanvas.GetGameObject ("ImageMonster");
			Image monster = obj.GetComponent<Image> ();

			monster.sprite = spr [_no];

			MyCanvas.SetActive ("ImageMonster", true);
			MyCanvas.SetActive ("ImageBossMonster", false);
			MyCanvas.SetActive ("ImageTreasureBox", false);

			MyCanvas.SetActive ("ImageMonsterHp", true);
			MyCanvas.SetActive ("TextMonsterHp", true);

			MyCanvas.SetActive ("ImageMonsterStr", true);
			MyCanvas.SetActive ("TextMonsterStr", true);
		} 
	}

	/// <summary>
	/// Second half of the critical squash: it eases back to _scaleX, _scaleY over 0.2 s. iTween
	/// calls it by name as the oncomplete of the squash tween, so renaming it breaks that string.
	/// </summary>
	public void completeCritical ()
	{
		iTween.ScaleTo (gameObject, iTween.Hash (
			"scale", new Vector3 (_scaleX, _scaleY, gameObject.transform.localScale.z),
			"time", 0.2f,
			"easeType", "easeInQuad"								
		));
	}

	/// <summary>
	/// Lowers hp, clamps it at 0 (not at stage 12) and starts the death handling. Callers read _hp
	/// right after this to choose between hit and death effects.
	/// </summary>
	private void Damage (float val)
	{
		// Infinite damage sets hp to exactly 0 rather than subtracting, so hp stays finite.
		if (System.Single.IsPositiveInfinity (val)) {
			_hp = 0;
		} else {
			_hp -= val;
		}

		if (_hp <= 0) {
			// At stage 12 hp is not clamped: the boss takes hits down to -5, showing DamageBoss,
			// and VanishBoss removes it below that.
			if (Global.Stage == Global.FINAL_STAGE) { //ボス
				// Example: hp 2 hit for 4 gives -2, so DamageBoss plays hit effects. A further hit
				// of 4 gives -6, below -5, and VanishBoss removes the boss.
				if (_hp < (-1) * 5) {
					VanishBoss ();
				} else {
					DamageBoss ();
				}
			} else {
				_hp = 0;
				// PlayerSelect 0 gets the coin bonus when TransformStatus is 1. Any other value
				// gets the diamond bonus when StealDiamondsStatus is 1.
				if (Global.saveData.PlayerSelect == 0) {
					if (Global.saveData.TransformStatus == 1) {
						TransformToCoin ();
					}

				} else {	
					if (Global.saveData.StealDiamondsStatus == 1) {
						StealDia ();
					}
				}

				// This is the override Vanish, so the death particles and the delayed removal run.
				Vanish ();
			}
		}
	}

	/// <summary>
	/// Kill bonus: bursts eight coin particles and adds a rounded coin bonus.
	/// </summary>
	private void TransformToCoin ()
	{
		// The first angle falls in 35 to 54, and each particle adds another 35 to 54, fanning the
		// eight around the monster.
		float angle = Random.Range (35, 55);
		for (var j = 0; j < 8; j++) {
			int type = Random.Range (20, 40);
			float speed = Random.Range (0.5f, 2.5f);
			// Speed is multiplied by a factor that is 1 when Global.ScreenWidth is 320.
			speed = speed * (320 / (320 + (Global.ScreenWidth - 320) / 2));

			Particle particle = Particle.Add (Particle.eType.Coin, type, X, Y, angle, speed);
			angle += Random.Range (35, 55);
			// Particle.Add may give no particle, so the result is checked before styling.
			if (particle) {
				particle.SetColor (1, 1, 1);
				particle.Scale = 0.8f * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			}
		}

		// Example: _coin 10 and TransformLV 20 give 10 + 30 * 2 = 70. The collision handler also
		// adds _coin afterwards.
		Global.AddCoin (Mathf.Round (_coin + 30 * (Global.saveData.TransformLV * 0.05f + 1)));
	}

	/// <summary>
	/// Kill bonus for the other character: the same burst with diamond particles, then a diamond
	/// reward.
	/// </summary>
	private void StealDia ()
	{
		float angle = Random.Range (35, 55);
		for (var j = 0; j < 8; j++) {
			int type = Random.Range (20, 40);
			float speed = Random.Range (0.5f, 2.5f);
			speed = speed * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			
			Particle particle = Particle.Add (Particle.eType.Dia, type, X, Y, angle, speed);
			angle += Random.Range (35, 55);
			if (particle) {
				particle.SetColor (1, 1, 1);
				particle.Scale = 0.8f * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			}
		}

		// Works out to LV / 1000 + 1, rounded by Mathf.Round, so LV 2000 gives 3. The result is
		// then capped at _hpMax.
		float tDia = Mathf.Round (Global.saveData.StealDiamondsLV * 0.01f / 10f + 1);
		if (tDia > _hpMax) {
			tDia = _hpMax;
		}
		Global.AddDia (tDia);	
	}

	/// <summary>
	/// Death effect: a grey ring and eight grey balls, then VanishWait removes the object after 0.3
	/// s. Update and VanishBoss call base.Vanish instead to skip this.
	/// </summary>
	public override void Vanish ()
	{
		Particle particle = Particle.Add (Particle.eType.Ring, 30, X, Y, 0f, 0f);
		if (particle) {
			particle.SetColor (0.7f, 0.7f, 0.7f);
		}

		float angle = Random.Range (35, 55);
		for (var j = 0; j < 8; j++) {
			int type = Random.Range (20, 40);
			float speed = Random.Range (0.5f, 2.5f);
			speed = speed * (320 / (320 + (Global.ScreenWidth - 320) / 2));

			Particle _particle = Particle.Add (Particle.eType.Ball, type, X, Y, angle, speed);
			angle += Random.Range (35, 55);
			if (_particle) {
				_particle.SetColor (0.5f, 0.5f, 0.5f);
				_particle.Scale = 0.8f * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			}
		}
		// Started by name, so the coroutine must keep the name VanishWait.
		StartCoroutine ("VanishWait");
	}

	IEnumerator VanishWait ()
	{
		// Red translucent tint and halted movement during the wait. The colour is set back to
		// white after base.Vanish.
		Renderer.color = new Color (1, 0, 0, 0.4f);
		SetVelocity (0, 0);
		yield return new WaitForSeconds (0.3f);
		iTween.Stop (gameObject, "move");
		iTween.Stop (gameObject, "scale");
		iTween.Stop (gameObject, "rotate");
		iTween.Stop (gameObject, "value");
		iTween.Stop (gameObject, "shake");
		base.Vanish ();

		Renderer.color = new Color (1, 1, 1, 1);
	}

	/// <summary>
	/// Final-stage removal once hp is below -5: a larger ring, bigger and darker balls, and
	/// immediate removal without VanishWait.
	/// </summary>
	public void VanishBoss ()
	{
		Particle particle = Particle.Add (Particle.eType.Ring, 50, X, Y, 0.0f, 0.0f);
		if (particle) {
			particle.SetColor (0.7f, 0.7f, 0.7f);
		}

		float angle = Random.Range (35, 55);
		for (var j = 0; j < 8; j++) {
			int type = Random.Range (30, 60);
			float speed = Random.Range (0.5f, 2.5f);
			speed = speed * (320 / (320 + (Global.ScreenWidth - 320) / 2));

			Particle _particle = Particle.Add (Particle.eType.Ball, type, X, Y, angle, speed);
			angle += Random.Range (35, 55);
			if (_particle) {
				_particle.SetColor (0.4f, 0.4f, 0.4f);
				_particle.Scale = 0.8f * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			}
		}

		iTween.Stop (gameObject, "move");
		iTween.Stop (gameObject, "scale");
		iTween.Stop (gameObject, "rotate");
		iTween.Stop (gameObject, "value");
		iTween.Stop (gameObject, "shake");

		base.Vanish ();
	}

	/// <summary>
	/// Final-stage hit effect while hp is from -5 to 0. The ring and balls come from a point
	/// jittered by up to 0.07 so repeated hits don't stack exactly, and the object stays.
	/// </summary>
	public void DamageBoss ()
	{
		float _rangeX = Random.Range (-0.07f, 0.07f);
		float _rangeY = Random.Range (-0.07f, 0.07f);


		Particle particle = Particle.Add (Particle.eType.Ring, 30, X + _rangeX, Y + _rangeY, 0f, 0f);
		if (particle) {
			particle.SetColor (0.7f, 0.7f, 0.7f);
		}

		float angle = Random.Range (35, 55);
		for (var j = 0; j < 8; j++) {
			int type = Random.Range (20, 40);
			float speed = Random.Range (0.5f, 2.5f);
			speed = speed * (320 / (320 + (Global.ScreenWidth - 320) / 2));
				
			Particle _particle = Particle.Add (Particle.eType.Ball, type, X + _rangeX, Y + _rangeY, angle, speed);
			angle += Random.Range (35, 55);
			if (_particle) {
				_particle.SetColor (0.4f, 0.4f, 0.4f);
				_particle.Scale = 0.8f * (320 / (320 + (Global.ScreenWidth - 320) / 2));
			}
		}
	}
}
