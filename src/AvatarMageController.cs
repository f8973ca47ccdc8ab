/*
 * Forwards 2D trigger contacts during the Main state to the other object's handler, passing this
 * object, for layers named "E" or "Boss".
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AvatarMageController : Token
{
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	//当たり判定
	void OnTriggerEnter2D(Collider2D other)
	{
		if(GameMgr._state != GameMgr.eState.Main)return;
		
		// Holds the layer name of the other collider, not of this object.
		var myLayer = LayerMask.LayerToName(other.gameObject.layer);
		
		//自分は雑魚に当たったのであれば
		if(myLayer == "E")
		{
			other.gameObject.GetComponent<EnemyMonsterBase>().OnTriggerEnter2DMine(gameObject);
		}
		else if(myLayer == "Boss")
		{
			other.gameObject.GetComponent<BossMonster>().OnTriggerEnter2DMine(gameObject);
		}
	}
}
