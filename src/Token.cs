using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's sprites: a world position, a velocity on its Rigidbody2D, a look on its
/// SpriteRenderer, and a place in a TokenMgr pool (Vanish gives it back).
/// </summary>
public class Token : MonoBehaviour
{
	bool _exists;
	Vector2 _baseVelocity;
	float _homeX;

	public bool Exists { get { return _exists; } }

	public float X {
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, transform.position.y, transform.position.z); }
	}

	public float Y {
		get { return transform.position.y; }
		set { transform.position = new Vector3(transform.position.x, value, transform.position.z); }
	}

	public Rigidbody2D RigidBody { get { return GetComponent<Rigidbody2D>(); } }

	public SpriteRenderer Renderer { get { return GetComponent<SpriteRenderer>(); } }

	/// Velocity from an angle in degrees (0 = right, 90 = up) and a speed.
	public void SetVelocity(float direction, float speed)
	{
		SetVelocityXY(Util.CosEx(direction) * speed, Util.SinEx(direction) * speed);
	}

	public void SetVelocityXY(float vx, float vy)
	{
		_baseVelocity = new Vector2(vx, vy);
		RigidBody.velocity = _baseVelocity;
	}

	/// Scales the velocity last set, so it can be called every step.
	public void SetVelocityRate(float rate)
	{
		RigidBody.velocity = _baseVelocity * rate;
	}

	public void MulVelocity(float d)
	{
		_baseVelocity = _baseVelocity * d;
		RigidBody.velocity = RigidBody.velocity * d;
	}

	/// The direction of the velocity in degrees.
	public float Direction {
		get {
			Vector2 v = RigidBody.velocity;
			return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		}
	}

	public float Angle {
		get { return transform.eulerAngles.z; }
		set { transform.eulerAngles = new Vector3(0, 0, value); }
	}

	public float Scale {
		set { SetScale(value, value); }
	}

	public void SetScale(float x, float y)
	{
		transform.localScale = new Vector3(x, y, 1);
	}

	public void SetColor(float r, float g, float b)
	{
		Renderer.color = new Color(r, g, b, Renderer.color.a);
	}

	public void SetSprite(Sprite sprite)
	{
		Renderer.sprite = sprite;
	}

	public bool Visible {
		get { return Renderer.enabled; }
		set { Renderer.enabled = value; }
	}

	public int SortingOrder {
		set { Renderer.sortingOrder = value; }
	}

	public Vector2 GetPosition()
	{
		return new Vector2(X, Y);
	}

	/// Shows the character at x,y.
	public void Show(float x, float y)
	{
		gameObject.SetActive(true);
		X = x;
		Y = y;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}

	/// The character leaves the road and comes back where it stood after that many seconds.
	public void SetExitCount(int seconds)
	{
		_homeX = X;
		X = 10000f;
		StartCoroutine(ComeBack(seconds));
	}

	IEnumerator ComeBack(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		X = _homeX;
	}

	/// Whether a hero touches this character in play once its cage is open (its thankYou shows).
	protected bool FreedAndTouched(Collider2D other)
	{
		if (GameMgr._state != GameMgr.eState.Main || !transform.Find("thankYou").gameObject.activeSelf) {
			return false;
		}
		string layerName = LayerMask.LayerToName(other.gameObject.layer);
		return layerName == "Player" || layerName == "PlayerMage";
	}

	/// Back at once from being away.
	protected void Return()
	{
		if (X == 10000f) {
			X = _homeX;
		}
	}

	/// Takes it out of play and gives it back to its pool.
	public virtual void Vanish()
	{
		_exists = false;
		RigidBody.velocity = Vector2.zero;
		gameObject.SetActive(false);
	}

	/// Brings a pooled one back into play at x,y.
	public void Revive(float x, float y)
	{
		_exists = true;
		transform.position = new Vector3(x, y, transform.position.z);
		gameObject.SetActive(true);
		Visible = true;
	}
}
