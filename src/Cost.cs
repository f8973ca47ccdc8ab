/*
 * Computes costs: a new tower costs 1.3 times more for each existing tower, and upgrades cost 1.5
 * times more per level from bases of 10, 15 and 20.
 */
using UnityEngine;

public class Cost
{
	public static int TowerProduction()
	{
		int towerNum = Tower.parent.Count();

		int initTower = 8; //初期タワー作成コスト

		float tRate = Mathf.Pow(1.3f , towerNum);

		// With three towers, 8 * 2.197 = 17.576, which truncates to 17.
		return (int)(initTower*tRate);
	}

	public static int TowerUpgrade(Tower.eUpgrade type , int lv)
	{
		float cost = 0.0f;
		
		switch(type){
		case Tower.eUpgrade.Range:
			cost = 10*Mathf.Pow(1.5f , lv-1);
			break;
		case Tower.eUpgrade.Firerate:
			cost = 15*Mathf.Pow(1.5f , lv-1);
			break;
		case Tower.eUpgrade.Power:
			cost = 20*Mathf.Pow(1.5f , lv-1);
			break;
		}

		return (int)cost;
	}
}
