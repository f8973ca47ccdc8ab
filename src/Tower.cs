using UnityEngine;

/// <summary>
/// A tower placed on the field, upgraded in range, fire rate and power.
/// </summary>
public class Tower : Token
{
	public enum eUpgrade
	{
		Range,
		Firerate,
		Power,
	}

	public static TokenMgr<Tower> parent;

	int _lvRange;
	int _lvFirerate;
	int _lvPower;

	public static Tower Add(float x, float y)
	{
		Tower t = parent.Add(x, y);
		if (t == null) {
			return null;
		}
		t._lvRange = 1;
		t._lvFirerate = 1;
		t._lvPower = 1;
		return t;
	}

	int Level(eUpgrade type)
	{
		switch (type) {
		case eUpgrade.Range:
			return _lvRange;
		case eUpgrade.Firerate:
			return _lvFirerate;
		default:
			return _lvPower;
		}
	}

	/// The price of the next level of that upgrade.
	public int GetCost(eUpgrade type)
	{
		return Cost.TowerUpgrade(type, Level(type));
	}

	public void Upgrade(eUpgrade type)
	{
		switch (type) {
		case eUpgrade.Range:
			_lvRange++;
			break;
		case eUpgrade.Firerate:
			_lvFirerate++;
			break;
		case eUpgrade.Power:
			_lvPower++;
			break;
		}
	}
}
