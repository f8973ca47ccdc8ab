/*
 * Converts degrees for Mathf's sine and cosine, and measures angle and straight-line distance
 * between two tokens' X, Y positions.
 */
using UnityEngine;

public static class Util
{
	public static float CosEx(float degree)
	{
		return Mathf.Cos(degree * Mathf.Deg2Rad);
	}

	public static float SinEx(float degree)
	{
		return Mathf.Sin(degree * Mathf.Deg2Rad);
	}

	/// The angle in degrees from a to b.
	public static float AngleBetween(Token a, Token b)
	{
		// Atan2 yields -180 to 180; for b straight below a, Atan2(-1, 0) gives -90.
		return Mathf.Atan2(b.Y - a.Y, b.X - a.X) * Mathf.Rad2Deg;
	}

	public static float DistanceBetween(Token a, Token b)
	{
		float dx = b.X - a.X;
		float dy = b.Y - a.Y;
		return Mathf.Sqrt(dx * dx + dy * dy);
	}
}
