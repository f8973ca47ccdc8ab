/*
 * Records a pattern number and, once an ad finishes, runs one of two follow-ups. PlayMovRewa only
 * stores the pattern. AfterAd(int) stores it and then calls AfterAd(). Pattern 1 restarts the main
 * BGM and moves the pending coin, HP, weapon and diamond rewards from save data into Global. It
 * then clears those saved values, closes the loading, treasure-box and overlay UI, and starts
 * reward effects. Any other pattern only hides the loading indicator and closes the ContinueMgr
 * window.
 */
using UnityEngine;
using System.Collections;

public class AdfuriMovRewaMgr : MonoBehaviour
{
	/// <summary>
	/// Defaults to 0, so AfterAd() takes the continue branch unless a 1 was stored first.
	/// </summary>
	int	pattern;
	
	void Start()
	{}
	
	void Update()
	{}
	
	void MovieRewardCallback(ArrayList vars)
	{
	}
	
	public void PlayMovRewa(int ptrn)
	{
		pattern = ptrn;
	}
	
	public void AfterAd(int ptrn)
	{
		pattern = ptrn;
		AfterAd();
	}
	
	public void AfterAd()
	{
		if(pattern == 1)
		{
			Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
			
			// An infinite pending value is replaced by 3.4e+38, which is just below
			// float.MaxValue, so the divisions by 15 below stay finite.
			if(float.IsPositiveInfinity(Global.saveData.PlusCoin))
			{
				Global.saveData.PlusCoin = 3.4e+38f;
			}
			Global.PlusCoin = Global.saveData.PlusCoin;
			// The decrement is one fifteenth of the reward, for example 300 coins gives 20.
			Global.PlusCoinDec = Global.PlusCoin / 15.0f;
			
			if(float.IsPositiveInfinity(Global.saveData.PlusHp))
			{
				Global.saveData.PlusHp = 3.4e+38f;
			}
			Global.PlusHp = Global.saveData.PlusHp;
			Global.PlusHpDec = Global.PlusHp / 15.0f;
			
			if(float.IsPositiveInfinity(Global.saveData.PlusWeapon))
			{
				Global.saveData.PlusWeapon = 3.4e+38f;
			}
			Global.PlusWeapon = Global.saveData.PlusWeapon;
			Global.PlusWeaponDec = Global.PlusWeapon / 15.0f;
			
			// Diamonds are added to the current Global.PlusDia, while the other three rewards
			// overwrite theirs, so the decrement is based on the summed total.
			Global.PlusDia += Global.saveData.PlusDia;
			Global.PlusDiaDec = Global.PlusDia / 15.0f;
			
			// The saved pending values are zeroed after copying, so a later AfterAd() call does
			// not grant them again.
			Global.saveData.PlusCoin = 0;
			Global.saveData.PlusDia = 0;
			Global.saveData.PlusHp = 0;
			Global.saveData.PlusWeapon = 0;
			
			/* 通信完了処理 */
			GameObject.Find ("loading3").GetComponent<connecting>().hide();
			
			GameObject.Find("TreasureBoxMgr").GetComponent<TreasureBoxMgr>().closeTreasureBox();
			
			GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000,0,0);
			
			//エフェクトを出す
			if(Global.PlusCoin > 0)
			{
				// Effects start only for rewards above zero, and each one uses the saved Distance.
				GameObject.Find("EffectController").GetComponent<EffectController>().CoinRainStart(0, Global.saveData.Distance);
			}
			if(Global.PlusHp > 0)
			{
				GameObject.Find("EffectController").GetComponent<EffectController>().HpRainStart(0, Global.saveData.Distance);
				Singleton<SoundPlayer>.instance.playSE("se_hpPlus");
			}
			if(Global.PlusWeapon > 0)
			{
				GameObject.Find("EffectController").GetComponent<EffectController>().WeaponRainStart(0, Global.saveData.Distance);
			}
		}
		else
		{
			/* 通信完了処理 */
			GameObject.Find ("loading3").GetComponent<connecting>().hide();
			// Any pattern other than 1 ends here, with no reward applied.
			GameObject.Find("ContinueMgr").GetComponent<ContinueMgr>().closeWindow();
		}
	}
}
