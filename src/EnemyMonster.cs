/*
 * Spawns pooled enemy monsters and moves them each physics step, with their stats and size growing
 * with the height band the player is in. Add places an enemy in the player's band and rejects
 * spawns outside a window around the saved Distance. It then takes an instance from the per-type
 * pool in parent, calls Init to set sprite, scale and collider radius, and scales hp, str, speed,
 * coin and xp. FixedUpdate picks a movement by type number, slows the monster as player speed
 * rises against _spd2, applies a dash slowdown, and clamps it to a box around its spawn height.
 * completeMove and completeScaleShadow are called back by iTween tweens started in FixedUpdate.
 */
using UnityEngine;

public class EnemyMonster : EnemyMonsterBase
{
	/// <summary>
	/// One pool per enemy type, indexed by enemyNo, with 41 slots to match cases 0 to 40 in
	/// FixedUpdate; Add reads parent[enemyNo] without a null check, so a slot must be filled before
	/// that type is spawned.
	/// </summary>
	public static TokenMgr<EnemyMonster>[] parent = new TokenMgr<EnemyMonster>[41];

	// Use this for initialization
	void Start()
	{
	}
	
	/// <summary>
	/// Returns null when the spawn falls outside the window or the pool yields nothing, so callers
	/// must handle null.
	/// </summary>
	public static EnemyMonster Add(int enemyNo, float enemyX, float enemyY)
	{
		// The player's height is bucketed into bands of 230.4 units; level is the nearest band, so
		// y = 345.6 gives levelF 1.5 and level 2, and enemyY is shifted up by that many bands.
		float levelF = Global._playerObject.transform.position.y / 230.4f;
		int level = Mathf.RoundToInt(levelF);
		float enemyYL = enemyY + 230.4f * level;

		// Rejects enemies more than 115.2 below Distance - 0.3; with Distance 200 the reference is
		// 199.7, so enemyYL 80 (119.7 below) is dropped.
		if (Global.saveData.Distance - 0.3f - enemyYL > 1.152f * 100)
		{
			return null;
		}
		// The upper limit is 92.16 above the same reference, so the window is not symmetric.
		if (enemyYL - (Global.saveData.Distance - 0.3f) > 0.9216f * 100)
		{
			return null;
		}

		EnemyMonster mon = parent[enemyNo].Add(enemyX, enemyYL, 0, 0);
		if (mon == null)
		{
			return null;
		}
		
		mon.SortingOrder = 3000;
		// The spawn height is kept so FixedUpdate can hold Y within 2 of it and case 27 can steer
		// back toward it.
		mon._kokyouY = enemyYL;
		// Init reads only the type and level, and it must run before the stats below because it
		// sets _no and the scale.
		mon.Init(enemyNo, level);

		// Extra bonus by level: 0 gives 0, 1 gives 1, 2 gives 5, 3 gives 25.
		float extra;
		if (level == 0)
		{
			extra = 0f;
		}
		else
		{
			extra = Mathf.Pow(5, level-1);
		}
		float pow = Mathf.Pow(8, level);
		
		// At level 2, pow is 64 and extra is 5, so the multiplier is 64 * 1.25 = 80 and a base hp
		// of 10 becomes 800; the result is rounded to a whole number.
		mon._hp = Mathf.Round(Global.MonsterParam[enemyNo].hp * pow * (1f+extra/20));
		mon._hpMax = mon._hp;

		mon._str = Mathf.Round(Global.MonsterParam[enemyNo].str * pow * (1f+extra/20));
		// Speed grows by 1.728 per level; 1.728^2 is about 2.99 but 1.728^3 is about 5.16, so the
		// cap of five times base applies from level 3.
		mon._spd = Global.MonsterParam[enemyNo].spd * Mathf.Pow(1.728f, level);

		if (mon._spd > Global.MonsterParam[enemyNo].spd * 5)
		{
			mon._spd = Global.MonsterParam[enemyNo].spd * 5;
		}

		// Unlike _spd, this value is not capped and grows as 8^level; it is only a divisor in
		// FixedUpdate, and at large levels it becomes positive infinity, which FixedUpdate turns
		// into spdRate 0.
		mon._spd2 = Global.MonsterParam[enemyNo].spd * pow;

		// Coin and xp scale by pow alone and are not rounded.
		mon._coin = Global.MonsterParam[enemyNo].coin * pow;
		mon._xp = Global.MonsterParam[enemyNo].xp * pow;

		return mon;
	}

	public void Init(int enemyNo, int level)
	{
		_no = enemyNo;
		SetSprite(spr[enemyNo]);

		// Growth is 1.2 per level and stops at 5; 1.2^8 is about 4.3 and 1.2^9 about 5.16, so it
		// is capped from level 9.
		float pow = Mathf.Pow(1.2f, level);
		if (pow > 5)
		{
			pow = 5;
		}
		// 奇跡「大虐殺ダムド117」効果
		float shrink = 0.03f * Global.saveData.MiracleItemLV[2];
		if (shrink > 0.47f)
		{
			shrink = 0.47f;
		}

		// 真奇跡「大虐殺ダムド・フォーエイト」効果
		float shrinkMage = 0.03f * Global.saveData.MiracleItemLVMage32;
		if (shrinkMage > 0.47f)
		{
			shrinkMage = 0.47f;
		}

		// Example: pow 2, shrink 0.3, shrinkMage 0 gives 1 + 1 * 0.7 = 1.7; the base size is never
		// reduced.
		pow = 1f + (pow-1f) * (1f-shrink) * (1f-shrinkMage);

		_scaleX = Global.MonsterParam[enemyNo].scale * pow;
		_scaleY = Global.MonsterParam[enemyNo].scale * pow;
		this.GetComponent<Transform>().localScale = new Vector3(_scaleX, _scaleY, 1);
		// The radius grows more slowly than the sprite: pow 2 gives 2 * 0.85 = 1.7 and pow 5 gives
		// 5 * 0.4 = 2.0 times the base radius.
		_radius = Global.MonsterParam[enemyNo].radius * pow * (1f-0.15f * (pow-1));
		// Case 17 enlarges this radius for a while and completeScaleShadow sets it back to
		// _radius.
		this.GetComponent<CircleCollider2D>().radius = _radius;
	}

	private void FixedUpdate()
	{
		if (Global.PauseFlag)
		{
			return;
		}

		// A monster at exactly zero hp skips both its movement and the position clamps below.
		if (_hp == 0)
		{
			return;
		}

		_tAnim++;

		float v, vx;

		float spdRate;
		// Without this guard an infinite _spd2 would give spdRate 0 anyway, but the branch sets it
		// explicitly.
		if (float.IsPositiveInfinity(_spd2) == true)
		{
			spdRate = 0;
		}
		else
		{
			if (Global.saveData.PlayerSelect == 0)
			{
				// Player speed / 100 over _spd2; the speed getter depends on which character is
				// selected.
				spdRate = Global.GetPlayerSpd() / 100 / _spd2;
			}
			else
			{
				spdRate = Global.GetPlayerMageSpd() / 100 / _spd2;
			}
		}
		// The cap keeps vx between half and all of _spd; for example spdRate 2.5 gives vx = 0.75 *
		// _spd.
		if (spdRate > 5)
		{
			spdRate = 5;
		}
		vx = _spd * (1f - 0.5f*spdRate/5f);

		// Cases 0 and 1 pick a new random heading every step; most others do so only when the
		// integer roll of 0 to 39 is 0, a 1 in 40 chance per step.
		switch (_no)
		{
		case 0:	// ベビサじゃん
			v = Random.Range(-180f, 180f);
			SetVelocity(v, vx);
			break;
		case 1:	// リスアント
			v = Random.Range(-180f, 180f);
			SetVelocity(v, vx);
			break;
		case 2:	// ハイグリフ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 3:	// ライノジャガー
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 4:	// フォレストオウル
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 5:	// ヘルベア
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 6:	// 廃村シーフ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 7:	// ハンマーナイト
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 8:	// ナイトメアバーバリアン
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 9:	// ボムガール
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				// Type 9 moves by a tween instead of velocity, shifting vx/4 in a random direction
				// over 1.5 s; the running move tween is stopped first so two tweens do not fight
				// over the position.
				float x0 = Util.CosEx(v) * vx/4;
				float y0 = Util.SinEx(v) * vx/4;
				
				iTween.Stop(gameObject, "move");
				iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + x0, gameObject.transform.position.y + y0, gameObject.transform.position.z), 
				                                      "time", 1.5f,
				                                      "oncomplete", "completeMove", "oncompletetarget", gameObject,
				                                      "easeType", "easeOutElastic"));
			}
			break;
		case 10:	// 断空の罰
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				Vector2 vec;
				vec.x = Util.CosEx(v) * vx;
				vec.y = Util.SinEx(v) * vx;
				
				// Each axis that points away from the player is reversed, so type 10 always heads
				// toward the player on both axes unless it is level with the player on that axis.
				if (((X < Global._playerObject.transform.localPosition.x) && (vec.x < 0)) ||
				    ((X > Global._playerObject.transform.localPosition.x) && (vec.x > 0)))
				{
					vec.x = -vec.x;
				}
				if (((Y < Global._playerObject.transform.localPosition.y) && (vec.y < 0)) ||
				    ((Y > Global._playerObject.transform.localPosition.y) && (vec.y > 0)))
				{
					vec.y = -vec.y;
				}
				
				SetVelocityXY(vec.x, vec.y);
			}
			break;
		case 11:	// ダークロリィ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 12:	// 赤いブラ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);

				// Type 12 also starts spinning each time it turns.
				RigidBody.angularVelocity = 200f;
			}
			break;
		case 13:	// 赤いパンツ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 14:	// ライトニングロッド
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 15:	// ドラム
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 16:	// チャイナドレス
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 17:	// ひらひら
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
				
				// The collider is widened by 1.3 while the sprite stretches to twice its height
				// and back over 0.6 s in total; the second tween's completeScaleShadow callback
				// restores the radius.
				GetComponent<CircleCollider2D>().radius = _radius * 1.3f;
				iTween.Stop(gameObject, "scale");
				iTweenExtention.SerialPlay(gameObject, 
				                           new iTweenAction(iTween.ScaleTo),
				                           iTween.Hash("scale", new Vector3(_scaleX * 1f, _scaleY * 2, 1), 
				                                       "time", 0.3f,
				                                       "easeType", "easeOutQuad"),
				                           new iTweenAction(iTween.ScaleTo),
				                           iTween.Hash("scale", new Vector3(_scaleX, _scaleY, 1), 
				                                       "time", 0.3f,
				                                       "oncomplete", "completeScaleShadow", "oncompletetarget", gameObject,
				                                       "easeType", "easeInQuad")
				                           );
			}
			break;
		case 18:	// おばけ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				Vector2 vec;
				vec.x = Util.CosEx(v) * vx * 2;
				vec.y = Util.SinEx(v) * vx * 2;
				
				iTween.Stop(gameObject, "move");
				// Type 18 tweens twice vx in a random direction, starting slowly and speeding up
				// because of easeInQuart.
				iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + vec.x, gameObject.transform.position.y + vec.y, gameObject.transform.position.z), 
				                                      "time", 1.5f,
				                                      "oncomplete", "completeMove", "oncompletetarget", gameObject,
				                                      "easeType", "easeInQuart"));
			}
			break;
		case 19:	// ハイグリフ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 20:	// ライトニングロッド
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 21:	// ドラム
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 22:	// チャイナドレス
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 23:	// ハンマーナイト
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 24:	// ダークロリィ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 25:	// ひらひら
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 26:	// おばけ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 27:	// 密林斥候
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				Vector2 vec;
				vec.x = Util.CosEx(v) * vx/2;
				vec.y = Util.SinEx(v) * vx/2;
				
				// At half speed, type 27 is turned toward a fixed x and toward its own spawn
				// height on each axis, which keeps it near where it spawned.
				if (((X < -0.1022945f) && (vec.x < 0)) ||
				    ((X > -0.1022945f) && (vec.x > 0)))
				{
					vec.x = -vec.x;
				}
				if (((Y < _kokyouY) && (vec.y < 0)) ||
				    ((Y > _kokyouY) && (vec.y > 0)))
				{
					vec.y = -vec.y;
				}
				
				SetVelocityXY(vec.x, vec.y);
			}
			break;
		case 28:	// 賊ゴブリン
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 29:	// 殺人お遍路
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 30:	// 呪われた石像
			if (Random.Range(0, 40) == 0)
			{
				// Half of the turns stop the statue and shake it for 0.5 s with amplitude vx/10;
				// the other half give it a random velocity.
				if (Random.Range(0, 2) == 0)
				{
					SetVelocity(0, 0);
					iTween.Stop(gameObject, "shake");
					iTween.ShakePosition(gameObject, iTween.Hash("x", vx/10, "y", vx/10, "time", 0.5f));
				}
				else
				{
					v = Random.Range(-180f, 180f);
					SetVelocity(v, vx);
				}
			}
			break;
		case 31:	// 闇夜の運び屋
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 32:	// スノームーン
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 33:	// 涙のデビィ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				Vector2 vec;
				vec.x = Util.CosEx(v) * vx;
				// Type 33 moves only horizontally, with its speed scaled by the cosine of the
				// random angle.
				vec.y=0;
				
				SetVelocityXY(vec.x, vec.y);
			}
			break;
		case 34:	// 暗黒騎士
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 35:	// ドグラ・ギルメザル
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				Vector2 vec;
				vec.x = Util.CosEx(v) * vx;
				vec.y = Util.SinEx(v) * vx;
				
				// An axis pointing toward the player is reversed on a coin flip, so with a uniform
				// heading each axis ends up pointing away from the player three times in four.
				if (((X < Global._playerObject.transform.localPosition.x) && (vec.x > 0)) ||
				    ((X > Global._playerObject.transform.localPosition.x) && (vec.x < 0)))
				{
					if (Random.Range(0, 2) == 0)
					{
						vec.x = -vec.x;
					}
				}
				if (((Y < Global._playerObject.transform.localPosition.y) && (vec.y > 0)) ||
				    ((Y > Global._playerObject.transform.localPosition.y) && (vec.y < 0)))
				{
					if (Random.Range(0, 2) == 0)
					{
						vec.y = -vec.y;
					}
				}
				
				SetVelocityXY(vec.x, vec.y);
			}
			break;
		case 36:	// ドグラ・ギルメザル
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 37:	// 牙狩りの傀儡
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
				
				float r0;
				// Type 37 tilts by +30 or -30 degrees and back over 0.6 s in total; a rotate tween
				// still running is stopped first.
				if (Random.Range(0, 2) == 0)
				{
					r0 = 30f;
				}
				else
				{
					r0 = -30f;
				}
				
				iTween.Stop(gameObject, "rotate");
				iTweenExtention.SerialPlay(gameObject, 
				                           new iTweenAction(iTween.RotateTo),
				                           iTween.Hash("rotation", new Vector3(0f, 0f, r0), 
				                                       "time", 0.3f,
				                                       "easeType", "easeOutQuad"),
				                           new iTweenAction(iTween.RotateTo),
				                           iTween.Hash("rotation", new Vector3(0f, 0f, 0f), 
				                                       "time", 0.3f,
				                                       "easeType", "easeInQuad")
				                           );
			}
			break;
		case 38:	// 魔剣使い
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 39:	// ダーク・デュラハン
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		case 40:	// ライム・ゲバルゲ
			if (Random.Range(0, 40) == 0)
			{
				v = Random.Range(-180f, 180f);
				SetVelocity(v, vx);
			}
			break;
		}

		// The dash slowdown applies only to character 0: rate = 1 - 0.7 * DashLV / 1e8, with
		// DashLV capped at 1e8, so the rate runs from 1 down to 0.3, and DashLV 5e7 gives 0.65.
		if (Global.saveData.DashStatus == 1 && Global.saveData.PlayerSelect == 0)
		{
			float dlv = Global.saveData.DashLV;
			if (dlv > 1e8f)
			{
				dlv = 1e8f;
			}
			SetVelocityRate(1f - 0.7f * dlv/1e8f);
		}
		else
		{
			// The rate is reset to 1 on every other step, so the slowdown ends as soon as the dash
			// condition stops holding.
			SetVelocityRate(1f);
		}

		// X is held within ±1.6 and Y within 2 of the spawn height; any move tween is stopped at
		// the bound because it would otherwise keep setting the position past it.
		if (X > 1.6f)
		{
			iTween.Stop(gameObject, "move");
			X = 1.6f;
		}
		else if (X < -1.6f)
		{
			iTween.Stop(gameObject, "move");
			X = -1.6f;
		}
		if (Y > _kokyouY+2f)
		{
			iTween.Stop(gameObject, "move");
			Y = _kokyouY+2f;
		}
		else if (Y < _kokyouY-2f)
		{
			iTween.Stop(gameObject, "move");
			Y = _kokyouY-2f;
		}
	}

	public void completeScaleShadow()
	{
		// Undoes the 1.3 collider enlargement from case 17 once its scale sequence ends.
		GetComponent<CircleCollider2D>().radius = _radius;
	}

	public void completeMove()
	{
		// Called when the move tweens of types 9 and 18 finish, and clears any move tween still on
		// the object.
		iTween.Stop(gameObject, "move");
	}
}
