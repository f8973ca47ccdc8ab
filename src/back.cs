using UnityEngine;

public class back : Token {

	public Sprite[] maps;

	void Awake(){
	}

	void OnEnable () {
	}

	// Use this for initialization
	void Start () {
		// Global.Stage indexes maps directly, so it must stay below maps.Length; the tutorial-skip
		// stage -1 (TitleMgr) shows the first map.
		SetSprite (maps[Mathf.Max(Global.Stage, 0)]);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate () {
		//if 停止中 end
		if (Global.PauseFlag) {
			return;
		}
	}
}
