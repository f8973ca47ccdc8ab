/*
 * Maps a tower level to a range of chip width plus half a chip per level (scaled to 640-pixel
 * screens), a fire value of 2*0.9^(lv-1), and a power equal to lv.
 */
using System;
using UnityEngine;

/// <summary>
/// 塔のパラメータクラス
/// </summary>
public class TowerParam {
	public TowerParam(){}

	// 塔レベルのレンジ・連射速度・攻撃力を設定
	public static float Range(int lv){
		float width = Field.GetChipSize ();
		return (width + 0.5f * width * lv) * (Screen.width / 640f);
	}
	public static float Firerate(int lv){
		return 2.0f * Mathf.Pow (0.9f, lv - 1);
	}
	public static int Power(int lv){
		return lv;
	}
}
