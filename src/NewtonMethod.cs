using System;

/// <summary>
/// Newton's method: a root of f near x0.
/// </summary>
public static class NewtonMethod
{
	public static float run(Func<float, float> f, Func<float, float> df, float x0, int maxIterations)
	{
		float x = x0;
		for (int i = 0; i < maxIterations; i++) {
			float slope = df(x);
			if (slope == 0f) {
				break;
			}
			float next = x - f(x) / slope;
			if (Math.Abs(next - x) < 1e-6f) {
				return next;
			}
			x = next;
		}
		return x;
	}
}
