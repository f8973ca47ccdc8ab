using UnityEngine;

/// <summary>
/// A banner ("START !", " BOSS") that comes in from the right, holds, and goes out to the left.
/// </summary>
public class WaveStart : TextObj
{
	public void Begin(string label)
	{
		Label = label;
		iTween.Stop(gameObject, "move");
		transform.localPosition = new Vector3(400, 0, 0);
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true,
			"time", 0.5f, "oncomplete", "completeIn", "easeType", "easeOutBack"));
	}

	public void completeIn()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-400, 0, 0), "islocal", true,
			"delay", 1f, "time", 0.5f, "easeType", "easeInQuad"));
	}
}
