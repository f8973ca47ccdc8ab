using UnityEngine;

/// <summary>
/// The "connecting" indicator (loading3): shown over the game while something loads or is sent,
/// parked off-screen at x 10000 otherwise.
/// </summary>
public class connecting : MonoBehaviour
{
	public void show()
	{
		gameObject.SetActive(true);
		transform.localPosition = new Vector3(0, 0, 0);
	}

	/// Shown over the canvas, low on the screen.
	public void showCanvas()
	{
		gameObject.SetActive(true);
		transform.localPosition = new Vector3(0, -200, 0);
	}

	/// Shown over the canvas, in the middle of the screen.
	public void showCanvasCenter()
	{
		show();
	}

	public void hide()
	{
		transform.localPosition = new Vector3(10000, 0, 0);
	}
}
