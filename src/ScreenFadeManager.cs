using UnityEngine;
using System;

/// <summary>
/// Fades the screen to a colour and back, one fade at a time; a new call takes the place of the
/// running one. Each calls back when it is done.
/// </summary>
public class ScreenFadeManager : MonoBehaviour
{
	static ScreenFadeManager _instance;

	float _from;
	float _to;
	float _time;
	float _duration;
	Action _onDone;
	bool _running;

	public static ScreenFadeManager Instance {
		get {
			if (_instance == null) {
				_instance = new GameObject("ScreenFadeManager").AddComponent<ScreenFadeManager>();
			}
			return _instance;
		}
	}

	/// How much the screen is covered, 0 to 1.
	public float Alpha { get; private set; }
	public Color FadeColor { get; private set; }

	public void FadeOut(float sec, Color color, Action onDone)
	{
		Begin(Alpha, 1f, sec, color, onDone);
	}

	public void FadeIn(float sec, Color color, Action onDone)
	{
		Begin(Alpha, 0f, sec, color, onDone);
	}

	/// Holds the screen as it is for that long.
	public void Wait(float sec, Color color, Action onDone)
	{
		Begin(Alpha, Alpha, sec, color, onDone);
	}

	void Begin(float from, float to, float sec, Color color, Action onDone)
	{
		FadeColor = color;
		_from = from;
		_to = to;
		_time = 0f;
		_duration = sec;
		_onDone = onDone;
		_running = true;
		if (sec <= 0f) {
			Finish();
		}
	}

	void Finish()
	{
		Alpha = _to;
		_running = false;
		Action done = _onDone;
		_onDone = null;
		if (done != null) {
			done();
		}
	}

	void Update()
	{
		if (!_running) {
			return;
		}
		_time += Time.deltaTime;
		if (_time >= _duration) {
			Finish();
			return;
		}
		Alpha = _from + (_to - _from) * (_time / _duration);
	}
}
