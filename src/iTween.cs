using UnityEngine;
using System.Collections;

/// <summary>
/// Tween step signature that receives the target object and a Hashtable of arguments.
/// </summary>
public delegate void iTweenAction(GameObject target, Hashtable args);

public static class iTweenExtention
{
	/// <summary>
	/// Plays the (iTweenAction, Hashtable) pairs one after another: each waits, by its delay, for
	/// the times of those before it.
	/// </summary>
	public static void SerialPlay(this GameObject target, params object[] actionAndHashPairs)
	{
		float delay = 0f;
		for (int i = 0; i + 1 < actionAndHashPairs.Length; i += 2) {
			iTweenAction action = (iTweenAction)actionAndHashPairs[i];
			Hashtable args = new Hashtable((Hashtable)actionAndHashPairs[i + 1], System.StringComparer.OrdinalIgnoreCase);
			float wait = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
			args["delay"] = delay + wait;
			action(target, args);
			delay += wait + (args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f);
		}
	}
}
