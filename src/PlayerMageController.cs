/*
 * Drives the second selectable character with the same cursor following, height recording, camera
 * and map logic as PlayerController, running only when PlayerSelect is 1. It also shows up to two
 * child copies whose offset from the mage scales with avatarMageRate, a 0 to 1 value eased by
 * iTween through ChangeAvatarMageRate. For the hidden art effect it fades its own alpha through
 * ChangeAlphaHiddenArt. Both fades are value tweens on the same object, so starting one stops the
 * other, and iTweenStop and complete stop them too. Fly and GoCastle end by setting GameMgr._state
 * to a fade-out state.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class PlayerMageController : Token {

	private Animator m_playerMage;
	/// <summary>
	/// Animators of the two child copies. Their Walk value is copied from the mage on each step
	/// they are shown.
	/// </summary>
	private Animator m_avatarMageRightUp;
	private Animator m_avatarMageLeftUp;
	
	private Token _cursor;
	private GameObject _back;
	
	/// <summary>
	/// 0 keeps the copies hidden and 1 puts them at the full 0.5 offset. Only Start and
	/// ChangeAvatarMageRate set it.
	/// </summary>
	private float avatarMageRate;
	/// <summary>
	/// Set once a fade-out starts, so repeated AvatarMageRateOff calls do not restart it.
	/// AvatarMageRateOn clears it.
	/// </summary>
	private bool avatarMageRateOffFlag;

	/// <summary>
	/// Position, camera and background are restored as in PlayerController. The copies and the
	/// translucency start in their final state, without tweening, when the saved effect end times
	/// are still ahead.
	/// </summary>
	private void Start() {
		m_playerMage       = GetComponent<Animator>();
		m_avatarMageRightUp = transform.Find("AvatarMageRightUp").GetComponent<Animator>();
		m_avatarMageLeftUp  = transform.Find("AvatarMageLeftUp").GetComponent<Animator>();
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
		
		// 複製魔法使いの初期化
		avatarMageRate = 0f;
		// The copies start at full offset only while the avatar effect has not expired.
		if(Global.saveData.AvatarStatus == 1){
			DateTime now = DateTime.Now;
			if(Global.saveData.AvatarEffectEndTime > now){
				avatarMageRate = 1f;
			}
		}
		
		avatarMageRateOffFlag = false;
		// Hidden art sets alpha 0.45 at once; otherwise the sprite keeps its current alpha.
		if(Global.saveData.HiddenArtStatus == 1){
			DateTime now = DateTime.Now;
			if(Global.saveData.HiddenArtEffectEndTime > now){
				ChangeAlphaHiddenArt(0.45f);
			}
		}
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		// Same recovery as the other controller with the roles swapped: the mage returns to x 0
		// only when it is selected and both characters are below -1000.
		if(transform.position.x < -1000 && Global.saveData.PlayerSelect == 1){
			if(GameMgr._playerController.transform.position.x < -1000){
				Debug.Log("mage x < -1000");
				// 回復する
			   	transform.position = new Vector3(0f, transform.position.y, transform.position.z);
			}
		}
		
		// Returns early while paused, while parked at x -10000, or while the other character is
		// selected.
		if(Global.PauseFlag    ||
				transform.position.x == -10000f ||
			   	(
			   		Global.saveData.PlayerSelect != 1
			   	) 			){
			return;
		}
		
		float distance = Util.DistanceBetween(this, _cursor);
		if(distance < 1000f){
			if(distance > 0.1f){
				float angle = Util.AngleBetween(this, _cursor);
				float v;
				// Mage speed has no dash multiplier. It is capped at 1000 and divided by 100 as
				// for the other character.
				v = Global.GetPlayerMageSpd300();
				if(v > 1000){
					v = 1000;
				}
				SetVelocity(angle, v/100f);
				// Same heading-to-Walk mapping as PlayerController: 2, 0, 3, and 1 for the range
				// around zero.
				if (-135 < angle && angle < -45) {
					m_playerMage.speed = 1;
					m_playerMage.SetInteger ("Walk", 2);
				} 
				else if(45 < angle && angle < 135){
					m_playerMage.speed = 1;
					m_playerMage.SetInteger("Walk", 0);
				}
				else if(angle >= 135 || angle <= -135){
					m_playerMage.speed = 1;
					m_playerMage.SetInteger("Walk", 3);
				}
				else{
					m_playerMage.speed = 1;
					m_playerMage.SetInteger ("Walk", 1);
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
		
		// The copies follow only while the avatar status is 1 and the rate is above 0. The offset
		// is 0.5 times the rate, so rate 0.5 puts the right copy at (0.25, 0.25). The left copy
		// needs AvatarLV of at least 300, and a hidden copy is moved to local x -20000.
		if(Global.saveData.AvatarStatus == 1 && avatarMageRate > 0f){
			Transform avatarMageRightUp = transform.Find("AvatarMageRightUp");
			avatarMageRightUp.transform.localPosition 
				= new Vector3(0.5f*avatarMageRate, 0.5f*avatarMageRate, 0f);
			// The copies take the Walk value the mage chose earlier in this step.
			m_avatarMageRightUp.SetInteger("Walk", m_playerMage.GetInteger("Walk"));
			if(Global.saveData.AvatarLV >= 300){
				Transform avatarMageLeftUp = transform.Find("AvatarMageLeftUp");
				avatarMageLeftUp.transform.localPosition 
					= new Vector3(-0.5f*avatarMageRate, 0.5f*avatarMageRate, 0.0f);
				m_avatarMageLeftUp.SetInteger("Walk", m_playerMage.GetInteger("Walk"));
			}
			else{
				transform.Find("AvatarMageLeftUp").transform.localPosition 
					= new Vector3(-20000, 0, 0.0f);
			}
		}
		else{
			transform.Find("AvatarMageRightUp").transform.localPosition 
					= new Vector3(-20000, 0, 0.0f);
			transform.Find("AvatarMageLeftUp").transform.localPosition 
					= new Vector3(-20000, 0, 0.0f);
		}
		
		// Height recording, camera follow and map switching below use PlayerController's
		// thresholds: with MapNo 1 the map advances above 170.8, and with MapNo 2 it returns below
		// 168.4.
		float pos_y = transform.position.y+0.3f;
		if(pos_y<-8f){
			pos_y=-8f;
		}
		Global.saveData.Distance = pos_y;
		
		if(Global.saveData.DistanceRecBest < pos_y){
			Global.saveData.DistanceRecBest = pos_y;
		}
		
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
	/// Same layout as the follow block in FixedUpdate, but at the full 0.5 offset whatever
	/// avatarMageRate is, so the copies show at once. The next FixedUpdate that gets past its early
	/// return applies the rate again and hides them if it is still 0.
	/// </summary>
	public void AvatarMageDisp(){
		if(Global.saveData.AvatarStatus == 1){
				Transform avatarMageRightUp = transform.Find("AvatarMageRightUp");
				avatarMageRightUp.transform.localPosition 
					= new Vector3(0.5f, 0.5f, 0f);
				m_avatarMageRightUp.SetInteger("Walk", m_playerMage.GetInteger("Walk"));
				if(Global.saveData.AvatarLV >= 300){
					Transform avatarMageLeftUp = transform.Find("AvatarMageLeftUp");
					avatarMageLeftUp.transform.localPosition 
						= new Vector3(-0.5f, 0.5f, 0.0f);
					m_avatarMageLeftUp.SetInteger("Walk", m_playerMage.GetInteger("Walk"));
				}
				else{
					transform.Find("AvatarMageLeftUp").transform.localPosition 
						= new Vector3(-20000, 0, 0.0f);
				}
			}
			else{
				transform.Find("AvatarMageRightUp").transform.localPosition 
						= new Vector3(-20000, 0, 0.0f);
				transform.Find("AvatarMageLeftUp").transform.localPosition 
						= new Vector3(-20000, 0, 0.0f);
			}
	}
	
	/// <summary>
	/// There is no war song branch here: the scale always goes to 1.5 and the drop is 2. The spin
	/// ends at -160 or 160.
	/// </summary>
	public void Fly(){
		m_playerMage.speed = 0f;
		
		iTween.RotateTo(gameObject,iTween.Hash("rotation",new Vector3(0,0,-160+320*UnityEngine.Random.Range(0,2)),
												"time",0.6f,
												"easeType","easeOutQuad"));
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
	
	/// <summary>
	/// Completion callback of the Fly move. Stopping all five tween types also ends any avatar or
	/// hidden art fade in progress. Then the scale returns to 1 and the state moves to
	/// GameoverFadeOut.
	/// </summary>
	public void complete(){
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
		Scale = 1f;
		m_playerMage.speed = 1f;
		GameMgr._state = GameMgr.eState.GameoverFadeOut;
	}

	public void AngleReset(){
		Angle = 0f;
	}

	public void WalkUp(){
		m_playerMage.SetInteger ("Walk", 0);
	}

	public int GetWalkDirection(){
		return GetComponent<Animator>().GetInteger("Walk");
	}
	
	public void SetWalkDirection(int dir){
		GetComponent<Animator>().SetInteger("Walk", dir);
	}
	
	/// <summary>
	/// Moves 2.4 down in one second. Unlike PlayerController, no sonic object is turned.
	/// </summary>
	public void GoCastle(){
		m_playerMage.SetInteger ("Walk", 2);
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
		m_playerMage.SetInteger ("Walk", 0);
		GameMgr._state = GameMgr.eState.CongratulationsFadeOut;
	}
	
	/// <summary>
	/// Caps the size at 5 and scales only the mage, with no auras.
	/// </summary>
	public void sizeChange(float size, float time = 0.1f){
		if(size > 5f){
			size = 5f;
		}
		if(time == 0){
			gameObject.transform.localScale = new Vector3(size,size,1);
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
		}
	}
	
	public void iTweenStop(){
		iTween.Stop(gameObject, "move");
		iTween.Stop(gameObject, "scale");
		iTween.Stop(gameObject, "rotate");
		iTween.Stop(gameObject, "value");
		iTween.Stop(gameObject, "shake");
	}
	
	/// <summary>
	/// Eases avatarMageRate from 0 to 1 over 0.5 seconds, always starting from 0 even if a fade-out
	/// left it partway. Stopping value tweens first cancels that fade-out and any hidden art tween.
	/// </summary>
	public void AvatarMageRateOn(){
		avatarMageRateOffFlag = false;
		iTween.Stop(gameObject, "value");
		iTween.ValueTo(gameObject, 
				iTween.Hash("from", 0f, 
				            "to", 1.0f,
							"time", 0.5f, 
							"onupdate", "ChangeAvatarMageRate", 
							"onupdatetarget", gameObject,
							"easeType", "easeInOutCirc"));
	}
	
	/// <summary>
	/// Eases from 1 to 0 over one second. Once the flag is set, further calls do nothing until
	/// AvatarMageRateOn.
	/// </summary>
	public void AvatarMageRateOff(){
		if(!avatarMageRateOffFlag){
			avatarMageRateOffFlag = true;
			iTween.Stop(gameObject, "value");
			iTween.ValueTo(gameObject, 
					iTween.Hash("from", 1.0f, 
					            "to", 0f,
								"time", 1f, 
								"onupdate", "ChangeAvatarMageRate", 
								"onupdatetarget", gameObject,
								"easeType", "easeInOutCirc"));
		}
	}
	
	/// <summary>
	/// The onupdate target of the avatar tweens. FixedUpdate reads the new value on its next step.
	/// </summary>
	public void ChangeAvatarMageRate(float rate){
		avatarMageRate = rate;
	}
	
	/// <summary>
	/// Fades from the current alpha to 0.45 over 0.5 seconds. It stops any running value tween, an
	/// avatar fade included, which leaves avatarMageRate wherever it was.
	/// </summary>
	public void HiddenArtOn(){
		iTween.Stop(gameObject, "value");
		iTween.ValueTo(gameObject, 
				iTween.Hash("from", Renderer.color.a, 
				            "to", 0.45f,
							"time", 0.5f, 
							"onupdate", "ChangeAlphaHiddenArt", 
							"onupdatetarget", gameObject));
	}
	
	/// <summary>
	/// Fades back to alpha 1 over 0.5 seconds, starting from the current alpha so a half-finished
	/// fade-in carries on from where it stopped.
	/// </summary>
	public void HiddenArtOff(){
		iTween.Stop(gameObject, "value");
		iTween.ValueTo(gameObject, 
				iTween.Hash("from", Renderer.color.a, 
				            "to", 1.0f,
							"time", 0.5f, 
							"oncomplete", "completeHiddenArtOff", 
							"oncompletetarget", gameObject,
							"onupdate", "ChangeAlphaHiddenArt", 
							"onupdatetarget", gameObject));
	}
	
	/// <summary>
	/// Sets RGB to white along with the alpha, so any other color on the renderer is replaced.
	/// </summary>
	public void ChangeAlphaHiddenArt(float alpha){
		Renderer.color = new Color(1,1,1,alpha);
	}
	
	public void completeHiddenArtOff(){
	}
	
	/// <summary>
	/// Same forwarding as PlayerController: only in the Main state, and only for layers E and Boss.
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
