using UnityEngine;

public class back : Token {

	public Sprite[] maps;

	void Awake(){
	}

	void OnEnable () {
	}

	// Use this for initialization
	void Start () {
		// Global.Stage indexes maps directly, so it must stay below maps.Length.
		SetSprite (maps[Global.Stage]);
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
