/*
 * A destructible treasure box that the player or mage breaks open by colliding with it. Add takes
 * an instance from the pool for its kind, runs Init for the base stats, then rescales hp by how
 * high the player is. Each physics step clamps the box near its spawn point, and each frame
 * removes it once it is far from the distance marker. A hit from the player or mage layer computes
 * damage, knocks the player back or, on the final hit, grants rewards, pauses the game and opens
 * the box through TreasureBoxMgr, then updates the monster HUD. Vanish, VanishBoss and DamageBoss
 * spawn particle effects.
 */
using UnityEngine;
using System;

public class TreasureBox : Token {

	/// <summary>
	/// Indexed by kind number, both by Init and by the HUD image set on a hit.
	/// </summary>
	public Sprite[] spr;    //表示に使うスプライト

	protected int	_no;        //種類
	protected float	_hp = 500;      //耐久度
	protected float	_hpMax = 500;   //耐久度最大値
	protected float	_str;       //攻撃力
    protected float _def;		//防御力
	protected float	_int;		//知力
	protected float	_men;		//精神力
	protected float	_spd;		//素早さ
	protected float	_luc;		//運
	protected float	_cha;		//魅力
	/// <summary>
	/// Spawn height; FixedUpdate keeps Y within 2 units of it.
	/// </summary>
	protected float _kokyouY;
	protected float _coin;
	protected float _xp;

	/// <summary>
	/// Increased once per unpaused physics step.
	/// </summary>
	protected int	_tAnim;		//アニメドライバー

	private WaveStart _waveStart;
	
	//===============================================================================
	// 前処理
	private void Start () {
	}
	
	//===============================================================================
	//インスタンス生成
	public static TreasureBox Add (int no, float x, float y) {
		//整数部分の計算
		var bandF = Global._playerObject.transform.position.y / 76.8f;
		// The cast truncates toward zero, so a negative height gives band = 0 until y reaches -76.8,
		// and a band count below that shrinks toughness.
		var band = (int)bandF;
		//トレジャーボックス生成
		TreasureBox ins = parent[no].Add (x, y, 0, 0);
		// If the pool for this kind gives back no instance, nothing is set up and the caller gets
		// null.
		if (ins == null) return null;
		ins._kokyouY = y;
		//初期化
		ins.Init (no);		//種別
		// Toughness doubles for each whole 76.8-unit band the player has climbed. At player y =
		// 200, band = 2 and the base hp is multiplied by 4. This must run after Init, because Init
		// resets _hp to the unscaled base value.
		ins._hp = Global.TreasureBoxParam[no].hp * Mathf.Pow(2.0f, band);
		ins._hpMax = ins._hp;
		// These stats are zeroed again here, as Init already does, so the coin and XP passed on
		// destruction are 0.
		ins._str = 0;
        ins._spd = 0;
		ins._coin = 0;
		ins._xp = 0;
		return ins;
	}


	//===============================================================================
	//初期化：エネミー
	public void Init (int enemyNo) {
		// enemyNo must be a valid index into both Global.TreasureBoxParam and spr.
		_no = enemyNo;
		_hp = Global.TreasureBoxParam[enemyNo].hp;
		_hpMax = _hp;
		_str = 0;
        _spd = 0;
		_coin = 0;
		_xp = 0;
		SetSprite (spr[enemyNo]);	//スプライト
		transform.localScale = new Vector3 (Global.TreasureBoxParam[enemyNo].scale, Global.TreasureBoxParam[enemyNo].scale, 1.0f);	//拡大率
		// The object must carry a CircleCollider2D, or GetComponent returns null and this line
		// throws.
		gameObject.GetComponent<CircleCollider2D> ().radius = Global.TreasureBoxParam[enemyNo].radius;	//当たり判定
	}


	
	//===============================================================================
	private void FixedUpdate () {
		// While paused, both the animation counter and the position clamping stop.
		if (Global.PauseFlag) return;

		_tAnim++;
		//上下制限
		if (X > 1.6f) {
			X = 1.6f;
		}
		else if (X < -1.6f) {
			X = -1.6f;
		}
		if (Y > _kokyouY + 2.0f) {
			Y = _kokyouY + 2.0f;
		}
		else if (Y < _kokyouY - 2.0f) {
			Y = _kokyouY - 2.0f;
		}
	}

	//===============================================================================
	//更新
	private void Update () {
		//画面外なら消滅
		if (Global.saveData.Distance - 0.3f - Y > 115.2f || Y - (Global.saveData.Distance - 0.3f) > 92.16f) {
		    // Measured from Distance - 0.3, the box is removed more than 115.2 below or 92.16
		    // above it; at Distance 200.3 a box at Y = 84 is 116 below and goes. base.Vanish skips
		    // this class's particle burst.
		    base.Vanish ();
		}
	}

	//===============================================================================
	// 衝突判定
	private void OnTriggerEnter2D (Collider2D other) {

		// Collisions outside the Main state change nothing.
		if (GameMgr._state != GameMgr.eState.Main) return;

		string layerName = LayerMask.LayerToName(other.gameObject.layer);

		// Objects on layer "E" pass through without any effect.
		if (layerName == "E") {	//無敵
			return;
		}

		if (layerName == "Player") {	//プレイヤー

			bool critical = false;
			if (UnityEngine.Random.Range(0.0F, 1.0F) <= Global.GetCriticalChance()) {		//クリティカルチャンス
				critical = true;
			}

				if (critical) {
					if (Global.saveData.CriticalAttackStatus == 1) {	//聖なる剣中ならダメージ合計にクリティカルLV補正
						// With the holy sword active, the critical level bonus multiplies the
						// product of strength and crit damage. At str 1000, crit damage 2 and
						// level 4, that gives (20 * 1.2) before the item-24 multiplier.
						Damage((Global.GetPlayerStr() / 100 * Global.saveData.CriticalDamage * (1 + 0.05f*Global.saveData.CriticalAttackLV))
						* (1 + 0.05f*Global.saveData.MiracleItemLV[24]));
					}
					else {
						// Without the holy sword, a crit is str / 100 times crit damage times the
						// item-24 multiplier; str 1000, crit damage 2, item level 4 gives 10 * 2 *
						// 1.2 = 24.
						Damage (Global.GetPlayerStr() / 100 * Global.saveData.CriticalDamage
						* (1 + 0.05f*Global.saveData.MiracleItemLV[24]));
					}
				}
				else {
					// A normal hit is str / 100, so str 1000 deals 10.
					Damage (Global.GetPlayerStr() / 100);
				}
			// Damage has already run Vanish if hp reached 0, so this only tests whether the box
			// survived the hit.
			if (_hp > 0) {	//耐久度が残っている
				if (critical) {
					Singleton<SoundPlayer>.instance.playSE ("se_critical");
					// Stopping the running move tween first keeps knockbacks from stacking; a crit
					// pushes the player 0.2 down in 0.1 s, a normal hit 0.4.
					iTween.Stop(Global._playerObject, "move");
					iTween.MoveTo(Global._playerObject,
						iTween.Hash("position", new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.2f, Global._playerObject.transform.position.z),
									"time", 0.1f,
									"easeType", "easeOutQuad"
					));	//0.2f
				}
				else {
					Singleton<SoundPlayer>.instance.playSE ("se_damageTbox");
					iTween.Stop(Global._playerObject, "move");
					iTween.MoveTo(Global._playerObject,
						iTween.Hash("position", new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.4f, Global._playerObject.transform.position.z),
									"time", 0.1f,
									"easeType", "easeOutQuad"
					));	//0.4f
				}
			}
			else {	//死亡
				Singleton<SoundPlayer>.instance.playSE ("se_explodeTbox");
                Global.AddCoin(_coin);
				Global.XPup (_xp);
				// The game is paused before the box-opening screen is requested from the object
				// found by the name "TreasureBoxMgr".
				Global.Pause ();
				GameObject.Find("TreasureBoxMgr").GetComponent<TreasureBoxMgr>().openTreasureBox();
			}
			// The HUD values are copied into Global on every hit, and the monster images are
			// swapped for this kind's box sprite.
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			GameObject goImgTBox = MyCanvas.GetGameObject("ImageTreasureBox");
			UnityEngine.UI.Image imgTBox = goImgTBox.GetComponent<UnityEngine.UI.Image>();
			imgTBox.sprite = spr[_no];
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", false);
			MyCanvas.SetActive("ImageTreasureBox", true);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
			// The text labels are rewritten only on the destroying hit, when _hp is 0.
			if (_hp <= 0f) {
				// A max of 100000 or more is shown as a percentage with the max in exponent form,
				// e.g. 250000 prints as "0%/2.5E5"; an infinite max bypasses the division and
				// prints a fixed 0% or 100%.
				if (Global.MonsterHpMax >= 100000) {
					if (Global.MonsterHpMax == float.PositiveInfinity) {		//floatの最大値に達した場合の対処
						if (Global.MonsterHp <= 0) {
							var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
							textObj.SetLabelFormat ("{0}%/{1}", 0, Global.MonsterHpMax.ToString ("0.#E0"));
						}
						else {
							var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
							textObj.SetLabelFormat ("{0}%/{1}", 100, Global.MonsterHpMax.ToString ("0.#E0"));
						}
					}
					else {			//通常の表記
						var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
						textObj.SetLabelFormat ("{0}%/{1}", Mathf.Round(Global.MonsterHp / Global.MonsterHpMax * 100), Global.MonsterHpMax.ToString("0.#E0"));
					}
				}
				else {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
					// A smaller max is shown as plain "current/max".
					textObj.SetLabelFormat ("{0}/{1}", Mathf.Round(Global.MonsterHp), Global.MonsterHpMax);
				}
				// Strength of 10000000 or more is printed in exponent form, e.g. 12345678 shows as
				// "1.23E+7".
				if (Global.MonsterStr >= 10000000f) {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterStr");
					textObj.SetLabelFormat ("{0}", Global.MonsterStr.ToString("0.##E+0"));
				}
				else {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterStr");
					textObj.SetLabelFormat ("{0}", Global.MonsterStr);
				}
			}
		}

		// The mage branch repeats the player flow with mage strength, crit chance and crit damage,
		// the MiracleItemLVMage21 multiplier, no holy sword case, and XP sent to XPMageup.
		if (layerName == "PlayerMage") {	//プレイヤー

			bool critical = false;
			if (UnityEngine.Random.Range(0.0F, 1.0F) <= Global.GetCriticalChanceMage()) {		//クリティカルチャンス
				critical = true;
			}

			if (critical) {
				// Mage str 1000, crit damage 2, item level 4 gives 10 * 2 * 1.2 = 24.
				Damage ((Global.GetPlayerMageStr() / 100 * Global.saveData.CriticalDamageMage)
				* (1 + 0.05f*Global.saveData.MiracleItemLVMage21));
			}
			else {
				Damage (Global.GetPlayerMageStr() / 100);
			}

			if (_hp > 0) {	//耐久度が残っている
				if (critical) {
					Singleton<SoundPlayer>.instance.playSE ("se_critical");
					iTween.Stop(Global._playerObject, "move");
					iTween.MoveTo(Global._playerObject,
						iTween.Hash("position", new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.2f, Global._playerObject.transform.position.z),
									"time", 0.1f,
									"easeType", "easeOutQuad"
					));	//0.2f
				}
				else {
					Singleton<SoundPlayer>.instance.playSE ("se_damageTbox");
					iTween.Stop(Global._playerObject, "move");
					iTween.MoveTo(Global._playerObject,
						iTween.Hash("position", new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.4f, Global._playerObject.transform.position.z),
									"time", 0.1f,
									"easeType", "easeOutQuad"
					));	//0.4f
				}
			}
			else {	//死亡
				Singleton<SoundPlayer>.instance.playSE ("se_explodeTbox");
                Global.AddCoin(_coin);
				Global.XPMageup (_xp);
				Global.Pause ();
				GameObject.Find("TreasureBoxMgr").GetComponent<TreasureBoxMgr>().openTreasureBox();
			}
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			GameObject goImgTBox = MyCanvas.GetGameObject("ImageTreasureBox");
			UnityEngine.UI.Image imgTBox = goImgTBox.GetComponent<UnityEngine.UI.Image>();
			imgTBox.sprite = spr[_no];
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", false);
			MyCanvas.SetActive("ImageTreasureBox", true);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
			if (_hp <= 0f) {
				if (Global.MonsterHpMax >= 100000) {
					if (Global.MonsterHpMax == float.PositiveInfinity) {		//floatの最大値に達した場合の対処
						if (Global.MonsterHp <= 0) {
							var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
							textObj.SetLabelFormat ("{0}%/{1}", 0, Global.MonsterHpMax.ToString ("0.#E0"));
						}
						else {
							var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
							textObj.SetLabelFormat ("{0}%/{1}", 100, Global.MonsterHpMax.ToString ("0.#E0"));
						}
					}
					else {			//通常の表記
						var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
						textObj.SetLabelFormat ("{0}%/{1}", Mathf.Round(Global.MonsterHp / Global.MonsterHpMax * 100), Global.MonsterHpMax.ToString("0.#E0"));
					}
				}
				else {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterHp");
					textObj.SetLabelFormat ("{0}/{1}", Mathf.Round(Global.MonsterHp), Global.MonsterHpMax);
				}
				if (Global.MonsterStr >= 10000000f) {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterStr");
					textObj.SetLabelFormat ("{0}", Global.MonsterStr.ToString("0.##E+0"));
				}
				else {
					var textObj = MyCanvas.Find<TextObj> ("TextMonsterStr");
					textObj.SetLabelFormat ("{0}", Global.MonsterStr);
				}
			}
		}
	}

	//===============================================================================
	//ダメージ
	private void Damage(float val) {
		//無限HP化バグ修正
		if (float.IsPositiveInfinity(val))
		{
			// Infinite damage sets hp straight to 0, so the subtraction never runs on an infinite
			// value.
			_hp = 0;
		}
		else
		{
			_hp -= val;
		}
		
		
		//死亡
		if (_hp <= 0) {
			// hp is clamped at 0 so the HUD never receives a negative value; Vanish returns the
			// box to its pool while OnTriggerEnter2D goes on using its fields.
			_hp = 0;
			Vanish ();
		}
	}

	//===============================================================================
	//消滅
	public override void Vanish () {

		//消滅エフェクト
		var	ptc = Particle.Add (Particle.eType.Ring, 30, X, Y, 0, 0);
		// Particle.Add can return nothing, in which case the color step is skipped.
		if (ptc) {
			ptc.SetColor (0.7f, 0.7f, 0);
		}
		// Eight balls fan out from a random start angle, each 35 to 55 degrees past the last, so
		// the sweep comes to about one full turn.
		float angle = UnityEngine.Random.Range (35, 55);
		for (int i=0; i < 8; i++) {
			int ptcLife = UnityEngine.Random.Range (20, 40);
			float ptcSpd = UnityEngine.Random.Range (0.5f, 2.5f);
			// Screen-width factor 320 / (320 + (W - 320) / 2): W = 320 gives 1, W = 640 gives 320
			// / 480, about 0.67, so bursts shrink on wider screens.
			ptcSpd *= 320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f);
			var	ptc2 = Particle.Add (Particle.eType.Ball, ptcLife, X, Y, angle, ptcSpd);
			angle += UnityEngine.Random.Range (35, 55);
			if (ptc2) {
				ptc2.SetColor (0.5f, 0.5f, 0);
				ptc2.Scale = 0.8f * (320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f));
			}
		}

		//通常消滅
		base.Vanish ();
	}

	//===============================================================================
	//消滅：ボスモード
	public void VanishBoss () {

		//消滅エフェクト
		int ringLife = (int)(Global.TreasureBoxParam[_no].scale * 300);
		if (ringLife > 1800) ringLife = 1800;
		var	ptc = Particle.Add (Particle.eType.Ring, ringLife, X, Y, 0, 0);
		if (ptc) {
			ptc.SetColor (0.7f, 0.7f, 0.7f);
		}
		float angle = UnityEngine.Random.Range (35, 55);
		for (int i=0; i < 24; i++) {
			// Ball life falls between scale * 75 and scale * 150, the integer Range leaving out
			// the top value, and is capped at 1800 as well.
			int ptcLife = UnityEngine.Random.Range ((int)(Global.TreasureBoxParam[_no].scale * 75), (int)(Global.TreasureBoxParam[_no].scale * 150));
			if (ptcLife > 1800) ptcLife = 1800;
			// Ball speed falls between 3 and 15 times the scale before the screen-width factor, so
			// larger boxes burst farther.
			float ptcSpd = UnityEngine.Random.Range (Global.TreasureBoxParam[_no].scale * 3, Global.TreasureBoxParam[_no].scale * 15);
			ptcSpd *= 320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f);
			var	ptc2 = Particle.Add (Particle.eType.Ball, ptcLife, X, Y, angle, ptcSpd);
			angle += UnityEngine.Random.Range (35, 55);
			if (ptc2) {
				ptc2.SetColor (0.4f, 0.4f, 0.4f);
				ptc2.Scale = 0.8f * (320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f));
			}
		}

		//通常消滅
		base.Vanish ();
	}

	//===============================================================================
	//ダメージ：ボスモード
	public void DamageBoss () {

		//ダメージエフェクト
		float offsetX, offsetY;
		// The effect lands at a random offset of up to a third of the scale on each axis, so scale
		// 3 gives up to ±1; hp is not changed here.
		offsetX = UnityEngine.Random.Range (-1.0f * Global.TreasureBoxParam[_no].scale / 3, Global.TreasureBoxParam[_no].scale / 3);
		offsetY = UnityEngine.Random.Range (-1.0f * Global.TreasureBoxParam[_no].scale / 3, Global.TreasureBoxParam[_no].scale / 3);
		var	ptc = Particle.Add (Particle.eType.Ring, 30, X + offsetX, Y + offsetY, 0, 0);
		if (ptc) {
			ptc.SetColor (0.7f, 0.7f, 0.7f);
		}
		float angle = UnityEngine.Random.Range (35, 55);
		for (int i=0; i < 8; i++) {
			int ptcLife = UnityEngine.Random.Range (20, 40);
			float ptcSpd = UnityEngine.Random.Range (0.5f, 2.5f);
			ptcSpd *= 320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f);
			var	ptc2 = Particle.Add (Particle.eType.Ball, ptcLife, X + offsetX, Y + offsetY, angle, ptcSpd);
			angle += UnityEngine.Random.Range (35, 55);
			if (ptc2) {
				ptc2.SetColor (0.4f, 0.4f, 0.4f);
				ptc2.Scale = 0.8f * (320.0f / (320.0f + (Global.ScreenWidth - 320.0f) / 2.0f));
			}
		}
	}

	//配列
	public static TokenMgr<TreasureBox>[]	parent = new TokenMgr<TreasureBox>[3];
}
