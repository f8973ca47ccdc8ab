using UnityEngine;

/// <summary>
/// The point the player touches: the hero walks toward it, and a tower under it is selected.
/// </summary>
public class Cursor : Token
{
	GameObject _selObj;
	bool _placeable;

	public GameObject SelObj { get { return _selObj; } }

	public bool Placeable { get { return _placeable; } }

	/// Follows the touch; true when it is on the field. There is no chip layer to block it.
	public bool Proc(Layer2D layer)
	{
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		SetPos(p.x, p.y);
		SetSelObj();
		bool onField = Mathf.Abs(p.x) <= Field.GetWorldWidth() / 2;
		_placeable = onField && _selObj == null;
		return onField;
	}

	public void SetPos(float x, float y)
	{
		X = x;
		Y = y;
	}

	/// Selects the tower under the cursor, if there is one.
	public void SetSelObj()
	{
		Collider2D c = Physics2D.OverlapPoint(GetPosition(), 1 << LayerMask.NameToLayer("Tower"));
		_selObj = c == null ? null : c.gameObject;
	}
}
