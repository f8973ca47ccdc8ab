using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Put on an object that must stand still while the game is paused (the brave hero, the
/// monsters): Pause turns off its scripts, tweens and animation and holds its velocity; Resume
/// gives them back.
/// </summary>
public class Pauser : MonoBehaviour
{
	static List<Pauser> _targets = new List<Pauser>();

	Behaviour[] _paused;
	Vector2 _velocity;

	void Awake()
	{
		_targets.Add(this);
	}

	public static void Pause()
	{
		Pause(typeof(Pauser));
	}

	public static void Resume()
	{
		Resume(typeof(Pauser));
	}

	/// Pauses every live object that carries exactly that kind of pauser.
	protected static void Pause(Type type)
	{
		_targets.RemoveAll(t => t == null);
		foreach (Pauser t in _targets) {
			if (t.GetType() == type && t.gameObject.activeInHierarchy) {
				t.OnPause();
			}
		}
	}

	protected static void Resume(Type type)
	{
		_targets.RemoveAll(t => t == null);
		foreach (Pauser t in _targets) {
			if (t.GetType() == type) {
				t.OnResume();
			}
		}
	}

	void OnPause()
	{
		if (_paused != null) {
			return;
		}
		_paused = Array.FindAll(GetComponents<Behaviour>(), b => b.enabled && b != this);
		foreach (Behaviour b in _paused) {
			b.enabled = false;
		}
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		_velocity = body.velocity;
		body.velocity = Vector2.zero;
	}

	void OnResume()
	{
		if (_paused == null) {
			return;
		}
		foreach (Behaviour b in _paused) {
			if (b != null) {
				b.enabled = true;
			}
		}
		_paused = null;
		GetComponent<Rigidbody2D>().velocity = _velocity;
	}
}
