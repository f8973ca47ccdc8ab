/*
 * Runs one boss enemy. The static Add picks a pool by boss index, places the boss in the player's
 * current floor band and scales its hit points, strength, speed and rewards by that floor.
 * FixedUpdate moves it each physics step with a pattern chosen by index and keeps it near its
 * spawn point. Update removes or hides it as the shared Distance value moves away from it.
 * OnTriggerEnter2DMine sends every contact through Damage, which on death starts VanishBoss and
 * can spawn the next boss, and each contact copies hp, max hp and strength into Global for the
 * HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Boss indices act in groups of four. An index with remainder 3 spawns index+1 when it dies, and
/// an index with remainder 0 calls Congratulations when it dies. Remainder-0 indices also get a
/// tighter vertical clamp and, when they leave the distance window, reset the music and hide the
/// helper characters.
/// </summary>
public class BossMonster : Token {
	/// <summary>
	/// Holds one pool per boss index, 0 to 40, matching the cases in FixedUpdate. Add indexes this
	/// array directly with enemyNo, so any index of 41 or more throws.
	/// </summary>
	public static TokenMgr<BossMonster>[] parent = new TokenMgr<BossMonster>[41];

	/// <summary>
	/// Sprites indexed by boss number. Init reads spr[enemyNo] for the sprite, scale and collider
	/// shape, and every contact copies spr[_no] into the HUD image, so the array needs an entry for
	/// every index that gets spawned.
	/// </summary>
	public Sprite[] spr;
	/// <summary>
	/// Set by Add from the floor formula. Zero marks a dead boss: Damage clamps to exactly 0, so
	/// the `_hp == 0` tests in FixedUpdate and OnTriggerEnter2DMine stop movement and any further
	/// contact handling.
	/// </summary>
	protected float _hp = 200.0f;
	/// <summary>
	/// Full hit points, kept for the one-third threshold in Damage, the coin bonus in Add, the
	/// diamond cap in StealDia and the HUD.
	/// </summary>
	protected float _hpMax = 200.0f;
	/// <summary>
	/// Boss index. It selects the movement case, the sprite, the parameter row and the
	/// group-of-four behaviour.
	/// </summary>
	protected int _no;
	protected float _str;
	protected float _def;
	protected float _int;
	protected float _men;
	protected float _spd;
	/// <summary>
	/// Speed scaled by the uncapped 8^floor factor. It is used only as the divisor when comparing
	/// the player's speed with the boss, while _spd gives the actual move speed.
	/// </summary>
	protected float _spd2;
	protected float _luc;
	protected float _cha;
	/// <summary>
	/// World y where Add spawned the boss. FixedUpdate and completeFadeOutSinobi keep the boss
	/// within a band around this value.
	/// </summary>
	protected float _kokyouY;
	/// <summary>
	/// Resting scale from Init. Every squash, pulse and hide/show step scales back to these values,
	/// and Update compares the live x scale against _scaleX to tell a hidden boss from a shown one.
	/// </summary>
	protected float _scaleX;
	protected float _scaleY;
	/// <summary>
	/// Resting collider radius from Init. The pulse in case 2 and the hiding in Update change the
	/// collider, and completeScaleBlackHole and Update restore this value.
	/// </summary>
	protected float _radius;
	/// <summary>
	/// Coin reward paid on death. It is also copied into _xp, so both rewards grow by the same
	/// floor factor.
	/// </summary>
	protected float _coin;
	protected float _xp;
	protected int _tAnim;
	
	private WaveStart _waveStart;

	void Start() {
	}

	/// <summary>
	/// Spawns boss enemyNo at (enemyX, enemyY + floor offset) and returns it, or returns null when
	/// the spawn is skipped or the pool yields nothing. enemyY is relative to the player's current
	/// floor, so callers pass the same local y for every floor.
	/// </summary>
	public static BossMonster Add(int enemyNo, float enemyX, float enemyY) {
		// The floor is the player's y divided by 230.40001, truncated. For example, y 500 gives
		// 2.17, which becomes floor 2, and the spawn y is shifted up by 2 × 230.40001 = 460.8.
		float floorF = Global._playerObject.transform.position.y / 230.40001f;
		int floor = (int)floorF;
		// Bosses whose index is not a multiple of 4 are not spawned when the player already stands
		// within 6 units vertically of the spawn point. Remainder-0 indices skip this check, so a
		// boss chained from a remainder-3 death always passes it.
		if (enemyNo % 4 != 0) {
			if (Mathf.Abs(Global._playerObject.transform.position.y - (enemyY + 230.40001f * floor)) < 6.0f) return null;
		}
		float _enemyY = enemyY + 230.40001f * floor;
		// Uses the same window as Update, measured from Distance - 0.3. With Distance 300 the
		// spawn y must lie between 184.5 and 391.86, otherwise the boss would be removed by Update
		// straight away.
		if (Global.saveData.Distance - 0.3f - _enemyY > 115.200005f || (_enemyY) - (Global.saveData.Distance - 0.3f) > 92.16f) return null;
		// A null from the pool aborts before any field is written.
		BossMonster tkn = parent[enemyNo].Add(enemyX, _enemyY, 0, 0);
		if (tkn == null) return null;
		
		tkn.SortingOrder = 2500;

		tkn._kokyouY = _enemyY;
		// The floor is passed as Init's level, so the visual size grows with floor in the same
		// call that sets the sprite and collider.
		tkn.Init(enemyNo, floor);
		
		// Floor 0 gets no extra bonus, and floor n gets 5^(n-1). Floors 1, 2 and 3 give 1, 5 and
		// 25, which become factors of 1.05, 1.25 and 2.25 through the /20 below.
		float powFloor;
		if (floor == 0) {
			powFloor = 0.0f;
		}
		else {
			powFloor = Mathf.Pow(5.0f, floor - 1);
		}
		
		// The main growth factor, 8^floor. For large floors this float overflows to infinity, and
		// FixedUpdate and the contact handler test for that infinity.
		float powStage = Mathf.Pow(8.0f, floor);
		
		float stageBairitsu = 1;
		
		// For example, base hp 100 on floor 2 gives 100 × 64 × 1.25 = 8000 after rounding, and
		// 16000 after the doubling below.
		tkn._hp = Mathf.Round(Global.BossMonsterParam[enemyNo].hp * powStage * (1.0f + powFloor / 20.0f) * stageBairitsu);
		tkn._hp *= 2.0f;
		
		// Hit points are kept at 1 or more so that a tiny base value cannot spawn a boss that
		// already counts as dead.
		if (tkn._hp < 1.0f) tkn._hp = 1.0f;
		tkn._hpMax = tkn._hp;
		
		// Strength uses the same formula as hp but has no minimum. It sets the damage the boss
		// deals back on contact, as str/100.
		tkn._str = Mathf.Round(Global.BossMonsterParam[enemyNo].str * powStage * (1.0f + powFloor / 20.0f));
		tkn._str *= 2.0f;
		// Move speed grows by 1.728 per floor and is capped at 5 × base. Floor 3 reaches about
		// 5.16 × base, so the cap applies from floor 3 on.
		tkn._spd = Global.BossMonsterParam[enemyNo].spd * Mathf.Pow(1.7280002f, floor);
		if (tkn._spd > Global.BossMonsterParam[enemyNo].spd * 5) tkn._spd = Global.BossMonsterParam[enemyNo].spd * 5;
		tkn._spd2 = Global.BossMonsterParam[enemyNo].spd * powStage;
		tkn._coin = Global.BossMonsterParam[enemyNo].coin * powStage;
		
		// Adds a tenth of max hp to the coins. With base coin 10 and hpMax 16000 on floor 2, the
		// reward is 640 + 1600 = 2240.
		tkn._coin = tkn._coin + (tkn._hpMax / 5) / 2;

		tkn._xp = tkn._coin;
		
		return tkn;
	}
	
	
	/// <summary>
	/// Sets the sprite, the transform scale and the circle collider for boss enemyNo. level only
	/// affects size, and Add passes the floor as level.
	/// </summary>
	public void Init(int enemyNo, int level) {
		_no = enemyNo;
		SetSprite(spr[enemyNo]);
		
		// The size multiplier grows by 1.2 per level up to 5. Level 3 gives 1.728.
		float multi = Mathf.Pow(1.2f, level);
		if (multi > 5.0f) multi = 5.0f;
		
		// Each item level takes 3% off the growth above 1, capped at 47%. Two separate item levels
		// are applied one after the other.
		float miracleParam = 0.03f * Global.saveData.MiracleItemLV[2];
		if (miracleParam > 0.47f) miracleParam = 0.47f;
		
		float miracleParamMage = 0.03f * Global.saveData.MiracleItemLVMage32;
		if (miracleParamMage > 0.47f) miracleParamMage = 0.47f;
		
		// Only the part above 1 is reduced. With multi 1.728, item level 5 (0.15) and mage item 0,
		// the result is 1 + 0.728 × 0.85 = 1.619.
		multi = 1 + (multi - 1) * (1.0f - miracleParam) * (1.0f - miracleParamMage);
		
		float scale = Global.BossMonsterParam[enemyNo].scale;
		// Dividing by the sprite's pixel height makes the parameter scale independent of texture
		// size. A 600-pixel-tall sprite gets half the scale of a 300-pixel one.
		scale *= 300.0f/spr[_no].rect.height;
		_scaleX = scale * multi;
		_scaleY = scale * multi;
		
		transform.localScale = new Vector3(_scaleX, _scaleY, 1);
		// For sprites narrower than they are tall, the collider multiplier is scaled down by
		// width/height, so the circle follows the narrower side.
		if (spr[_no].rect.width < spr[_no].rect.height) {
			multi *= spr[_no].rect.width / spr[_no].rect.height;
		}
		// The radius grows more slowly than the sprite. With multi 2 it is radius × 2 × (1 - 0.15)
		// = 1.7 × radius.
		_radius = Global.BossMonsterParam[enemyNo].radius * multi * (1 - 0.15f * (multi - 1));
		GetComponent<CircleCollider2D>().radius = _radius;
	}
	
	
	/// <summary>
	/// Runs the movement pattern each physics step while the game is not paused. Speed is reduced
	/// when the player is fast compared with the boss, and the position is then clamped to a box
	/// around the spawn point.
	/// </summary>
	void FixedUpdate() {
		if (Global.PauseFlag == false) {
			// A dead boss stops moving while VanishBossWait finishes.
			if (_hp == 0) {
				return;
			}
			_tAnim++;
			
			float spdRad;
			float vx;
			
			float speedRatio;
			// An infinite _spd2 would make the ratio 0 anyway. Testing for it first keeps the
			// result explicit when the floor formula has overflowed.
			if (float.IsPositiveInfinity(_spd2)) speedRatio = 0.0f;
			else if (Global.saveData.PlayerSelect == 0) {
				speedRatio = Global.GetPlayerSpd() / 100 / _spd2;
			}
			else {
				speedRatio = Global.GetPlayerMageSpd() / 100 / _spd2;
			}
			// The ratio is capped at 5, so vx ranges from _spd down to 0.5 × _spd. For example,
			// player speed 200 gives 2, which divided by _spd2 16 is 0.125, so vx = _spd × 0.9875.
			if (speedRatio > 5.0f) speedRatio = 5.0f;
			vx = _spd * (1 - (0.5f * speedRatio / 5.0f));
			
			
			// Most cases pick a new random direction with a 1-in-40 chance per step, using
			// Random.Range's exclusive integer upper bound. The cases below differ by how often
			// they turn or by an extra move.
			switch(_no) {
				// Indices 0 and 1 have no 1-in-40 check, so they get a new random direction on
				// every physics step.
				case 0:
					spdRad = Random.Range(-180.0f, 180.0f);
					SetVelocity(spdRad, vx);
					break;
				case 1:
					spdRad = Random.Range(-180.0f, 180.0f);
					SetVelocity(spdRad, vx);
					break;
				// Besides turning, this case pulses to 1.3× scale and back over 0.6 s. The
				// collider is enlarged right away and restored only by the completeScaleBlackHole
				// callback, which is why Update leaves index 2's scale alone.
				case 2:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
						// The radius is raised before the scale tween starts, so contacts use the
						// larger circle for the whole pulse.
						GetComponent<CircleCollider2D>().radius = _radius * 1.3f;
						iTweenExtention.SerialPlay(gameObject,
							new iTweenAction(iTween.ScaleTo), iTween.Hash(
								"scale", new Vector3(_scaleX * 1.3f, _scaleY * 1.3f, 1),
								"time", 0.3f,
								"easeType", "easeOutQuad"),
							new iTweenAction(iTween.ScaleTo), iTween.Hash(
								"scale", new Vector3(_scaleX, _scaleY, 1),
								"time", 0.3f,
								"oncomplete", "completeScaleBlackHole",
								"oncompletetarget", gameObject,
								"easeType", "easeInQuad"));
					}
					break;
				// When the 1-in-40 check passes, this index either turns randomly or stops, with
				// even odds.
				case 3:
					if (Random.Range(0, 40) == 0) {
						if (Random.Range(0, 2) == 0) {
							spdRad = Random.Range(-180.0f, 180.0f);
							SetVelocity(spdRad, vx);
						} else {
							SetVelocity(0, 0);
						}
					}
					break;
				case 4:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 5:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 6:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 7:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 8:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				// When the boss is within 1 unit horizontally and 8 vertically of the player, it
				// picks a straight vertical angle, -90 when it is above the player and 90
				// otherwise, and moves at twice vx. Otherwise it turns at random.
				case 9:
					if (Random.Range(0, 40) == 0) {
						if (Mathf.Abs(this.X - Global._playerObject.transform.localPosition.x) < 1.0f && Mathf.Abs(this.Y - Global._playerObject.transform.localPosition.y) < 8.0f) {
							if (this.Y > Global._playerObject.transform.localPosition.y) {
								spdRad = -90;
							}
							else {
								spdRad = 90;
							}
							Vector2 vel;
							// The velocity is built from CosEx and SinEx so the doubled speed can
							// be set directly through SetVelocityXY.
							vel.x = Util.CosEx(spdRad) * vx * 2;
							vel.y = Util.SinEx(spdRad) * vx * 2;
							SetVelocityXY(vel.x, vel.y);
						}
						else {
							spdRad = Random.Range(-180.0f, 180.0f);
							SetVelocity(spdRad, vx);
						}
					}
					break;
				// Besides the general clamp after the switch, this index turns at random whenever
				// it hits an edge, so it does not stay pressed against the wall.
				case 10:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					if (X > 1.4f) {
						X = 1.4f;
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					else if (X < -1.4f) {
						X = -1.4f;
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					// This vertical band of ±2 around the spawn y matches the general clamp for
					// indices whose remainder is not 0.
					if (Y > _kokyouY + 2.0f) {
						Y = _kokyouY + 2.0f;
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					else if (Y < _kokyouY - 2.0f) {
						Y = _kokyouY - 2.0f;
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					
					break;
				case 11:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 12:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 13:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				// This is the horizontal form of index 9. It triggers within 4 units across and 1
				// unit vertically, picks angle 180 when the boss is right of the player and 0
				// otherwise, and moves at twice vx.
				case 14:
					if (Random.Range(0, 40) == 0) {
						if (Mathf.Abs(this.X - Global._playerObject.transform.localPosition.x) < 4.0f && Mathf.Abs(this.Y - Global._playerObject.transform.localPosition.y) < 1.0f) {
							if (this.X > Global._playerObject.transform.localPosition.x) {
								spdRad = 180;
							}
							else {
								spdRad = 0;
							}
							Vector2 vel;
							vel.x = Util.CosEx(spdRad) * vx * 2;
							vel.y = Util.SinEx(spdRad) * vx * 2;
							SetVelocityXY(vel.x, vel.y);
						}
						else {
							spdRad = Random.Range(-180.0f, 180.0f);
							SetVelocity(spdRad, vx);
						}
					}
					break;
				case 15:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 16:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 17:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 18:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 19:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 20:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 21:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 22:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 23:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 24:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				// When below spawn y + 0.9 and the coin flip succeeds, the boss stops and hops 1
				// unit up and back over 0.6 s. Otherwise it turns at random.
				case 25:
					if (Random.Range(0, 40) == 0) {
						if (Random.Range(0, 2) == 0 && Y < _kokyouY + 0.9f) {
							SetVelocity(0, 0);
							// Any running move tween is stopped first so the hop starts from the
							// current position and the return target is that same position.
							iTween.Stop(gameObject, "move");
							iTweenExtention.SerialPlay(gameObject,
								new iTweenAction(iTween.MoveTo), iTween.Hash(
									"position",
									new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1.0f, gameObject.transform.position.z),
									"time", 0.3f, "easeType", "easeOutQuad"),
								new iTweenAction(iTween.MoveTo), iTween.Hash(
									"position",
									new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z),
									"time", 0.3f, "easeType", "easeInQuad"));
						}
						else {
							spdRad = Random.Range(-180.0f, 180.0f);
							SetVelocity(spdRad, vx);
						}
					}
					break;
				case 26:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 27:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 28:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 29:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 30:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 31:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 32:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 33:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 34:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				// On a successful coin flip the boss stops and fades its alpha from 1 to 0 over
				// 0.5 s through ChangeAlphaBoss, and completeFadeOutSinobi then moves it and fades
				// it back in.
				case 35:
					if (Random.Range(0, 40) == 0) {
						if (Random.Range(0, 2) == 0) {
							SetVelocity(0, 0);
							// Stopping any running value tween keeps an earlier fade from driving
							// the alpha while this one runs.
							iTween.Stop(gameObject, "value");
							iTween.ValueTo(gameObject,
								iTween.Hash("from", 1.0f,
									"to", 0.0f,
									"time", 0.5f,
									"oncomplete", "completeFadeOutSinobi",
									"oncompletetarget", gameObject,
									"onupdate", "ChangeAlphaBoss",
									"onupdatetarget", gameObject));
						}
						else {
							spdRad = Random.Range(-180.0f, 180.0f);
							SetVelocity(spdRad, vx);
						}
					}
					break;
				case 36:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 37:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 38:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 39:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				case 40:
					if (Random.Range(0, 40) == 0) {
						spdRad = Random.Range(-180.0f, 180.0f);
						SetVelocity(spdRad, vx);
					}
					break;
				default:
					break;
			}
			
			// The dash slows bosses only for character 0. DashLV is capped at 1e8, so the rate
			// runs from 1 down to 0.3. For example, DashLV 5e7 gives 1 - 0.35 = 0.65.
			if (Global.saveData.DashStatus == 1 && Global.saveData.PlayerSelect == 0) {
				float speedMulti = Global.saveData.DashLV;
				if (speedMulti > 100000000.0f) speedMulti = 100000000.0f;
				SetVelocityRate(1 - 0.7f * speedMulti / 100000000.0f);
			}
			else {
				SetVelocityRate(1);
			}
			
			// Keeps x within ±1.4, and y within ±1.5 of the spawn y for remainder-0 indices or ±2
			// for the others. Any move tween is stopped at the edge so a hop or knockback cannot
			// carry the boss past it.
			if (_no % 4 == 0) {
				if (X > 1.4f) {
					iTween.Stop(gameObject, "move");
					X = 1.4f;
				}
				else if (X < -1.4f) {
					iTween.Stop(gameObject, "move");
					X = -1.4f;
				}
				if (Y > _kokyouY + 1.5f) {
					iTween.Stop(gameObject, "move");
					Y = _kokyouY + 1.5f;
				}
				else if (Y < _kokyouY - 1.5f) {
					iTween.Stop(gameObject, "move");
					Y = _kokyouY - 1.5f;
				}
			}
			else {
				if (X > 1.4f) {
					iTween.Stop(gameObject, "move");
					X = 1.4f;
				}
				else if (X < -1.4f) {
					iTween.Stop(gameObject, "move");
					X = -1.4f;
				}
				
				if (Y > _kokyouY + 2.0f) {
					iTween.Stop(gameObject, "move");
					Y = _kokyouY + 2.0f;
				}
				else if (Y < _kokyouY - 2.0f) {
					iTween.Stop(gameObject, "move");
					Y = _kokyouY - 2.0f;
				}
			}
		}
	}
	
	
	/// <summary>
	/// This is the oncomplete target of the case-2 pulse. It puts the collider back to the resting
	/// radius once the scale has returned.
	/// </summary>
	public void completeScaleBlackHole() {
		GetComponent<CircleCollider2D>().radius = _radius;
	}
	

	/// <summary>
	/// Called by the iTween value tweens with the current alpha. It keeps the colour white and
	/// changes only transparency.
	/// </summary>
	public void ChangeAlphaBoss(float alpha) {
		Renderer.color = new Color(1, 1, 1, alpha);
	}
	
	/// <summary>
	/// Runs after the case-35 fade-out. With even odds it either jumps to the opposite horizontal
	/// side at ±1.3 or to the opposite vertical edge at the spawn y ∓1.5, and then fades back in.
	/// </summary>
	public void completeFadeOutSinobi() {
		if (Random.Range(0, 2) == 0) {
			if (X > 0) {
				X = -1.3f;
			}
			else {
				X = 1.3f;
			}
		}
		else {
			// The vertical jump goes to the side opposite the current offset from the spawn y,
			// staying inside the ±1.5 and ±2 clamps in FixedUpdate.
			if (Y > _kokyouY) {
				Y = _kokyouY - 1.5f;
			}
			else {
				Y = _kokyouY + 1.5f;
			}
		}

		// The fade-in has no oncomplete, so the boss keeps whatever velocity it had, zero after
		// the fade-out, until a later turn.
		iTween.ValueTo(gameObject,
			iTween.Hash("from", 0.0f,
				"to", 1.0f,
				"time", 0.5f,
				"onupdate", "ChangeAlphaBoss",
				"onupdatetarget", gameObject));
	}

	/// <summary>
	/// Runs every frame in the main and fade-in states. It removes the boss once it leaves the
	/// distance window used by Add, and hides it while it is more than 15.36 units from Distance -
	/// 0.3.
	/// </summary>
	void Update() {
		if (GameMgr._state == GameMgr.eState.Main || GameMgr._state == GameMgr.eState.GameoverFadeIning || GameMgr._state == GameMgr.eState.TeleportFadeIning) {
			// With Distance 300, the boss is removed when its y is below 184.5 or above 391.86.
			if (Global.saveData.Distance - 0.3f - Y > 115.200005f || (Y) - (Global.saveData.Distance - 0.3f) > 92.16f) {
				// Leaving the window ends a remainder-0 boss's encounter. If boss music is
				// playing, the music goes back to the track of the selected character, and the
				// four helper characters are hidden.
				if (_no % 4 == 0) {
					if (Global.BgmMain == "bgm_boss") {
						if (Global.saveData.PlayerSelect == 0) {
							Global.BgmMain = "bgm_main";
						}
						else {
							Global.BgmMain = "bgm_mainMage";
						}

						Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
					}
					GameMgr._princessController.SetActive(false);
					GameMgr._rouyaMageController.SetActive(false);
					GameMgr._rouyaLController.SetActive(false);
					GameMgr._rouyaRController.SetActive(false);
				}
				// All tweens are stopped before base.Vanish so no callback reaches the removed
				// object. This path calls base.Vanish directly and skips this class's particle
				// burst.
				iTween.Stop(gameObject, "move");
				iTween.Stop(gameObject, "scale");
				iTween.Stop(gameObject, "rotate");
				iTween.Stop(gameObject, "value");
				iTween.Stop(gameObject, "shake");
				base.Vanish();
			}
			else if (Global.saveData.Distance - 0.3f - Y > 15.360001f || (Y) - (Global.saveData.Distance - 0.3f) > 15.360001f) {
				// Index 2 is excluded because its scale is tweened by the pulse in FixedUpdate.
				// The comparisons with _scaleX make each shrink or restore happen once per change
				// of band, not every frame.
				if (_no != 2) {
					if (GetComponent<Transform>().localScale.x >= _scaleX) {
						GetComponent<Transform>().localScale = new Vector3(0.0001f, 0.0001f, 1);
						GetComponent<CircleCollider2D>().radius = 0.0001f;
					}
				}
			}
			else {
				if (_no != 2) {
					if (GetComponent<Transform>().localScale.x < _scaleX) {
						GetComponent<Transform>().localScale = new Vector3(_scaleX, _scaleY, 1);
						GetComponent<CircleCollider2D>().radius = _radius;
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles a contact from the other object. The layer name decides who hit and how much damage
	/// is done, then rewards and follow-up spawns are applied on death, and every branch that hits
	/// ends by refreshing the HUD boss panel.
	/// </summary>
	public void OnTriggerEnter2DMine(GameObject otherGameObject) {
		// Contacts count only in the Main state, and a boss at 0 hp ignores further contacts, so
		// rewards are paid once.
		if (GameMgr._state != GameMgr.eState.Main) return;
		if (_hp == 0) {
			return;
		}

		string layerName = LayerMask.LayerToName(otherGameObject.layer);
		if (layerName == "E") {
			// 敵同士はなにもしない
			return;
		} else if (layerName == "Player") {
			// In this branch the player's body hits the boss. The hit is resolved first and the
			// boss then strikes back if it survives.
			bool criticalFlag = false;
			Global.saveData.TutorialFlagAttack = false;

			// When both strengths have overflowed to infinity, normal arithmetic would not settle
			// the fight, so both sides die: the boss gets infinite damage and the player's hp is
			// set to 0.
			if (float.IsPositiveInfinity(_str) && float.IsPositiveInfinity(Global.GetPlayerStr())) {
				Damage(float.PositiveInfinity);

				Global.saveData.PlayerHp = 0;
                if (Global.saveData.TransformStatus == 1)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_coinPlus");
                }
                else
                {
                    Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
                }

				iTween.Stop(gameObject, "move");
				iTween.Stop(gameObject, "scale");
				iTween.Stop(gameObject, "rotate");
				iTween.Stop(gameObject, "value");
				iTween.Stop(gameObject, "shake");
				// Coins are multiplied by 1 + 0.05 per level of item 1. Item level 4 makes a 2240
				// reward 2240 × 1.2 = 2688. This adds to the coins TransformToCoin already paid
				// inside Damage.
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLV[1] * 0.05f + 1)));
				Global.XPup(_xp);
			}
			else {
				// The critical roll compares a uniform value in 0..1 with GetCriticalChance, so a
				// chance of 0.25 crits about a quarter of the time.
				if (Random.Range(0.0f, 1.0f) <= Global.GetCriticalChance()) {
					criticalFlag = true;
				}
				
				if (criticalFlag) {
					if (Global.saveData.CriticalAttackStatus == 1) {
						// With the critical skill on, a skill bonus of 1 + 0.05 * level multiplies
						// the critical hit before the item multiplier. For example, str 1000,
						// CriticalDamage 3, level 10, item 0 gives 10 * 3 * 1.5 = 45.
						Damage(((Global.GetPlayerStr() / 100.0f) * Global.saveData.CriticalDamage * (1 + 0.05f * Global.saveData.CriticalAttackLV)) * (1 + 0.05f * Global.saveData.MiracleItemLV[24]));
					}
					else {
						Damage((Global.GetPlayerStr() / 100.0f) * Global.saveData.CriticalDamage * (1 + 0.05f * Global.saveData.MiracleItemLV[24]));
					}
				}
				else {
					// Normal hit damage is player strength / 100. For example, strength 1000 deals
					// 10.
					Damage(Global.GetPlayerStr() / 100.0f);
				}
				
				// A surviving boss strikes back. A critical hit bounces it 0.8 up and squashes it,
				// and it deals only a quarter of str/100 in return.
				if (_hp > 0) {
					if (criticalFlag) {
						Singleton<SoundPlayer>.instance.playSE("se_critical");
						iTween.MoveTo(gameObject,
							iTween.Hash("position",
								new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
								"time", 0.1f, "easeType", "easeOutQuad"));
						iTween.ScaleTo(gameObject,
							iTween.Hash("scale",
								new Vector3(_scaleX * 1.2f , _scaleY * 0.7f, gameObject.transform.localScale.z),
								"time", 0.1f,
								"oncomplete", "completeCritical",
								"oncompletetarget", gameObject,
								"easeType", "easeOutQuad"));

						// For example, boss str 400 deals 4 / 4 = 1 on a critical hit and 4 on a
						// normal one. Player hp is clamped at 0.
						Global.saveData.PlayerHp -= (_str / 100.0f) / 4;
						if (Global.saveData.PlayerHp <= 0) Global.saveData.PlayerHp = 0;
					}
					else {
						Singleton<SoundPlayer>.instance.playSE("se_damage");
						iTween.MoveTo(gameObject,
							iTween.Hash("position",
								new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
								"time", 0.1f, "easeType", "easeOutQuad"));

						Global.saveData.PlayerHp -= (_str / 100.0f);
						if (Global.saveData.PlayerHp <= 0) Global.saveData.PlayerHp = 0;
						// On a normal hit the player is knocked 0.55 down. Any running move tween
						// on the player is stopped first so the knockback starts from the current
						// position.
						iTween.Stop(Global._playerObject, "move");
						iTween.MoveTo(Global._playerObject,
							iTween.Hash("position",
								new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.55f, Global._playerObject.transform.position.z),
								"time", 0.1f, "easeType", "easeOutQuad"));
					}
				}
				else {
					// This is the death path. Damage has already set _hp to 0 and started
					// VanishBoss, and the tweens are stopped here so no squash or bounce runs
					// during the vanish.
					if (Global.saveData.TransformStatus == 1) {
						Singleton<SoundPlayer>.instance.playSE("se_coinPlus");
					}
					else {
						Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
					}
					iTween.Stop(gameObject, "move");
					iTween.Stop(gameObject, "scale");
					iTween.Stop(gameObject, "rotate");
					iTween.Stop(gameObject, "value");
					iTween.Stop(gameObject, "shake");
					Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLV[1] * 0.05f + 1)));
					Global.XPup(_xp);
					// A remainder-3 boss calls in the next index. Add adds the floor offset to
					// 233.6 itself, and since (_no+1) % 4 is 0 the proximity check in Add is
					// skipped.
					if (_no % 4 == 3) {
						GameObject target;
						if (Global.saveData.PlayerSelect == 0) {
							target = GameMgr._player;
						}
						else {
							target = GameMgr._playerMage;
						}
						
						// Add reads the floor from Global._playerObject, while the helpers below
						// use the floor of the selected character object. Both are truncated y /
						// 230.40001.
						Add(_no+1, 0, 233.6f);
						float floorF = target.transform.position.y / 230.40001f;
						int floor = (int)floorF;
						// Above floor 0 with LVMage 0, rouyaMage is shown unless ThankYouMageFlag
						// is set and the coin flip lands on 1, in which case the princess is
						// shown. On floor 0, or once LVMage is nonzero, the princess is always
						// shown.
						if (floor > 0 && Global.saveData.LVMage == 0) {
							bool princess = true;
							if (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0) {
								princess = false;
							}
							
							if (!princess) {
								GameMgr._princessController.Hide();
								GameMgr._rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
								// Helpers are placed at the same 233.6 local height as the new
								// boss, shifted by the floor. Floor 2 gives 233.6 + 460.8 = 694.4.
								GameMgr._rouyaMageController.Show(0.8f, 233.6f + 230.40001f * floor);
								GameMgr._rouyaMageController.WalkDown();
								GameMgr._rouyaMageController.SetSpeed(0);
								GameMgr._rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
							}
							else {
								GameMgr._rouyaMageController.Hide();
								GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
								GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
								GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
							}
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						
						// The two rouya helpers stand at x 0.56 and 1.04, on either side of the
						// centre helper at 0.8, with their angle reset to 0.
						GameMgr._rouyaLController.Angle = 0;
						GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
						GameMgr._rouyaRController.Angle = 0;
						GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
						
						// The wave banner and boss music start after the new boss and helpers are
						// placed. Update's remainder-0 check later switches the music back.
						WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
						waveStart.Begin(" BOSS");
						Global.BgmMain = "bgm_boss";
						Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
					}
					else {
						// A remainder-0 boss ends its group of four, so its death calls
						// Congratulations on GameMgr.
						if (_no % 4 == 0) {
							GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
						}
					}
				}
			}

			// The boss stats are copied to Global on every contact, including the killing one, so
			// the HUD shows 0 hp after a kill.
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;

			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			// The HUD image x scale is the sprite's width/height divided by 2.1333334. A 320 × 300
			// sprite gives 1.0667 / 2.1333 = 0.5.
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 

			// Shows the boss image and the hp and strength readouts, and hides the regular monster
			// and treasure box images that share the panel.
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "PlayerMage") {
			// While the hidden art is active below level 3000, contacts with the mage body do
			// nothing, including the HUD refresh.
			if (Global.saveData.HiddenArtStatus == 1 && Global.saveData.HiddenArtLV < 3000.0f) {
				return;
			}
			
			bool criticalFlag = false;
			Global.saveData.TutorialFlagAttack = false;

			// The mage path mirrors the player path but uses the mage strength, mage critical
			// values, item MiracleItemLVMage24 for coins and XPMageup for experience.
			if (float.IsPositiveInfinity(_str) && float.IsPositiveInfinity(Global.GetPlayerMageStr())) {
				Damage(float.PositiveInfinity);

				// When the hidden art is active, the mage's hp is not touched, both in this mutual
				// kill and in the strike back below.
				if (Global.saveData.HiddenArtStatus != 1) {
					Global.saveData.PlayerMageHp = 0;
				}
                if (Global.saveData.StealDiamondsStatus == 1)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
                }
                else
                {
                    Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
                }

				iTween.Stop(gameObject, "move");
				iTween.Stop(gameObject, "scale");
				iTween.Stop(gameObject, "rotate");
				iTween.Stop(gameObject, "value");
				iTween.Stop(gameObject, "shake");
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLVMage24 * 0.05f + 1)));
				Global.XPMageup(_xp);
			}
			else {
				if (Random.Range(0.0f, 1.0f) <= Global.GetCriticalChanceMage()) {
					criticalFlag = true;
				}

				if (criticalFlag) {
					if (Global.saveData.HiddenArtStatus == 1) {
						// The hidden art adds a flat HiddenArtLV after the multipliers. For
						// example, strength 1000, crit damage 3 and level 2000 give 10 × 3 + 2000
						// = 2030 with item level 0.
						Damage((Global.GetPlayerMageStr() / 100.0f) * Global.saveData.CriticalDamageMage * (1 + 0.05f * Global.saveData.MiracleItemLVMage21) + Global.saveData.HiddenArtLV);
					}
					else {
						Damage((Global.GetPlayerMageStr() / 100.0f) * Global.saveData.CriticalDamageMage * (1 + 0.05f * Global.saveData.MiracleItemLVMage21));
					}
				}
				else {
					if (Global.saveData.HiddenArtStatus == 1) {
						Damage((Global.GetPlayerMageStr() / 100.0f) + Global.saveData.HiddenArtLV);
					}
					else {
						Damage(Global.GetPlayerMageStr() / 100.0f);
					}
				}

				if (_hp > 0) {
					if (criticalFlag) {
						Singleton<SoundPlayer>.instance.playSE("se_critical");
						iTween.MoveTo(gameObject,
							iTween.Hash("position",
								new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
								"time", 0.1f, "easeType", "easeOutQuad"));
						iTween.ScaleTo(gameObject,
							iTween.Hash("scale",
								new Vector3(_scaleX * 1.2f , _scaleY * 0.7f, gameObject.transform.localScale.z),
								"time", 0.1f,
								"oncomplete", "completeCritical",
								"oncompletetarget", gameObject,
								"easeType", "easeOutQuad"));
						
						if (Global.saveData.HiddenArtStatus != 1) {
							Global.saveData.PlayerMageHp -= (_str / 100.0f) / 4;
							if (Global.saveData.PlayerMageHp <= 0.0f) Global.saveData.PlayerMageHp = 0.0f;
						}
					}
					else {
						Singleton<SoundPlayer>.instance.playSE("se_damage");
						iTween.MoveTo(gameObject,
							iTween.Hash("position",
								new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
								"time", 0.1f, "easeType", "easeOutQuad"));

						if (Global.saveData.HiddenArtStatus != 1) {
							Global.saveData.PlayerMageHp -= (_str / 100.0f);
							if (Global.saveData.PlayerMageHp <= 0.0f) Global.saveData.PlayerMageHp = 0.0f;
							iTween.Stop(Global._playerObject, "move");
							iTween.MoveTo(Global._playerObject,
								iTween.Hash("position",
									new Vector3(Global._playerObject.transform.position.x, Global._playerObject.transform.position.y - 0.55f, Global._playerObject.transform.position.z),
									"time", 0.1f, "easeType", "easeOutQuad"));
						}
					}
				}
				else {
					if (Global.saveData.StealDiamondsStatus == 1) {
                        Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
					}
					else {
						Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
					}
					
					iTween.Stop(gameObject, "move");
					iTween.Stop(gameObject, "scale");
					iTween.Stop(gameObject, "rotate");
					iTween.Stop(gameObject, "value");
					iTween.Stop(gameObject, "shake");
					Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLVMage24 * 0.05f + 1)));
					Global.XPMageup(_xp);
					if (_no % 4 == 3) {
						GameObject target;
						if (Global.saveData.PlayerSelect == 0) {
							target = GameMgr._player;
						}
						else {
							target = GameMgr._playerMage;
						}
						
						Add(_no+1, 0, 233.6f);
						float floorF = target.transform.position.y / 230.40001f;
						int floor = (int)floorF;
						// When this condition holds, neither helper is hidden or shown here.
						// Otherwise the princess is placed as in the Player branch, and the rouya
						// helpers, banner and music follow in both cases.
						if (floor > 0 && Global.saveData.LVMage == 0 && (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0)) {
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						
						GameMgr._rouyaLController.Angle = 0;
						GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
						GameMgr._rouyaRController.Angle = 0;
						GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
						
						WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
						waveStart.Begin(" BOSS");
						Global.BgmMain = "bgm_boss";
						Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
					}
					else {
						if (_no % 4 == 0) {
							GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
						}
					}
				}
			}
			
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 
			
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "AvatarMage") {
			// An avatar hit always adds a flat AvatarLV to the damage and never takes a strike
			// back. Unlike the body branches it has no check for infinite strength, so an infinite
			// mage strength reaches Damage as infinity.
			bool criticalFlag = false;
			Global.saveData.TutorialFlagAttack = false;

			if (Random.Range(0.0f, 1.0f) <= Global.GetCriticalChanceMage()) {
				criticalFlag = true;
			}
			
			if (criticalFlag) {
				Damage((Global.GetPlayerMageStr() / 100.0f) * Global.saveData.CriticalDamageMage * (1 + 0.05f * Global.saveData.MiracleItemLVMage21) + Global.saveData.AvatarLV);
			} else {
				Damage(Global.GetPlayerMageStr() / 100.0f + Global.saveData.AvatarLV);
			}
			
			// A surviving boss only bounces here, and neither character's hp changes.
			if (_hp > 0) {
				if (criticalFlag) {
					Singleton<SoundPlayer>.instance.playSE("se_critical");
					iTween.MoveTo(gameObject,
						iTween.Hash("position",
							new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z),
							"time", 0.1f, "easeType", "easeOutQuad"));
					iTween.ScaleTo(gameObject,
						iTween.Hash("scale",
							new Vector3(_scaleX * 1.2f , _scaleY * 0.7f, gameObject.transform.localScale.z),
							"time", 0.1f,
							"oncomplete", "completeCritical",
							"oncompletetarget", gameObject,
							"easeType", "easeOutQuad"));
				}
				else {
					Singleton<SoundPlayer>.instance.playSE("se_damage");
					iTween.MoveTo(gameObject,
						iTween.Hash("position",
							new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.4f, gameObject.transform.position.z),
							"time", 0.1f, "easeType", "easeOutQuad"));
				}
			}
			else {
				if (Global.saveData.StealDiamondsStatus == 1) {
                    Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
				}
				else {
					Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
				}
				
				iTween.Stop(gameObject, "move");
				iTween.Stop(gameObject, "scale");
				iTween.Stop(gameObject, "rotate");
				iTween.Stop(gameObject, "value");
				iTween.Stop(gameObject, "shake");
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLVMage24 * 0.05f + 1)));
				Global.XPMageup(_xp);
				if (_no % 4 == 3) {
					GameObject target;
					if (Global.saveData.PlayerSelect == 0) {
						target = GameMgr._player;
					}
					else {
						target = GameMgr._playerMage;
					}
					
					Add(_no+1, 0, 233.6f);
					float floorF = target.transform.position.y / 230.40001f;
					int floor = (int)floorF;
					if (floor > 0 && Global.saveData.LVMage == 0 && (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0)) {
					}
					else {
						GameMgr._rouyaMageController.Hide();
						GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
						GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
						GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
					}
					
					GameMgr._rouyaLController.Angle = 0;
					GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
					GameMgr._rouyaRController.Angle = 0;
					GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
					
					WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
					waveStart.Begin(" BOSS");
					Global.BgmMain = "bgm_boss";
					Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
				}
				else {
					if (_no % 4 == 0) {
						GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
					}
				}
			}
			
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 
			
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "Shot") {
			// プレイヤーの発した弾に触れた場合
			Shot shot = otherGameObject.GetComponent<Shot>();
			// The shot's Power is read before Vanish so the damage is taken before the shot is
			// released.
			float damage = shot.Power;
			shot.Vanish();
			
			Damage(damage);
			
			// Shot kills pay through MiracleItemLV[1] and XPup, the same as a body kill by
			// character 0, whichever character is selected.
			if (_hp <= 0) {
				if (Global.saveData.TransformStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE("se_coinPlus");
				}
				else {
					Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
				}
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLV[1] * 0.05f + 1)));
				Global.XPup(_xp);
				if (_no % 4 == 3) {
					GameObject target;
					if (Global.saveData.PlayerSelect == 0) {
						target = GameMgr._player;
					}
					else {
						target = GameMgr._playerMage;
					}
					
					Add(_no+1, 0, 233.6f);
					float floorF = target.transform.position.y / 230.40001f;
					int floor = (int)floorF;
					if (floor > 0 && Global.saveData.LVMage == 0) {
						bool princess = true;
						if (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0) {
							princess = false;
						}
						
						if (!princess) {
							GameMgr._princessController.Hide();
							GameMgr._rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._rouyaMageController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._rouyaMageController.WalkDown();
							GameMgr._rouyaMageController.SetSpeed(0);
							GameMgr._rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
					}
					else {
						GameMgr._rouyaMageController.Hide();
						GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
						GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
						GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
					}
					
					GameMgr._rouyaLController.Angle = 0;
					GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
					GameMgr._rouyaRController.Angle = 0;
					GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
					
					WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
					waveStart.Begin(" BOSS");
					Global.BgmMain = "bgm_boss";
					Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
				}
				else {
					if (_no % 4 == 0) {
						GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
					}
				}
			}
			else {
				// アルプス魔王に特別措置
				if (Global.Stage == Global.FINAL_STAGE) {
					if (_hp > 0) {
						Singleton<SoundPlayer>.instance.playSE("se_damage");
					} else {
						Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
					}
				} else {
					Singleton<SoundPlayer>.instance.playSE("se_damage");
				}
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;

			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 

			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "ShotSword") {
			// プレイヤーの発した弾に触れた場合
			ShotSword shot = otherGameObject.GetComponent<ShotSword>();
			// Sword shots are handled exactly like Shot, including the rewards for character 0 and
			// the chain spawn.
			float damage = shot.Power;
			shot.Vanish();
			
			Damage(damage);
			
			if (_hp <= 0) {
				if (Global.saveData.TransformStatus == 1) {
					Singleton<SoundPlayer>.instance.playSE("se_coinPlus");
				}
				else {
					Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
				}
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLV[1] * 0.05f + 1)));
				Global.XPup(_xp);
				if (_no % 4 == 3) {
					GameObject target;
					if (Global.saveData.PlayerSelect == 0) {
						target = GameMgr._player;
					}
					else {
						target = GameMgr._playerMage;
					}
					
					Add(_no+1, 0, 233.6f);
					float floorF = target.transform.position.y / 230.40001f;
					int floor = (int)floorF;
					if (floor > 0 && Global.saveData.LVMage == 0) {
						bool princess = true;
						if (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0) {
							princess = false;
						}
						
						if (!princess) {
							GameMgr._princessController.Hide();
							GameMgr._rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._rouyaMageController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._rouyaMageController.WalkDown();
							GameMgr._rouyaMageController.SetSpeed(0);
							GameMgr._rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
					}
					else {
						GameMgr._rouyaMageController.Hide();
						GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
						GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
						GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
					}
					
					GameMgr._rouyaLController.Angle = 0;
					GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
					GameMgr._rouyaRController.Angle = 0;
					GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
					
					WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
					waveStart.Begin(" BOSS");
					Global.BgmMain = "bgm_boss";
					Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
				}
				else {
					if (_no % 4 == 0) {
						GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
					}
				}
			}
			else {
				// アルプス魔王に特別措置
				if (Global.Stage == Global.FINAL_STAGE) {
					if (_hp > 0) {
						Singleton<SoundPlayer>.instance.playSE("se_damage");
					} else {
						Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
					}
				} else {
					Singleton<SoundPlayer>.instance.playSE("se_damage");
				}
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;

			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 

			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "ShotFB") {
			// プレイヤーの発した弾に触れた場合
			ShotFireBall shot = otherGameObject.GetComponent<ShotFireBall>();
			// Fireball kills pay through MiracleItemLVMage24 and XPMageup like a mage body kill,
			// but choose the helper character as the Player branch does.
			float damage = shot.Power;
			shot.Vanish();
			
			Damage(damage);
			
			if (_hp <= 0) {
                if (Global.saveData.StealDiamondsStatus == 1)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
                }
                else
                {
                    Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
                }
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLVMage24 * 0.05f + 1)));
				Global.XPMageup(_xp);
				if (_no % 4 == 3) {
					GameObject target;
					if (Global.saveData.PlayerSelect == 0) {
						target = GameMgr._player;
					}
					else {
						target = GameMgr._playerMage;
					}
					
					Add(_no+1, 0, 233.6f);
					float floorF = target.transform.position.y / 230.40001f;
					int floor = (int)floorF;
					if (floor > 0 && Global.saveData.LVMage == 0) {
						bool princess = true;
						if (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0) {
							princess = false;
						}
						
						if (!princess) {
							GameMgr._princessController.Hide();
							GameMgr._rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._rouyaMageController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._rouyaMageController.WalkDown();
							GameMgr._rouyaMageController.SetSpeed(0);
							GameMgr._rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
					}
					else {
						GameMgr._rouyaMageController.Hide();
						GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
						GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
						GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
					}
					
					GameMgr._rouyaLController.Angle = 0;
					GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
					GameMgr._rouyaRController.Angle = 0;
					GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
					
					WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
					waveStart.Begin(" BOSS");
					Global.BgmMain = "bgm_boss";
					Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
				}
				else {
					if (_no % 4 == 0) {
						GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
					}
				}
			}
			else {
				Singleton<SoundPlayer>.instance.playSE("se_damage");
			}

			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;

			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 

			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		} else if (layerName == "ShotCoin") {
			// プレイヤーの発した弾に触れた場合
			ShotCoin shot = otherGameObject.GetComponent<ShotCoin>();
			// Coin shots follow the fireball rules: mage rewards, the Player-style choice of
			// helper, and a plain damage sound while the boss survives.
			float damage = shot.Power;
			shot.Vanish();
			
			Damage(damage);
			
			if (_hp <= 0) {
                if (Global.saveData.StealDiamondsStatus == 1)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
                }
                else
                {
                    Singleton<SoundPlayer>.instance.playSE("se_explodeBoss");
                }
				Global.AddCoin(Mathf.Round(_coin * (Global.saveData.MiracleItemLVMage24 * 0.05f + 1)));
				Global.XPMageup(_xp);
				if (_no % 4 == 3) {
					GameObject target;
					if (Global.saveData.PlayerSelect == 0) {
						target = GameMgr._player;
					}
					else {
						target = GameMgr._playerMage;
					}
					
					Add(_no+1, 0, 233.6f);
					float floorF = target.transform.position.y / 230.40001f;
					int floor = (int)floorF;
					if (floor > 0 && Global.saveData.LVMage == 0) {
						bool princess = true;
						if (Global.saveData.ThankYouMageFlag == 0 || Random.Range(0, 2) == 0) {
							princess = false;
						}
						
						if (!princess) {
							GameMgr._princessController.Hide();
							GameMgr._rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._rouyaMageController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._rouyaMageController.WalkDown();
							GameMgr._rouyaMageController.SetSpeed(0);
							GameMgr._rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
						else {
							GameMgr._rouyaMageController.Hide();
							GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
							GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
							GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
						}
					}
					else {
						GameMgr._rouyaMageController.Hide();
						GameMgr._princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
						GameMgr._princessController.Show(0.8f, 233.6f + 230.40001f * floor);
						GameMgr._princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(true);
					}
					
					GameMgr._rouyaLController.Angle = 0;
					GameMgr._rouyaLController.Show(0.56f, 233.40001f + 230.40001f * floor);
					GameMgr._rouyaRController.Angle = 0;
					GameMgr._rouyaRController.Show(1.04f, 233.40001f + 230.40001f * floor);
					
					WaveStart waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");
					waveStart.Begin(" BOSS");
					Global.BgmMain = "bgm_boss";
					Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
				}
				else {
					if (_no % 4 == 0) {
						GameObject.Find("GameMgr").GetComponent<GameMgr>().Congratulations();
					}
				}
			}
			else {
				Singleton<SoundPlayer>.instance.playSE("se_damage");
			}
			
			Global.MonsterHp = _hp;
			Global.MonsterHpMax = _hpMax;
			Global.MonsterStr = _str;
			
			GameObject imageBossMonsterObj = MyCanvas.GetGameObject("ImageBossMonster");
			Image imageBossMonster = imageBossMonsterObj.GetComponent<Image>();
			imageBossMonster.sprite = spr[_no];
			imageBossMonsterObj.transform.localScale = new Vector3(imageBossMonster.sprite.rect.width / imageBossMonster.sprite.rect.height / 2.1333334f, 1, 1); 
			
			MyCanvas.SetActive("ImageMonster", false);
			MyCanvas.SetActive("ImageBossMonster", true);
			MyCanvas.SetActive("ImageTreasureBox", false);
			MyCanvas.SetActive("ImageMonsterHp", true);
			MyCanvas.SetActive("TextMonsterHp", true);
			MyCanvas.SetActive("ImageMonsterStr", true);
			MyCanvas.SetActive("TextMonsterStr", true);
		}
	}

	/// <summary>
	/// This is the oncomplete target of the critical squash. It scales back to the resting size
	/// over 0.2 s.
	/// </summary>
	public void completeCritical() {
		iTween.ScaleTo(gameObject,
			iTween.Hash("scale",
				new Vector3(_scaleX, _scaleY, gameObject.transform.localScale.z),
				"time", 0.2f,
				"easeType", "easeInQuad"));
	}

	/// <summary>
	/// Applies damage and handles death effects. Infinity always kills, even when _hp is itself
	/// infinite, because infinity minus infinity would give NaN.
	/// </summary>
	private void Damage(float val) {
		if (float.IsPositiveInfinity(val)) {
			_hp = 0;
		}
		else {
			_hp -= val;
		}

		// Clamping to exactly 0 is what the `_hp == 0` checks rely on. Callers test `_hp > 0` or
		// `_hp <= 0` after this returns, and VanishBoss has only started a coroutine by then.
		if (_hp <= 0) {
			_hp = 0;

			// The death bonus depends on the selected character: coin transformation for character
			// 0, diamond stealing otherwise. Each is gated by its own status flag.
			if (Global.saveData.PlayerSelect == 0) {
				if (Global.saveData.TransformStatus == 1) {
					TransformToCoin();
				}
			}
			else {
				if (Global.saveData.StealDiamondsStatus == 1) {
					StealDia();
				}
			}

			VanishBoss();
		}
		else if (_hp <= _hpMax / 3.0f) {
			DamageBoss();
		}
	}

	/// <summary>
	/// Sprays 8 coin particles and pays a bonus on top of the normal reward. Random.Range with
	/// integer bounds returns 35 to 54, so the eight directions step around by about that much
	/// each.
	/// </summary>
	private void TransformToCoin() {
		float spdRad = Random.Range(35, 55);
		for (int i = 0; i < 8; i++) {
			int time = Random.Range(20, 40);
			float power = Random.Range(0.5f, 2.5f);
			// Particle speed and size are scaled by 320 / (320 + (ScreenWidth - 320) / 2). A
			// 320-wide screen gives 1, and a 640-wide screen gives 320 / 480 = 0.667.
			power = power * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			Particle tkn = Particle.Add(Particle.eType.Coin, time,
				X, Y, spdRad, power);
			spdRad += Random.Range(35, 55);
			if (tkn != null) {
				tkn.SetColor(1, 1, 1);
				tkn.Scale = 0.8f * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			}
		}
		// The bonus is (coin + 30 × (1 + 0.05 × TransformLV)) times the item-1 multiplier. With
		// coin 2240, TransformLV 10 and item 0, that is round(2240 + 45) = 2285.
		Global.AddCoin(Mathf.Round((_coin + 30 * (Global.saveData.TransformLV * 0.05f + 1)) * (Global.saveData.MiracleItemLV[1] * 0.05f + 1)));
	}

	/// <summary>
	/// The diamond version of TransformToCoin uses the same 8-particle spray but pays diamonds
	/// instead of coins.
	/// </summary>
	private void StealDia() {
		float spdRad = Random.Range(35, 55);
		for (int i = 0; i < 8; i++) {
			int time = Random.Range(20, 40);
			float power = Random.Range(0.5f, 2.5f);
			power = power * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			Particle tkn = Particle.Add(Particle.eType.Dia, time,
				X, Y, spdRad, power);
			spdRad += Random.Range(35, 55);
			if (tkn != null) {
				tkn.SetColor(1, 1, 1);
				tkn.Scale = 0.8f * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			}
		}
		// The reward is round(StealDiamondsLV × 0.001 + 1), capped at the boss's max hp.
		// StealDiamondsLV 5000 gives 6 diamonds.
		float diaTotal = Mathf.Round(Global.saveData.StealDiamondsLV * 0.01f /10 + 1);
		if (diaTotal > _hpMax) {
			diaTotal = _hpMax;
		}
		Global.AddDia(diaTotal);
	}

	/// <summary>
	/// A plain removal burst of one grey ring lasting 30 and 8 small balls. Update and
	/// VanishBossWait call base.Vanish directly, so they do not run this burst.
	/// </summary>
	public override void Vanish() {
		Particle ring = Particle.Add(Particle.eType.Ring, 30,
			X, Y, 0, 0);
		if (ring != null) {
			ring.SetColor(0.7f, 0.7f, 0.7f);
		}
		float spdRad = Random.Range(35, 55);
		for (int i = 0; i < 8; i++) {
			int time = Random.Range(20, 40);
			float power = Random.Range(0.5f, 2.5f);
			power = power * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			Particle tkn = Particle.Add(Particle.eType.Ball, time,
				X, Y, spdRad, power);
			
			spdRad += Random.Range(35, 55);
			if (tkn != null) {
				tkn.SetColor(0.5f, 0.5f, 0.5f);
				tkn.Scale = 0.8f * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			}
		}
		
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
		
		base.Vanish();
	}

	public void VanishBoss() {
		// The ring lifetime grows with the boss parameter scale, scale × 300 capped at 1800. Scale
		// 2 gives 600.
		int scale = (int)(Global.BossMonsterParam[_no].scale * 300.0f);
		if (scale > 1800) scale = 1800;
		Particle ring = Particle.Add(Particle.eType.Ring, scale,
			X, Y, 0, 0);
		if (ring != null) {
			ring.SetColor(0.7f, 0.7f, 0.7f);
		}
		float spdRad = Random.Range(35, 55);
		for (int i = 0; i < 24; i++) {
			// For each of the 24 balls, lifetime is drawn from scale × 75 to scale × 150 (capped
			// at 1800) and power from scale × 3 to scale × 15. Scale 2 gives lifetimes of 150 to
			// 299 and power of 6 to 30 before the screen factor.
			int time = Random.Range((int)(Global.BossMonsterParam[_no].scale * 75), (int)(Global.BossMonsterParam[_no].scale * 150));
			if (time > 1800) time = 1800;
			float power = Random.Range(Global.BossMonsterParam[_no].scale * 3, Global.BossMonsterParam[_no].scale * 15);
			power = power * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			Particle tkn = Particle.Add(Particle.eType.Ball, time,
				X, Y, spdRad, power);
			
			spdRad += Random.Range(35, 55);
			if (tkn != null) {
				tkn.SetColor(0.4f, 0.4f, 0.4f);
				tkn.Scale = 0.8f * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			}
		}
		
		// Removal is left to a coroutine so the red flash can show before the object goes.
		StartCoroutine("VanishBossWait");
	}
	
	/// <summary>
	/// Tints the boss translucent red and stops it, waits 0.3 s, stops all tweens and then removes
	/// it.
	/// </summary>
	IEnumerator VanishBossWait() {
		Renderer.color = new Color(1, 0, 0, 0.4f);
		SetVelocity(0, 0);
		// During this wait _hp is already 0, so FixedUpdate and the contact handler leave the boss
		// alone.
		yield return new WaitForSeconds(0.3f);
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
		base.Vanish();
		// The colour is set back to opaque white after base.Vanish so the next use of this object
		// does not start tinted.
		Renderer.color = new Color(1, 1, 1, 1);
	}

	/// <summary>
	/// Places a small hit burst at a random offset of up to a third of the parameter scale in each
	/// axis, so repeated low-hp hits spread over the sprite.
	/// </summary>
	public void DamageBoss() {
		float i = Random.Range(-1 * Global.BossMonsterParam[_no].scale / 3,  Global.BossMonsterParam[_no].scale / 3);
		float j = Random.Range(-1 * Global.BossMonsterParam[_no].scale / 3,  Global.BossMonsterParam[_no].scale / 3);
		Particle ring = Particle.Add(Particle.eType.Ring, 30, X+i , Y+j, 0, 0);
		if (ring != null) {
			ring.SetColor(0.7f, 0.7f, 0.7f);
		}
		float spdRad = Random.Range(35, 55);
		for (int k = 0 ; k < 8 ; k++) {
			int time = Random.Range(20, 40);
			float power = Random.Range(0.5f, 2.5f);
			power = power * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			Particle tkn = Particle.Add(Particle.eType.Ball, time,
				X+i, Y+j, spdRad, power);
			
			spdRad += Random.Range(35, 55);
			if (tkn != null) {
				tkn.SetColor(0.4f, 0.4f, 0.4f);
				tkn.Scale = 0.8f * (320.0f/(320.0f + (Global.ScreenWidth - 320.0f)/2.0f));
			}
		}
	}
}
