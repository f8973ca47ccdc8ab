using UnityEngine;

/// <summary>
/// The princess in the cage. Once the cage is open, touching her opens the thank-you window;
/// sent away, she comes back after a count of seconds.
/// </summary>
public class PrincessController : Token
{
	float _exitCount;
	float _homeX;

	/// Walks down to the castle with the hero.
	public void GoCastle()
	{
		GetComponent<Animator>().SetInteger("Walk", 2);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(X, Y - 2.4f, 0), "time", 1f, "easeType", "linear"));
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

	void OnTriggerEnter2D(Collider2D other)
	{
		if (GameMgr._state != GameMgr.eState.Main || !transform.Find("thankYou").gameObject.activeSelf) {
			return;
		}
		string layerName = LayerMask.LayerToName(other.gameObject.layer);
		if (layerName == "Player" || layerName == "PlayerMage") {
			Global.Pause();
			GameObject.Find("ThankYouMgr").GetComponent<ThankYouMgr>().OpenThankYou();
		}
	}
}
