using UnityEngine;

/// <summary>
/// The mage in the cage. Once the cage is open, touching her opens the thank-you window; made a
/// friend, she walks off and the game goes on.
/// </summary>
public class RouyaMageController : Token
{
	public void WalkDown()
	{
		GetComponent<Animator>().SetInteger("Walk", 2);
	}

	/// The speed of her animation: 0 stands still in the cage.
	public void SetSpeed(float speed)
	{
		GetComponent<Animator>().speed = speed;
	}

	/// She joins the hero: walks down off the road, then the game goes back to play.
	public void MakingFriend()
	{
		Return();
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
		if (FreedAndTouched(other)) {
			Global.Pause();
			GameObject.Find("ThankYouMageMgr").GetComponent<ThankYouMageMgr>().OpenThankYouMage();
		}
	}
}
