/*
 * Static formulas derive enemy hp, XP, speed, coin reward and spawn count from Global.Stage, Wave
 * and Level. The final stage, the boss, uses fixed or level-only values.
 */
using UnityEngine;

public class EnemyParam
{
	public EnemyParam ()
	{
	}

	public static int Hp ()
	{
		if (Global.Stage == Global.FINAL_STAGE) { //ボス
			return 1 + 10 + Global.Level - 1;
		} else {
			// Integer division: Wave 4 and Level 3 give 1 + 6/3 = 3.
			return 1 + (Global.Wave + Global.Level - 1) / 3;
		}
	}

	public static int XP ()
	{
		return Hp ();
	}

	public static float Speed ()
	{
		return 3f + 0.1f * (Global.Wave + Global.Level - 1);
	}

	public static int Money ()
	{
		if ((Global.Wave + Global.Level - 1) < 5) {
			return 2;
		} else {
			return 1;
		}
	}

	public static int GenerationNumber ()
	{
		int t;
		
		if (Global.Stage == Global.FINAL_STAGE) { //ボス
			t = 1;
		} else {
			t = 5 + (Global.Wave + Global.Level - 1);
			
			if (t < 1) {
				t = 1;
			}
		}
		return t;
	}

	public static float GenerationInterval ()
	{
		return 1.5f;
	}
}
