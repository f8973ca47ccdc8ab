using UnityEngine;

/// <summary>
/// The princess in the cage. Once the cage is open, touching her opens the thank-you window.
/// </summary>
public class PrincessController : Token
{
	/// Walks down to the castle with the hero.
	public void GoCastle()
	{
		Return();
		GetComponent<Animator>().SetInteger("Walk", 2);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(X, Y - 2.4f, 0), "time", 1f, "easeType", "linear"));
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (FreedAndTouched(other)) {
			Global.Pause();
			GameObject.Find("ThankYouMgr").GetComponent<ThankYouMgr>().OpenThankYou();
		}
	}
}
