/*
 * Drives the first selectable character. It restores its height and the camera from the save data.
 * Each physics step it steers toward the cursor, picks a walk animation from the heading, writes
 * the reached height back to the save data, drags the camera with a dead zone and moves the map
 * background when height thresholds are crossed. Fly and GoCastle start iTween animations whose
 * completion callbacks, complete and completeGoCastle, set GameMgr._state to the next fade-out
 * state. The saved height, best height and MapNo are shared with PlayerMageController, which runs
 * the same loop when the other character is selected.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class PlayerController : Token {

	/// <summary>
	/// Cached in Start. FixedUpdate sets its Walk integer and speed, Fly pauses it and complete
	/// resumes it.
	/// </summary>
	private Animator m_player;
	/// <summary>
	/// Target that FixedUpdate steers toward, looked up by the scene object name Cursor, so Start
	/// fails if no such object exists.
	/// </summary>
	private Token _cursor;
	private GameObject _back;

	/// <summary>
	/// The saved Distance is stored as height plus 0.3, so subtracting 0.3 here restores the
	/// position FixedUpdate last recorded. The camera gets that value clamped at -8, the same clamp
	/// FixedUpdate uses.
	/// </summary>
	private void Start() {
		m_player       = GetComponent<Animator>();
		_cursor    = GameObject.Find("Cursor").GetComponent<Cursor>();
		_back	   = GameObject.Find("back");
		
		// y座標セーブデータから移行 
		GetComponent<Transform>().position = new Vector3(GetComponent<Transform>().position.x,
															Global.saveData.Distance-0.3f,
															GetComponent<Transform>().position.z);
		
		// 移動距離y座標移行
		float y = GetComponent<Transform>().position.y+0.3f;
		if(y<-8f){
			y=-8f;
		}
		if(Global.saveData.DemoFlag == false){
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,
															y,
															-10f);
		}
		
		// マップベース画像のy座標セット
		_back.transform.position = new Vector3(0, 153.6f*(Global.saveData.MapNo-1), 0f);
		
		// 戦の曲の補正(プレイヤー拡大表示)
		if(Global.saveData.WarSongStatus == 1){
			// The boost applies only while its end time is still ahead. The size is LV*0.05+1, so
			// LV 20 gives 2.0; sizeChange caps it at 5, and time 0 applies it at once to the
			// player and both auras.
			DateTime now = DateTime.Now;
			if(Global.saveData.WarSongEffectEndTime > now){
				sizeChange(Global.saveData.WarSongLV * 0.05f + 1f, 0f);
				// The text color changes only when this character is the selected one.
				if(Global.saveData.PlayerSelect == 0){
					GameObject.Find("TextStr").GetComponent<UnityEngine.UI.Text>().color
						= new Color((float)77/255, (float)253/255, (float)120/255);
				}
			}
		}
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		// When both characters are below x -1000, neither is on the field, so the selected one is
		// put back at x 0.
		if(transform.position.x < -1000 && Global.saveData.PlayerSelect == 0){
			if(GameMgr._playerMageController.transform.position.x < -1000){
				Debug.Log("brave x < -1000");
				// 回復する
			   	transform.position = new Vector3(0f, transform.position.y, transform.position.z);
			}
		}
		
		// Returns early while paused, while parked at exactly x -10000, or while the other
		// character is selected, so only the selected character moves and records height.
		if(Global.PauseFlag    ||
				transform.position.x == -10000f ||
			   	(
			   		Global.saveData.PlayerSelect != 0
			   	) 			){
			return;
		}
		
		float distance = Util.DistanceBetween(this, _cursor);
		// Three bands: beyond 1000 all movement stops, between 0.1 and 1000 it moves at full
		// speed, and within 0.1 it keeps the heading with zero speed.
		if(distance < 1000f){
			if(distance > 0.1f){
				float angle = Util.AngleBetween(this, _cursor);
				// The sonic object turns with the heading, offset by -90.
				GameMgr._playerSonic.transform.eulerAngles = new Vector3(0, 0, angle-90);
				float v;
				if(Global.saveData.DashStatus == 1){
					float dashLV = Global.saveData.DashLV;
					// The dash multiplier is 1 + LV*4/50 with LV capped at 50, so LV 25 gives 3x
					// and LV 50 or more gives 5x.
					if(dashLV > 50){
						dashLV = 50;
					}
					v = (Global.GetPlayerSpd300() * (1 + ((dashLV * 4) / 50)));
				}
				else{
					v = Global.GetPlayerSpd300();
				}
				// Speed is capped at 1000 and then divided by 100, so SetVelocity never gets more
				// than 10.
				if(v > 1000){
					v = 1000;
				}
				SetVelocity(angle, v/100f);
				// The heading picks Walk: 2 for -135 to -45, 0 for 45 to 135, 3 at or beyond ±135,
				// and 1 for the range around 0.
				if (-135 < angle && angle < -45) {
					m_player.speed = 1;
					m_player.SetInteger ("Walk", 2);
				} 
				else if(45 < angle && angle < 135){
					m_player.speed = 1;
					m_player.SetInteger("Walk", 0);
				}
				else if(angle >= 135 || angle <= -135){
					m_player.speed = 1;
					m_player.SetInteger("Walk", 3);
				}
				else{
					m_player.speed = 1;
					m_player.SetInteger ("Walk", 1);
				}
			}
			else{
				float angle = Util.AngleBetween(this, _cursor);
				SetVelocity(angle, 0);
			}
			
		}
		else{
			SetVelocity (0f, 0f);
		}
		
		// The recorded height is y plus 0.3 and never goes below -8. The best height only ever
		// rises.
		float pos_y = transform.position.y+0.3f;
		if(pos_y<-8f){
			pos_y=-8f;
		}
		Global.saveData.Distance = pos_y;
		
		if(Global.saveData.DistanceRecBest < pos_y){
			Global.saveData.DistanceRecBest = pos_y;
		}
		
		// The camera follows only outside the game-over, castle-ending and loading states. It has
		// a 0.3 dead zone and moves just enough to keep the recorded height within 0.3 of its own
		// y.
		if(	GameMgr._state != GameMgr.eState.GameoverFlying &&
			GameMgr._state != GameMgr.eState.GameoverFadeOut &&
			GameMgr._state != GameMgr.eState.GameoverFadeOuting &&
				GameMgr._state != GameMgr.eState.CongratulationsGoingCastle &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOut &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOuting &&
			GameMgr._state != GameMgr.eState.Loading){
			if(Camera.main.transform.position.y+0.3f < pos_y){	// 移動距離y座標移行
				Camera.main.transform.position = new Vector3(	Camera.main.transform.position.x,
																pos_y - 0.3f,
																-10f);
			}
			else if(Camera.main.transform.position.y-0.3f > pos_y){// 移動距離y座標移行
				Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,
																pos_y + 0.3f,
																-10f);
			}
		}

		// フィールド画面遷移
		if(pos_y > 153.6f*Global.saveData.MapNo+19.2f-2){	// 2上る
			// With MapNo 1 the map advances above 170.8 (153.6+19.2-2). With MapNo 2 it returns
			// only below 168.4 (153.6+19.2-4.4), so the gap stops it flipping each step. MapNo
			// changes by at most one per call, and the background moves only outside the ending
			// states.
			Global.saveData.MapNo++;
			if(
				GameMgr._state != GameMgr.eState.GameoverFlying &&
				GameMgr._state != GameMgr.eState.GameoverFadeOut &&
			   GameMgr._state != GameMgr.eState.GameoverFadeOuting &&
			   	GameMgr._state != GameMgr.eState.CongratulationsGoingCastle &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOut &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOuting	
			){
				_back.transform.position = new Vector3(0, 153.6f*(Global.saveData.MapNo-1), 0f);
			}
		}
		else if(pos_y < 153.6f*(Global.saveData.MapNo-1)+19.2f-4.4f && Global.saveData.MapNo > 1){	// 4.4下る
			// MapNo never drops below 1, because this branch requires MapNo above 1.
			Global.saveData.MapNo--;
			if(
				GameMgr._state != GameMgr.eState.GameoverFlying &&
				GameMgr._state != GameMgr.eState.GameoverFadeOut &&
			   GameMgr._state != GameMgr.eState.GameoverFadeOuting &&
			   	GameMgr._state != GameMgr.eState.CongratulationsGoingCastle &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOut &&
				GameMgr._state != GameMgr.eState.CongratulationsFadeOuting
			){
				_back.transform.position = new Vector3(0, 153.6f*(Global.saveData.MapNo-1), 0f);
			}
		}
	}
	
	/// <summary>
	/// Random.Range(0,2) returns 0 or 1, so the spin ends at -160 or 160.
	/// </summary>
	public void Fly(){
		m_player.speed = 0f;
		
		iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(0,0,-160+320*UnityEngine.Random.Range(0,2)),
												"time",0.6f,
												"easeType","easeOutQuad"));
		// Under the war song the enlarged size is multiplied by 1.5 and the drop grows with it: lv
		// 3 gives scale 4.5 and a fall of 2*(1+1) = 4.
		if(Global.saveData.WarSongStatus == 1){
			float lv = Global.saveData.WarSongLV * 0.05f + 1f;
			if(lv > 5f){
				lv = 5f;
			}
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"scale",new Vector3(lv * 1.5f,lv * 1.5f,1),
					"time",0.6f,
					"easeType","easeOutQuad"
				)
			);
			iTween.MoveTo(
				gameObject,
				iTween.Hash(
					"position",new Vector3(gameObject.transform.position.x,
											gameObject.transform.position.y-2 * (1 + ((lv-1)/2.0f)),
											gameObject.transform.position.z),
					"time",1f,
					"oncomplete", "complete", 
					"oncompletetarget", gameObject,
					"easeType","easeOutQuad"
				)
			);
		}
		else{
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"scale",new Vector3(1.5f,1.5f,1),
					"time",0.6f,
					"easeType","easeOutQuad"
				)
			);
			iTween.MoveTo(
				gameObject,
				iTween.Hash(
					"position",new Vector3(gameObject.transform.position.x,
											gameObject.transform.position.y-2,
											gameObject.transform.position.z),
					"time",1f,
					"oncomplete", "complete", 
					"oncompletetarget", gameObject,
					"easeType","easeOutQuad"
				)
			);
		}
		
	}
	
	/// <summary>
	/// Called when the Fly MoveTo ends. It stops every tween type, restores the size used during
	/// play and hands control to GameoverFadeOut.
	/// </summary>
	public void complete(){
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
		if(Global.saveData.WarSongStatus == 1){
			float lv = Global.saveData.WarSongLV * 0.05f + 1f;
			if(lv > 5f){
				lv = 5f;
			}
			Scale = lv;
		}
		else{
			Scale = 1f;
		}
		m_player.speed = 1f;
		GameMgr._state = GameMgr.eState.GameoverFadeOut;
	}

	public void AngleReset(){
		Angle = 0f;
	}

	public void WalkUp(){
		m_player.SetInteger ("Walk", 0);
	}

	public int GetWalkDirection(){
		return GetComponent<Animator>().GetInteger("Walk");
	}
	
	public void SetWalkDirection(int dir){
		GetComponent<Animator>().SetInteger("Walk", dir);
	}
	
	/// <summary>
	/// Walks 2.4 downward in one second with Walk 2 and the sonic object turned to -180.
	/// completeGoCastle then resets both and advances to CongratulationsFadeOut.
	/// </summary>
	public void GoCastle(){
		m_player.SetInteger ("Walk", 2);
		GameMgr._playerSonic.transform.eulerAngles = new Vector3(0, 0, -180);
		iTween.MoveTo(
			gameObject,
			iTween.Hash(
				"position",new Vector3(gameObject.transform.position.x,
										gameObject.transform.position.y-2.4f,
										gameObject.transform.position.z),
				"time",1f,
				"oncomplete", "completeGoCastle", 
				"oncompletetarget", gameObject,
				"easeType","linear"
			)
		);	// 2.4 = 20 * 0.12
	}
	
	public void completeGoCastle(){
		iTween.Stop(gameObject, "move");
		m_player.SetInteger ("Walk", 0);
		GameMgr._playerSonic.transform.eulerAngles = new Vector3(0, 0, 0);
		GameMgr._state = GameMgr.eState.CongratulationsFadeOut;
	}
	
	/// <summary>
	/// Sizes above 5 are capped. Time 0 sets the scale at once; otherwise the player and both auras
	/// ease to it. The player keeps z at 1, while the auras scale on all three axes.
	/// </summary>
	public void sizeChange(float size, float time = 0.1f){
		if(size > 5f){
			size = 5f;
		}
		if(time == 0){
			gameObject.transform.localScale = new Vector3(size,size,1);
			GameMgr._auraOrange.transform.localScale = new Vector3(size,size,size);
			GameMgr._auraPurple.transform.localScale = new Vector3(size,size,size);
		}
		else{
			iTween.ScaleTo(
				gameObject,
				iTween.Hash(
					"scale",new Vector3(size,size,1),
					"time",time,
					"easeType","easeOutQuad"
				)
			);
			iTween.ScaleTo(
				GameMgr._auraOrange,
				iTween.Hash(
					"scale",new Vector3(size,size,size),
					"time",time,
					"easeType","easeOutQuad"
				)
			);
			iTween.ScaleTo(
				GameMgr._auraPurple,
				iTween.Hash(
					"scale",new Vector3(size,size,size),
					"time",time,
					"easeType","easeOutQuad"
				)
			);
		}
	}
	
	/// <summary>
	/// Stops the same five tween types as complete, without touching scale, the animator or the
	/// state.
	/// </summary>
	public void iTweenStop(){
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
	}
	
	/// <summary>
	/// Acts only in the Main state. Contact with a layer E or Boss object is forwarded to that
	/// object's handler, so the object must carry the matching component.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other) {
		if(GameMgr._state != GameMgr.eState.Main){
			return;
		}

		string name = LayerMask.LayerToName(other.gameObject.layer);
		if (name == "E") {
			other.gameObject.GetComponent<EnemyMonsterBase>().OnTriggerEnter2DMine(gameObject);
		}
		else if (name == "Boss") {
			other.gameObject.GetComponent<BossMonster>().OnTriggerEnter2DMine(gameObject);
		}
	}
}
