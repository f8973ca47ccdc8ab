using UnityEngine;

/// <summary>
/// A short-lived effect from a pool: it drifts, fades and vanishes when its frames run out; a
/// ring spreads as it fades.
/// </summary>
public class Particle : Token
{
	public enum eType
	{
		Ball,
		Ring,
		Coin,
		Dia,
	}

	public static TokenMgr<Particle> parent;

	eType _type;
	int _life;
	int _lifeMax;

	public static Particle Add(eType type, int lifeFrames, float x, float y, float direction, float speed)
	{
		Particle p = parent.Add(x, y, direction, speed);
		if (p == null) {
			return null;
		}
		p._type = type;
		p._life = lifeFrames;
		p._lifeMax = lifeFrames;
		p.Scale = 1f;
		p.SetColor(1f, 1f, 1f);
		return p;
	}

	void FixedUpdate()
	{
		if (Global.PauseFlag) {
			return;
		}
		_life--;
		if (_life <= 0) {
			Vanish();
			return;
		}
		MulVelocity(0.95f);
		Color c = Renderer.color;
		Renderer.color = new Color(c.r, c.g, c.b, (float)_life / _lifeMax);
		if (_type == eType.Ring) {
			SetScale(transform.localScale.x * 1.05f, transform.localScale.y * 1.05f);
		}
	}
}
