// Stand-in for the iTween tweening plugin: moves, scales, rotates, shakes and counts values over scaled time, then calls back by name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Hashtable args;
	float time, delay, elapsed;
	Func<float, float> ease;
	Vector3 from, to, shake;
	float fromValue, toValue;
	bool local, begun;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// With an odd count the trailing argument is silently dropped here, whereas iTween logs an
		// error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	/// Stops the tweens of that type ("move", "scale", "rotate", "value", "shake") on the object.
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			if (t.type == type) Destroy(t);
		}
	}

	static void Launch(GameObject target, string type, Hashtable args)
	{
		Hashtable keyed = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) keyed[e.Key] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = keyed;
		t.time = Number(keyed["time"], 1f);
		t.delay = Number(keyed["delay"], 0f);
		t.local = keyed["islocal"] is bool b && b;
		t.ease = Ease(keyed["easetype"]?.ToString() ?? "easeOutExpo");
		if (t.delay <= 0f) t.Begin();
	}

	static float Number(object o, float otherwise) { return o == null ? otherwise : Convert.ToSingle(o); }

	Vector3 Position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	/// Starts from where the object is now; an earlier running tween of the same type gives way.
	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.type == type && other.begun) Destroy(other);
		}
		switch (type)
		{
			case "move":
				from = Position;
				to = args["position"] is Vector3 p ? p : new Vector3(Number(args["x"], from.x), Number(args["y"], from.y), Number(args["z"], from.z));
				break;
			case "scale":
				from = transform.localScale;
				to = args["scale"] is Vector3 s ? s : new Vector3(Number(args["x"], from.x), Number(args["y"], from.y), Number(args["z"], from.z));
				break;
			case "rotate":
				from = transform.eulerAngles;
				Vector3 r = args["rotation"] is Vector3 rv ? rv : new Vector3(Number(args["x"], from.x), Number(args["y"], from.y), Number(args["z"], from.z));
				to = new Vector3(from.x + Turn(from.x, r.x), from.y + Turn(from.y, r.y), from.z + Turn(from.z, r.z));
				break;
			case "value":
				fromValue = Number(args["from"], 0f);
				toValue = Number(args["to"], 1f);
				break;
			case "shake":
				from = Position;
				shake = new Vector3(Number(args["x"], 0f), Number(args["y"], 0f), Number(args["z"], 0f));
				break;
		}
	}

	/// The shortest turn from one angle to another, in degrees.
	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	void Update()
	{
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		Apply(p);
		if (p >= 1f)
		{
			Destroy(this);
			Call("oncomplete", "oncompletetarget", args["oncompleteparams"]);
		}
	}

	void Apply(float p)
	{
		float e = ease(p);
		switch (type)
		{
			case "move": Position = from + (to - from) * e; break;
			case "scale": transform.localScale = from + (to - from) * e; break;
			case "rotate": transform.eulerAngles = from + (to - from) * e; break;
			case "value": Call("onupdate", "onupdatetarget", fromValue + (toValue - fromValue) * e); break;
			case "shake":
				if (p >= 1f) { Position = from; break; }
				float left = 1f - p;
				Position = from + new Vector3(UnityEngine.Random.Range(-shake.x, shake.x) * left, UnityEngine.Random.Range(-shake.y, shake.y) * left, UnityEngine.Random.Range(-shake.z, shake.z) * left);
				break;
		}
	}

	/// Calls the named method on every script of the target (default: the tweened object).
	void Call(string key, string targetKey, object arg)
	{
		if (!(args[key] is string method)) return;
		GameObject target = args[targetKey] as GameObject ?? gameObject;
		foreach (MonoBehaviour m in target.GetComponents<MonoBehaviour>())
		{
			if (arg == null) Engine.Send(m, method);
			else Engine.Send(m, method, arg);
		}
	}

	static Func<float, float> Ease(string name)
	{
		const float c1 = 1.70158f, c3 = c1 + 1f;
		switch (name)
		{
			case "linear": return t => t;
			case "easeInQuad": return t => t * t;
			case "easeOutQuad": return t => 1f - (1f - t) * (1f - t);
			case "easeInCubic": return t => t * t * t;
			case "easeOutCubic": return t => 1f - (float)Math.Pow(1f - t, 3);
			case "easeInQuart": return t => t * t * t * t;
			case "easeInExpo": return t => t == 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
			case "easeOutBack": return t => 1f + c3 * (float)Math.Pow(t - 1f, 3) + c1 * (float)Math.Pow(t - 1f, 2);
			case "easeInOutCirc":
				return t => t < 0.5f
					? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
					: ((float)Math.Sqrt(1f - (float)Math.Pow(-2f * t + 2f, 2)) + 1f) / 2f;
			case "easeOutElastic":
				return t => t == 0f || t == 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			default: return t => t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
