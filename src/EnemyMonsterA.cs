/*
 * Spawns and drives a family of wandering enemies whose types 0 to 40 take base stats from
 * Global.MonsterParamA by type number. Add moves a spawn into the vertical tier nearest the player
 * and culls it if it is far from the saved distance. It then takes an instance from that type's
 * pool, lets Init set sprite, scale and collider, and scales combat stats by tier. Each physics
 * tick FixedUpdate picks new motion for the type, damps it by player speed and dash, and holds the
 * enemy inside a box around its spawn point. The two public methods are completion callbacks for
 * its iTween animations.
 */
using UnityEngine;

public class EnemyMonsterA : EnemyMonsterBase
{
	/// <summary>
	/// One pool per monster type, indexed by enemyNo, covering the same 0 to 40 range as the cases
	/// in FixedUpdate.
	/// </summary>
	public static TokenMgr<EnemyMonsterA>[] parent = new TokenMgr<EnemyMonsterA>[41];

	// Use this for initialization
	void Start()
	{

	}
	
	public static EnemyMonsterA Add(int enemyNo, float enemyX, float enemyY)
	{
		// Tier i is the 230.4-unit band nearest the player, measured from 76.8. Example: player y
		// = 300 gives (300 - 76.8) / 230.4 ≈ 0.97, so i = 1 and the spawn moves up by 230.4.
		float pos = (Global._playerObject.transform.position.y - 76.8f) / 230.4f;
		int i	  = Mathf.RoundToInt(pos);
		enemyY  += 230.4f * i;

		// Culls the spawn when it lies more than 115.2 below or more than 92.16 above the saved
		// distance minus 0.3; callers get null and nothing is taken from the pool.
		if (Global.saveData.Distance - 0.3f - enemyY > 115.2f ||
			enemyY - (Global.saveData.Distance - 0.3f) > 92.16f)
		{
			return null;
		}
		
		EnemyMonsterA e = EnemyMonsterA.parent[enemyNo].Add(enemyX, enemyY, 0,0);
		// The pool may hand back no instance, so the caller must handle null here too.
		if (e == null)
		{
			return null;
		}
		e.SortingOrder = 3010;
		// Home Y, the anchor for the vertical clamp and the return-home motion of type 27 in
		// FixedUpdate.
		e._kokyouY = enemyY;

		e.Init(enemyNo, i);
		
		float extra;
		// Tier 0 gets no bonus; from tier 1 the bonus is 5^(i-1), added as bonus/20 on top of the
		// eightfold growth.
		if (i == 0)
		{
			extra = 0;
		}
		else
		{
			extra = Mathf.Pow(5,i - 1);
		}
		
		// Stats grow eightfold per tier. Example: at i = 2, pow = 64 and extra = 5, so hp = base *
		// 64 * 1.25 = base * 80.
		float pow = Mathf.Pow(8,i);
		
		// At i = 1, pow = 8 and extra = 1, so hp and str are base * 8 * 1.05 = base * 8.4, rounded
		// to whole numbers.
		e._hp    = Mathf.Round(Global.MonsterParamA[enemyNo].hp * pow * (1 + extra / 20));
		e._hpMax = e._hp;
		e._str   = Mathf.Round(Global.MonsterParamA[enemyNo].str * pow * (1 + extra / 20));

		// Move speed grows by 1.728 per tier but is capped at five times base; 1.728^2 ≈ 2.99 and
		// 1.728^3 ≈ 5.16, so the cap applies from tier 3.
		e._spd   = Global.MonsterParamA[enemyNo].spd * Mathf.Pow(2.4f * 0.72f, i);
		if (e._spd > Global.MonsterParamA[enemyNo].spd * 5)
		{
			e._spd = Global.MonsterParamA[enemyNo].spd * 5;
		}
		// Uncapped speed reference; FixedUpdate divides player speed by it to decide how much this
		// enemy slows down.
		e._spd2  = Global.MonsterParamA[enemyNo].spd * pow;
		e._coin  = Global.MonsterParamA[enemyNo].coin * pow;
		e._xp    = Global.MonsterParamA[enemyNo].xp * pow;
		
		return e;
	}
	
	public void Init(int enemyNo, int level)
	{
		_no = enemyNo;
		SetSprite(spr[enemyNo]);

		// Visual growth per tier is 1.2^level, capped at 5; 1.2^9 ≈ 5.16, so the cap applies from
		// level 9.
		float f = Mathf.Pow(1.2f, level);
		if (f > 5)
		{
			f = 5;
		}
		
		// Each level of these two save values removes 3% of the growth, up to 47% each, which is
		// reached at level 16.
		float per = 0.03f * Global.saveData.MiracleItemLV[2];
		if (per > 0.47f)
		{
			per = 0.47f;
		}

		float per2 = 0.03f * Global.saveData.MiracleItemLVMage32;
		if (per2 > 0.47f)
		{
			per2 = 0.47f;
		}
		
		// Only the part above 1 is shrunk. Example: level 2 gives f = 1.44; with per = 0.3 and
		// per2 = 0, f = 1 + 0.44 * 0.7 = 1.308.
		f = 1 + (f - 1) * (1 - per) * (1-per2);
		
		_scaleX = Global.MonsterParamA[enemyNo].scale * f;
		_scaleY = Global.MonsterParamA[enemyNo].scale * f;
		this.GetComponent<Transform>().localScale = new Vector3(_scaleX,_scaleY,1);

		//扱いやすくするためにスケールの影響を小さくする
		_radius = Global.MonsterParamA[enemyNo].radius * f * (1 - 0.15f * (f - 1));
		// With f = 1.44 the radius factor is 1.44 * (1 - 0.066) ≈ 1.345 against a scale of 1.44;
		// at f = 5 it is 5 * 0.4 = 2.
		this.GetComponent<CircleCollider2D>().radius = _radius;
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{
		if (Global.PauseFlag)
		{
			return;
		}
		// Enemies at zero hp stop moving and animating here.
		if (_hp == 0)
		{
			return;
		}
		_tAnim++;

		float dir;
		float spd;
		float per;
		// An infinite reference speed makes per zero, so the enemy keeps full speed.
		if (float.IsPositiveInfinity(_spd2))
		{
			per = 0;
		}
		else if (Global.saveData.PlayerSelect == 0)
		{
			per = Global.GetPlayerSpd() / 100 / _spd2;
		}
		else
		{
			per = Global.GetPlayerMageSpd() / 100 / _spd2;
		}
		if (per > 5)
		{
			per = 5;
		}
		// per is capped at 5, so with a non-negative per the speed ends between half and all of
		// _spd. Example: per = 2.5 gives spd = _spd * 0.75.
		spd = _spd * (1 - 0.5f * per / 5);

		switch (_no)
		{
		// Types 0 and 1 pick a new random heading every tick; most other types do so on a 1-in-40
		// chance per tick, because Random.Range(0,40) on ints returns 0 to 39.
		case 0:
		{
			dir = Random.Range(-180f,180f);
			SetVelocity(dir, spd);
			break;
		}
		case 1:
		{
			dir = Random.Range(-180f,180f);
			SetVelocity(dir, spd);
			break;
		}
		case 2:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 3:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 4:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 5:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 6:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 7:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 8:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 9:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd / 4;
				v.y = Util.SinEx(dir) * spd / 4;
				iTween.Stop(gameObject, "move");
				// Tweens to a point a quarter of spd away over 1.5 seconds, stopping any running
				// move first so tweens do not stack.
				iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + v.x, gameObject.transform.position.y + v.y, gameObject.transform.position.z), "time", 1.5f, "oncomplete", "completeMove", "oncompletetarget", gameObject,  "easeType", "easeOutElastic"));
			}
			break;
		}
		case 10:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd;
				v.y = Util.SinEx(dir) * spd;
				// Flips each axis that points away from the player, so the new velocity heads
				// toward the player on both axes.
				if (   (X < Global._playerObject.transform.localPosition.x && v.x < 0) 
					|| (X > Global._playerObject.transform.localPosition.x && v.x > 0))
				{
					v.x = -v.x;
				}
				if (   (Y < Global._playerObject.transform.localPosition.y && v.y < 0) 
					|| (Y > Global._playerObject.transform.localPosition.y && v.y > 0))
				{
					v.y = -v.y;
				}
				SetVelocityXY(v.x, v.y);
			}
			break;
		}
		case 11:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 12:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
				// Adds a spin along with the new heading.
				RigidBody.angularVelocity = 200;
			}
			break;
		}
		case 13:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 14:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 15:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 16:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 17:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);

				// Enlarges the collider while the body stretches to double height and back;
				// completeScaleShadow restores it when the second tween ends.
				this.GetComponent<CircleCollider2D>().radius = _radius * 1.3f;
				iTween.Stop(gameObject, "scale");
				iTweenExtention.SerialPlay(gameObject,
				                           (iTweenAction)iTween.ScaleTo, iTween.Hash("scale", new Vector3(_scaleX * 1.0f, _scaleY * 2.0f, 1), "time", 0.3f,"easeType", "easeOutQuad"),
				                           (iTweenAction)iTween.ScaleTo, iTween.Hash("scale", new Vector3(_scaleX, _scaleY, 1), "time", 0.3f, "oncomplete", "completeScaleShadow", "oncompletetarget", gameObject, "easeType", "easeInQuad"));
			}
			break;
		}
		case 18:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd * 2;
				v.y = Util.SinEx(dir) * spd * 2;
				iTween.Stop(gameObject, "move");
				// Same tween as type 9 but twice spd away and accelerating toward the end.
				iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(gameObject.transform.position.x + v.x, gameObject.transform.position.y + v.y, gameObject.transform.position.z), "time", 1.5f, "oncomplete", "completeMove", "oncompletetarget", gameObject,  "easeType", "easeInQuart"));
			}
			break;
		}
		case 19:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 20:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 21:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 22:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 23:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 24:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 25:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 26:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 27:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd / 2;
				v.y = Util.SinEx(dir) * spd / 2;
				// Steers back toward a fixed x and toward home Y instead of toward the player, at
				// half speed.
				if (   (X < -0.1022945f && v.x < 0) 
					|| (X > -0.1022945f && v.x > 0))
				{
					v.x = -v.x;
				}
				if (   (Y < _kokyouY && v.y < 0) 
					|| (Y > _kokyouY && v.y > 0))
				{
					v.y = -v.y;
				}
				SetVelocityXY(v.x, v.y);
			}
			break;
		}
		case 28:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 29:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 30:
		{
			if (Random.Range(0,40) == 0)
			{
				// Half the time the enemy stops and shakes in place for half a second, with
				// amplitude tied to its speed.
				if (Random.Range(0,2) == 0)
				{
					SetVelocity(0, 0);
					iTween.Stop(gameObject, "shake");
					iTween.ShakePosition(gameObject, iTween.Hash("x", spd/10, "y", spd/10, "time", 0.5f));
				}
				else
				{
					dir = Random.Range(-180f,180f);
					SetVelocity(dir, spd);
				}
			}
			break;
		}
		case 31:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 32:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 33:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd;
				// Only the horizontal part of the heading is used, so this type moves sideways.
				SetVelocityXY(v.x, 0);
			}
			break;
		}
		case 34:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 35:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				Vector2 v;
				v.x = Util.CosEx(dir) * spd;
				v.y = Util.SinEx(dir) * spd;
				if (   (X < Global._playerObject.transform.localPosition.x && v.x < 0) 
					|| (X > Global._playerObject.transform.localPosition.x && v.x > 0))
				{
					// Like type 10, but each axis that points away from the player is flipped only
					// half the time.
					if (Random.Range(0,2) == 0)
					{
						v.x = -v.x;
					}
				}
				if (   (Y < Global._playerObject.transform.localPosition.y && v.y < 0) 
					|| (Y > Global._playerObject.transform.localPosition.y && v.y > 0))
				{
					if (Random.Range(0,2) == 0)
					{
						v.y = -v.y;
					}
				}
				SetVelocityXY(v.x, v.y);
			}
			break;
		}
		case 36:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 37:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
				float angle;
				// Tilts 30 degrees left or right and eases back to upright.
				if (Random.Range(0,2) == 0)
				{
					angle = 30;
				}
				else
				{
					angle = -30;
				}
				iTween.Stop(gameObject, "rotate");
				iTweenExtention.SerialPlay(gameObject,
				                           (iTweenAction)iTween.RotateTo, iTween.Hash("rotation", new Vector3(0, 0, angle), "time", 0.3f, "easeType", "easeOutQuad"),
				                           (iTweenAction)iTween.RotateTo, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.3f, "easeType", "easeInQuad"));
			}
			break;
		}
		case 38:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 39:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		case 40:
		{
			if (Random.Range(0,40) == 0)
			{
				dir = Random.Range(-180f,180f);
				SetVelocity(dir, spd);
			}
			break;
		}
		// Unknown type numbers get no new motion.
		default:
		{
			break;
		}
		}
		// During dash, with player select 0, motion is slowed by up to 70%. Example: DashLV
		// 50000000 gives a rate of 1 - 0.7 * 0.5 = 0.65.
		if(Global.saveData.DashStatus == 1 && Global.saveData.PlayerSelect == 0)
		{
			float x = Global.saveData.DashLV;
			if (x > 100000000)
			{
				x = 100000000;
			}
			SetVelocityRate(1 - 0.7f * x / 100000000);
		}
		else
		{
			SetVelocityRate(1);
		}


		// Clamps to the horizontal range of ±1.6, stopping any move tween so it cannot push the
		// enemy back out.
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
		
		// Keeps the enemy within 2 units of its home Y, again ending any move tween.
		if (Y > _kokyouY + 2)
		{
			iTween.Stop(gameObject, "move");
			Y = _kokyouY + 2;
		}
		else if (Y < _kokyouY - 2)
		{
			iTween.Stop(gameObject, "move");
			Y = _kokyouY - 2;
		}
	}
	
	
	/// <summary>
	/// Completion target of type 17's scale tween; returns the collider to its Init radius.
	/// </summary>
	public void completeScaleShadow()
	{
		this.GetComponent<CircleCollider2D>().radius = _radius;
	}
	
	/// <summary>
	/// Completion target of the move tweens in types 9 and 18.
	/// </summary>
	public void completeMove()
	{
		iTween.Stop(gameObject, "move");
	}
}
