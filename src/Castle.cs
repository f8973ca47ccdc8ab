/*
 * Places a token at the global castle coordinates, and on explode spawns a grey ring plus eight
 * dark balls scattered around it.
 */
using UnityEngine;

public class Castle : Token
{
	new void Start()
	{
		X = Global.CastleX;
		Y = Global.CastleY;
	}

	void Update()
	{
	}

	public void explodeSound() {
	}

	public void explode()
	{
		Particle p;
		p = Particle.Add(Particle.eType.Ring , 30 , X , Y , 0.0f , 0.0f);
		if (p)
		{
			p.SetColor(0.7f,0.7f,0.7f);
		}
		float direction = Random.Range(35,55);
		for (int i=0;i<8;i++)
		{
			int life = Random.Range(20,40);
			float speed = Random.Range(0.5f , 2.5f);
			// Speed shrinks on wider screens: a width of 320 gives factor 1, and a width of 640
			// gives 320/480, about 0.67.
			speed *= 320.0f/(320.0f+ (Global.ScreenWidth - 320.0f)/2) ;
			p = Particle.Add(Particle.eType.Ball , life , X , Y , direction , speed);
			direction += Random.Range(35,55);
			if (p)
			{
				p.SetColor(0.3f,0.3f,0.3f);
				p.Scale = 0.8f*(320.0f/(320.0f+ (Global.ScreenWidth - 320.0f)/2)) ;
			}
		}
	}
}
