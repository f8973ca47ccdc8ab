/*
 * Spawns and moves a family of wandering enemies whose stats and size grow with a band index
 * ("epoch") taken from the player's y position. Add finds the band, shifts the spawn y into it,
 * drops spawns too far from the saved distance, takes an instance from the per-type pool in
 * parent, and calls Init for sprite and size before scaling hp, str, spd, coin and xp. Each
 * physics step, FixedUpdate picks a movement by type number _no, applies a dash slowdown, and
 * clamps position to a strip of x in ±1.6 and y within 2 of _kokyouY. completeScaleShadow and
 * completeMove are iTween oncomplete callbacks.
 */
using UnityEngine;

public class EnemyMonsterB : EnemyMonsterBase {
	/// <summary>
	/// One pool per enemy type; Add indexes it by enemyNo, and FixedUpdate's switch handles types 0
	/// to 40.
	/// </summary>
	public static TokenMgr<EnemyMonsterB>[] parent = new TokenMgr<EnemyMonsterB>[41];
	// Use this for initialization
	void Start () {
	}
	
	public static EnemyMonsterB Add(int enemyNo, float enemyX, float enemyY) {
		// Bands are 153.6 * 1.5 = 230.4 tall and start at y 153.6. A player at y 614.4 gives
		// epochY 2, so epoch 2; a player below y 38.4 gives epochY under -0.5, which rounds
		// negative, so nothing spawns.
		float epochY = (Global._playerObject.transform.position.y - 153.6f) / (153.6f * 1.5f);
		int epoch = Mathf.RoundToInt(epochY);
		if(epoch < 0) {
			return null;
		}
		// enemyY is a spot in the first band, moved up by whole bands: enemyY 10 at epoch 2
		// becomes 470.8.
		float calibYY = enemyY + 153.6f * 1.5f * epoch;
		// Keeps only spawns no more than 115.2 below, and no more than 92.16 above, the saved
		// Distance minus 0.3.
		if(Global.saveData.Distance - 0.3f - calibYY > 153.6f * 0.75f || calibYY - (Global.saveData.Distance - 0.3f) > 153.6f * 0.6f){
			return null;
		}
		// A null from the pool also ends the spawn.
		EnemyMonsterB t = parent[enemyNo].Add (enemyX, calibYY);
		if(t == null) {
			return null;
		}
		t.SortingOrder = 3020;
		// Home y for this enemy: FixedUpdate keeps Y within 2 of it and type 27 steers back toward
		// it.
		t._kokyouY = calibYY;

		// Init receives the epoch as its level, so sprite and collider size grow with the band.
		t.Init (enemyNo, epoch);

		// levelPow is 0, 1, 5, 25 for epochs 0 to 3 and gaugePow is 8^epoch. At epoch 2 a base hp
		// of 10 becomes round(10 * 64 * (1 + 5 / 20)) = 800.
		float levelPow;
		if(epoch == 0) {
			levelPow = 0;
		} else {
			levelPow = Mathf.Pow(5, epoch - 1);
		}
		float gaugePow = Mathf.Pow(8, epoch);


		t._hp = Mathf.Round(Global.MonsterParamB[enemyNo].hp * gaugePow * (1 + levelPow / 20));
		t._hpMax = t._hp;
		t._str = Mathf.Round(Global.MonsterParamB[enemyNo].str * gaugePow * (1 + levelPow / 20));
		// Speed grows by 1.728 per epoch but is capped at 5 times base: epoch 2 gives about 2.99x,
		// epoch 3 would give 5.16x and is cut to 5x.
		t._spd = Global.MonsterParamB[enemyNo].spd * Mathf.Pow(1.2f * 1.44f, epoch);
		if(t._spd > Global.MonsterParamB[enemyNo].spd * 5.0f) {
			t._spd = Global.MonsterParamB[enemyNo].spd * 5.0f;
		}
		// _spd2 grows like hp with no cap; FixedUpdate compares the player's speed against it to
		// slow this enemy.
		t._spd2 = Global.MonsterParamB[enemyNo].spd * gaugePow;
		t._coin = Global.MonsterParamB[enemyNo].coin * gaugePow;
		t._xp = Global.MonsterParamB[enemyNo].xp * gaugePow;
		return t;
	}
	public void Init(int enemyNo, int level) {
		_no = enemyNo;
		SetSprite(spr[enemyNo]);


		// Grows 1.2 per level and reaches the cap of 5 from level 9 (1.2^9 is about 5.16).
		float scaleLevel = Mathf.Pow(1.2f, level);
		if(scaleLevel > 5.0f) {
			scaleLevel = 5.0f;
		}
		//ミラクルアイテムスケール減少
		float miracleEffect2 = 0.03f * Global.saveData.MiracleItemLV[2];
		if(miracleEffect2 > 0.47f) miracleEffect2 = 0.47f;
		//魔法少女アンスケール減少
		float miracleEffectMage32 = 0.03f * Global.saveData.MiracleItemLVMage32;
		if(miracleEffectMage32 > 0.47f) miracleEffectMage32 = 0.47f;
		// Both reductions shrink only the growth above 1: scaleLevel 2 with both at 0.47 gives 1 +
		// 1 * 0.53 * 0.53, about 1.28.
		scaleLevel = 1.0f + (scaleLevel - 1.0f) * (1 - miracleEffect2) * (1 - miracleEffectMage32);

		//半径とスケールをかける
		_scaleX = Global.MonsterParamB[enemyNo].scale * scaleLevel;
		_scaleY = Global.MonsterParamB[enemyNo].scale * scaleLevel;
		GetComponent<Transform>().localScale = new Vector3(_scaleX, _scaleY,1.0f);
		// The collider grows slower than the sprite: scaleLevel 2 gives 2 * 0.85 = 1.7 times the
		// base radius, and scaleLevel 5 gives 5 * 0.4 = 2 times.
		_radius = Global.MonsterParamB[enemyNo].radius * scaleLevel * (1.0f - (0.15f) * (scaleLevel - 1.0f));
		GetComponent<CircleCollider2D>().radius = _radius;

	}
	void FixedUpdate () {
		if(Global.PauseFlag) {
			return;
		}
		// An enemy with hp 0 stops picking movements here.
		if(_hp == 0) {
			return;
		}
		_tAnim++;


		float dir;
		float speed;
		float vRate;
		// _spd2 becomes infinite when 8^epoch overflows float (from epoch 43); vRate 0 then leaves
		// full speed.
		if(float.IsPositiveInfinity(_spd2)) {
			vRate = 0.0f;
		} else {
			if(Global.saveData.PlayerSelect == 0) {
				// Player speed over 100, divided by _spd2, so a player fast relative to this enemy
				// slows it.
				vRate = (Global.GetPlayerSpd() / 100.0f) / _spd2;
			} else {
				vRate = (Global.GetPlayerMageSpd() / 100.0f) / _spd2;
			}
		}
		//5倍まで遅くなる
		if(vRate > 5.0f) {
			vRate = 5.0f;
		}
		// speed falls linearly from _spd at vRate 0 to half of _spd at vRate 5; vRate 2 gives 0.8
		// * _spd.
		speed = _spd * (1.0f - 0.5f * vRate / 5.0f);
		Vector2 agl;
		
		
		// Types 0 and 1 take a new random heading every step; the others mostly change heading
		// with a 1 in 40 chance per step.
		switch(_no) {
		case 0: {
				dir = Random.Range (-180f, 180f);
				SetVelocity(dir,speed);
			}
			break;
		case 1: {
				dir = Random.Range (-180f, 180f);
				SetVelocity(dir,speed);
			}
			break;
		case 2: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 3: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 4: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 5: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 6: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 7: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 8: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 9: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					// Moves a quarter of speed over 1.5 s by iTween with elastic easing instead of
					// by velocity; completeMove ends the tween.
					agl = (new Vector2(Util.CosEx(dir) * speed / 4.0f, Util.SinEx(dir) * speed / 4.0f));
					iTween.Stop(gameObject, "move");
					iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + agl.x, gameObject.transform.position.y + agl.y, gameObject.transform.position.z), "time", 1.5f, "oncomplete", "completeMove", "oncompletetarget", gameObject,"easeType", "easeOutElastic"));
				}
				break;
			}
		case 10: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					agl = (new Vector2(Util.CosEx(dir) * speed, Util.SinEx(dir) * speed));
					// Each axis is flipped when it points away from the player, so type 10 always
					// heads toward the player on axes where positions differ.
					if((X < Global._playerObject.transform.localPosition.x && agl.x < 0) ||
					   (X > Global._playerObject.transform.localPosition.x && agl.x > 0)) {
						agl.x = -agl.x;
					}
					if((Y < Global._playerObject.transform.localPosition.y && agl.y < 0) ||
					   (Y > Global._playerObject.transform.localPosition.y && agl.y > 0)) {
						agl.y = -agl.y;
					}
					SetVelocityXY(agl.x,agl.y);
				}
				break;
			}
		case 11: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 12: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
					RigidBody.angularVelocity = 200.0f;
				}
			}
			break;
		case 13: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 14: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 15: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 16: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 17: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
					// Collider grows 1.3x while the sprite stretches to double height and back
					// over 0.6 s; completeScaleShadow restores the radius at the end.
					GetComponent<CircleCollider2D>().radius = _radius * 1.3f;
					iTween.Stop(gameObject, "scale");
					gameObject.SerialPlay(
						new iTweenAction(iTween.ScaleTo),
						                 iTween.Hash("scale", new Vector3(_scaleX * 1.0f,_scaleY * 2.0f,1.0f), "time", 0.3f, "easeType", "easeOutQuad"),
						new iTweenAction(iTween.ScaleTo),
						                 iTween.Hash("scale", new Vector3(_scaleX,_scaleY,1.0f), "time", 0.3f, "oncomplete", "completeScaleShadow", "oncompletetarget", gameObject, "easeType", "easeInQuad"));
				}
				break;
			}
		case 18: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					// Jumps twice the speed value over 1.5 s with an accelerating ease.
					agl = (new Vector2(Util.CosEx(dir) * speed * 2.0f, Util.SinEx(dir) * speed * 2.0f));
					iTween.Stop(gameObject, "move");
					iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + agl.x, gameObject.transform.position.y + agl.y, gameObject.transform.position.z), "time", 1.5f, "oncomplete", "completeMove", "oncompletetarget", gameObject,"easeType", "easeInQuart"));
				}
				break;
			}
		case 19: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 20: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 21: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 22: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 23: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 24: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 25: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 26: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 27: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					agl = (new Vector2(Util.CosEx(dir) * speed / 2.0f, Util.SinEx(dir) * speed / 2.0f));
					// Half speed, and each axis is turned toward x -0.1022945 and toward _kokyouY,
					// so type 27 drifts around a fixed home point.
					if((X < -0.1022945f && agl.x < 0) ||
					   (X > -0.1022945f && agl.x > 0)) {
						agl.x = -agl.x;
					}
					if((Y < _kokyouY && agl.y < 0) ||
					   (Y > _kokyouY && agl.y > 0)) {
						agl.y = -agl.y;
					}
					SetVelocityXY(agl.x,agl.y);
				}
				break;
			}
		case 28: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 29: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 30: {
				if(Random.Range(0,40) == 0) {
					// Half the time it stops and shakes by speed / 10 for 0.5 s; otherwise it
					// takes a random heading.
					if(Random.Range(0,2) == 0) {
						SetVelocity(0,0);
						iTween.Stop(gameObject, "shake");
						iTween.ShakePosition(gameObject,iTween.Hash("x",speed / 10.0f, "y",speed / 10.0f,
						                                            "time", 0.5f));
					} else {
						dir = Random.Range (-180f, 180f);
						SetVelocity(dir,speed);
					}
				}
			}
			break;
		case 31: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 32: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 33: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					// Only the horizontal part of the heading is used, so type 33 moves side to
					// side.
					agl = (new Vector2(Util.CosEx(dir) * speed, 0));
					SetVelocityXY(agl.x,0);
				}
			}
			break;
		case 34: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 35: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					Vector2 agl35 = (new Vector2(Util.CosEx(dir) * speed, Util.SinEx(dir) * speed));
					// A component that points toward the player is flipped with a 1 in 2 chance,
					// so type 35 tends to move away.
					if((X < Global._playerObject.transform.localPosition.x && agl35.x > 0) ||
					   (X > Global._playerObject.transform.localPosition.x && agl35.x < 0)) {
						if(Random.Range(0,2) == 0) {
							agl35.x = -agl35.x;
						}
					}
					if((Y < Global._playerObject.transform.localPosition.y && agl35.y > 0) ||
					   (Y > Global._playerObject.transform.localPosition.y && agl35.y < 0)) {
						if(Random.Range(0,2) == 0) {
							agl35.y = -agl35.y;
						}
					}
					SetVelocityXY(agl35.x,agl35.y);
				}
			}
			break;
		case 36: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 37: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
					float r37 = 0;
					// Tilts 30 degrees one way or the other, then back to 0, over 0.6 s.
					if(Random.Range (0,2) == 0) {
						r37 = 30;
					} else {
						r37 = -30;
					}
					iTween.Stop(gameObject, "rotate");
					gameObject.SerialPlay(
						new iTweenAction(iTween.RotateTo),
						                 iTween.Hash("rotation", new Vector3(0,0,r37), "time", 0.3f, "easeType", "easeOutQuad"),
						new iTweenAction(iTween.RotateTo),
						                 iTween.Hash("rotation", new Vector3(0,0,0), "time", 0.3f, "easeType", "easeInQuad"));
				}
				break;
			}
		case 38: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 39: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		case 40: {
				if(Random.Range(0,40) == 0) {
					dir = Random.Range (-180f, 180f);
					SetVelocity(dir,speed);
				}
			}
			break;
		}
		//ダッシュ
		if(Global.saveData.DashStatus == 1 && Global.saveData.PlayerSelect == 0) {
			float dLV = Global.saveData.DashLV;
			if(dLV > 100000000) dLV = 100000000;
			SetVelocityRate(1.0f - 0.7f * dLV / 100000000.0f);
		} else {
			SetVelocityRate(1.0f);
		}
		//X좌표 설정
		if(X > 1.6f ) {
			iTween.Stop(gameObject, "move");
			X = 1.6f;
		} else if(X < -1.6f ) {
			iTween.Stop(gameObject, "move");
			X = -1.6f;
		}
		//Y좌표 설정
		if(Y > _kokyouY + 2.0f) {
			iTween.Stop(gameObject, "move");
			Y = _kokyouY + 2.0f;
		} else if(Y < _kokyouY - 2.0f) {
			iTween.Stop(gameObject, "move");
			Y = _kokyouY - 2.0f;
		}
	}
	/// <summary>
	/// Callback for the type 17 stretch; puts the collider back to the radius from Init.
	/// </summary>
	public void completeScaleShadow() {
		GetComponent<CircleCollider2D>().radius = _radius;
	}
	/// <summary>
	/// Callback for the type 9 and 18 move tweens.
	/// </summary>
	public void completeMove() {
		iTween.Stop(gameObject, "move");
	}
}
