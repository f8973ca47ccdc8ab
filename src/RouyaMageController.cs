using UnityEngine;

/// <summary>
/// The mage in the cage. Once the cage is open, touching her opens the thank-you window; made a
/// friend, she walks off and the game goes on; sent away, she comes back after a count of seconds.
/// </summary>
public class RouyaMageController : Token
{
	float _exitCount;
	float _homeX;

	public void WalkDown()
	{
		GetComponent<Animator>().SetInteger("Walk", 2);
	}

	/// The speed of her animation: 0 stands still in the cage.
	public void SetSpeed(float speed)
	{
		GetComponent<Animator>().speed = speed;
	}

	/// Leaves the road and comes back after that many seconds.
	public void SetExitCount(int seconds)
	{
		_exitCount = seconds;
		_homeX = X;
		X = 10000f;
	}

	void Update()
	{
		if (_exitCount <= 0f || Global.PauseFlag) {
			return;
		}
		_exitCount -= Time.deltaTime;
		if (_exitCount <= 0f) {
			X = _homeX;
		}
	}

	/// She joins the hero: walks down off the road, then the game goes back to play.
	public void MakingFriend()
	{
		if (_exitCount > 0f) {
			_exitCount = 0f;
			X = _homeX;
		}
		WalkDown();
		SetSpeed(1f);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(X, Y - 2.4f, 0), "time", 1f,
			"oncomplete", "completeMakingFriend", "easeType", "linear"));
	}

	public void completeMakingFriend()
	{
		Hide();
		Global.TomeiPanelOff();
		GameMgr._state = GameMgr.eState.Main;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (GameMgr._state != GameMgr.eState.Main || !transform.Find("thankYou").gameObject.activeSelf) {
			return;
		}
		string layerName = LayerMask.LayerToName(other.gameObject.layer);
		if (layerName == "Player" || layerName == "PlayerMage") {
			Global.Pause();
			GameObject.Find("ThankYouMageMgr").GetComponent<ThankYouMageMgr>().OpenThankYouMage();
		}
	}
}
