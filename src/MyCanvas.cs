using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A UI canvas; its statics look up the named objects under the canvases, active or not.
/// </summary>
public class MyCanvas : MonoBehaviour
{
	static List<MyCanvas> _canvases = new List<MyCanvas>();

	void Awake()
	{
		_canvases.Add(this);
	}

	/// The named object under a canvas, even an inactive one; else the active one of that name.
	public static GameObject GetGameObject(string name)
	{
		_canvases.RemoveAll(c => c == null);
		foreach (MyCanvas canvas in _canvases) {
			Transform t = FindChild(canvas.transform, name);
			if (t != null) {
				return t.gameObject;
			}
		}
		return GameObject.Find(name);
	}

	static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild(i);
			if (child.gameObject.name == name) {
				return child;
			}
			Transform found = FindChild(child, name);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	public static T Find<T>(string name)
	{
		return GetGameObject(name).GetComponent<T>();
	}

	public static void SetActive(string name, bool b)
	{
		GetGameObject(name).SetActive(b);
	}
}
