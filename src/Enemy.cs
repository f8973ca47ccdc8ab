using System.Collections.Generic;

/// <summary>
/// An enemy that follows a path of chips.
/// </summary>
public class Enemy : Token
{
	public static TokenMgr<Enemy> parent;

	List<Vec2D> _path;

	public static Enemy Add(List<Vec2D> path)
	{
		Enemy e = parent.Add(0, 0);
		if (e == null) {
			return null;
		}
		e._path = path;
		return e;
	}
}
