using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of copies of the prefab of that name in Resources, all made up front.
/// </summary>
public class TokenMgr<T> where T : Token
{
	List<T> _objs = new List<T>();

	public TokenMgr(string prefabName, int size)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		for (int i = 0; i < size; i++) {
			GameObject obj = Object.Instantiate(prefab);
			obj.SetActive(false);
			_objs.Add(obj.GetComponent<T>());
		}
	}

	/// Revives a free one at x,y moving at that angle and speed; null when all are in use.
	public T Add(float x, float y, float direction = 0, float speed = 0)
	{
		foreach (T obj in _objs) {
			if (obj.Exists) {
				continue;
			}
			obj.Revive(x, y);
			obj.SetVelocity(direction, speed);
			return obj;
		}
		return null;
	}

	/// The number in play.
	public int Count()
	{
		int n = 0;
		foreach (T obj in _objs) {
			if (obj.Exists) {
				n++;
			}
		}
		return n;
	}
}
