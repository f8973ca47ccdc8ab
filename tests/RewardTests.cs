/*
 * Drives the treasure box, continue, review and screenshot windows through Play. Each test writes
 * a save, starts the game and brings on the scene, either by chasing boxes or by starting with a
 * fallen hero. It then presses buttons by name and handler, and checks labels, printed output, the
 * live Global.saveData and the save file read back. Play resets the game's statics for each new
 * Play. The seed given to Play decides, among other things, whether a fallen hero meets the
 * continue window or the review window.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// The jobs of rewards and windows: treasure boxes, rewarded videos, continue, review, screenshot and share.
public class RewardTests
{
	/// A hero who breaks a box at one blow and finds boxes often.
	static void BoxHunter(SaveData s)
	{
		s.DemoFlag = false;
		s.PlayerStr = 1000;
		// Critical chance 0 keeps every blow plain, so the coin, strength and HP figures the tests
		// expect grow from these exact values.
		s.CriticalChance = 0;
		s.Coin = 1000;
		s.MiracleItemLV[13] = 25;
	}

	/// <summary>
	/// Tries up to 20 boxes. Each round waits up to 30 s for any active box, chases it for up to 5
	/// s (Chase stops at the first hit) and lets a second pass. It stops once the reward window's
	/// flag is set, and the final assert fails the test if no box ever opened the window.
	/// </summary>
	static void OpenBox(Play play)
	{
		for (int i = 0; i < 20 && !Global.TreasureBoxBackFlag; i++)
			play.Chase(play.Await<TreasureBox>(b => true, 30), 5).Run("wait 1");
		Assert.True(Global.TreasureBoxBackFlag);
	}

	[Fact]
	public void ABrokenBoxOffersItsReward()
	{
		using (Play play = new Play())
		{
			play.Save(BoxHunter).Start();
			// The box is opened with the network reported unreachable; the video test leaves this
			// alone and looks for the eightfold button instead.
			Application.internetReachability = NetworkReachability.NotReachable;
			OpenBox(play);
			SaveData before = Global.saveData;
			float coin = before.Coin, hpMax = before.PlayerHpMax, str = before.PlayerStr;
			// The window offers one of three rewards, whose button sits at x -170, and the test
			// presses whichever it is. Each pays 4% of its own figure, and coins also get
			// GetLevelPow()*70. For example, 1000 coins gain Round(GetLevelPow()*70 + 40), and
			// 1000 strength gains 40.
			if (GameObject.Find("ButtonEarnCoin").transform.position.x == -170)
			{
				play.Run("press ButtonEarnCoin TreasureBoxMgr.OnClickEarnCoin", "wait 1");
				Assert.Equal(coin + Mathf.Round(Global.GetLevelPow() * 70 + coin * 0.04f), play.Load().Coin);
			}
			else if (GameObject.Find("ButtonEarnWeapon").transform.position.x == -170)
			{
				play.Run("press ButtonEarnWeapon TreasureBoxMgr.OnClickEarnWeapon", "wait 1");
				Assert.Equal(str + Mathf.Round(str * 0.04f), play.Load().PlayerStr);
			}
			else
			{
				play.Run("press ButtonEarnHpPotion TreasureBoxMgr.OnClickEarnHpPotion", "wait 1");
				Assert.Equal(hpMax + Mathf.Round(hpMax * 0.04f), play.Load().PlayerHpMax);
			}
			// Taking a reward closes the window and unpauses the game.
			Assert.False(Global.TreasureBoxBackFlag);
			Assert.False(Global.PauseFlag);
		}
	}

	[Fact]
	public void TheHolySwordMultipliesACriticalHitOnABox()
	{
		using (Play play = new Play())
		{
			play.Save(s => { Play.HolySword(s); s.MiracleItemLV[13] = 25; }).Start();
			// Chase zeroes MonsterHpMax and stops at the first hit, so the difference below is
			// that one blow's damage: the holy sword's doubled critical, exactly 2.
			play.Chase(play.Await<TreasureBox>(b => true, 30), 5);
			Assert.Equal(2f, Global.MonsterHpMax - Global.MonsterHp);
		}
	}

	[Fact]
	public void ClosingTheBoxTakesNothing()
	{
		using (Play play = new Play())
		{
			play.Save(BoxHunter).Start();
			Application.internetReachability = NetworkReachability.NotReachable;
			OpenBox(play);
			float coin = Global.saveData.Coin;
			// Escape closes the window, and the coin count read just before it stays the same.
			play.Run("key Escape", "wait 1");
			Assert.False(Global.TreasureBoxBackFlag);
			Assert.Equal(coin, Global.saveData.Coin);
		}
	}

	[Fact]
	public void AVideoPaysTheBoxEightfoldInSteps()
	{
		using (Play play = new Play("2"))
		{
			play.Save(BoxHunter).Start();
			string x8 = null;
			// Opens up to six boxes until one shows an eightfold video button at x 150. Boxes
			// without one are closed with Escape, which pays nothing.
			for (int i = 0; i < 6 && x8 == null; i++)
			{
				OpenBox(play);
				foreach (string name in new[] { "ButtonEarnCoinX3", "ButtonEarnWeaponX3", "ButtonEarnHpPotionX3" })
					if (GameObject.Find(name).transform.position.x == 150) x8 = name;
				if (x8 == null) play.Run("key Escape", "wait 1");
			}
			Assert.NotNull(x8);
			SaveData now = Global.saveData;
			float coin = now.Coin, str = now.PlayerStr, hpMax = now.PlayerHpMax;
			// Each expected gain is the plain reward times 8, rounded once. For example, strength
			// 1000 gives Round(1000*0.04*8) = 320.
			float plusCoin = Mathf.Round(Global.GetLevelPow() * 70 * 8 + coin * 0.04f * 8);
			float plusStr = Mathf.Round(str * 0.04f * 8), plusHp = Mathf.Round(hpMax * 0.04f * 8);
			string handler = x8 == "ButtonEarnCoinX3" ? "OnClickEarnCoinX3" : x8 == "ButtonEarnWeaponX3" ? "OnClickEarnWeaponX3" : "OnClickEarnHpPotionX3";
			float dia = now.Dia;
			// Pending diamonds are placed on the live save before the video; afterwards they have
			// been added to Dia along with the reward.
			now.PlusDia = 30;
			play.Run("press " + x8 + " TreasureBoxMgr." + handler, "wait 0.6");
			Assert.Contains("ad shown", play.Output);
			SaveData saved = play.Load();
			// The file written at the press holds the reward in one pending field, and the sum
			// picks out whichever it is. The live save's pending fields are already back to 0.
			Assert.Equal(x8 == "ButtonEarnCoinX3" ? plusCoin : x8 == "ButtonEarnWeaponX3" ? plusStr : plusHp, saved.PlusCoin + saved.PlusWeapon + saved.PlusHp);
			Assert.Equal(0f, Global.saveData.PlusCoin + Global.saveData.PlusWeapon + Global.saveData.PlusHp);
			Assert.False(Global.TreasureBoxBackFlag);
			// Two seconds on, the matching rain effect plays and the stat has grown by exactly the
			// pending amount.
			play.Run("wait 2");
			string rain = x8 == "ButtonEarnCoinX3" ? "CoinRain" : x8 == "ButtonEarnWeaponX3" ? "WeaponRain" : "HpRain";
			Assert.True(GameObject.Find("EffectController").transform.Find(rain).GetComponent<ParticleSystem>().isPlaying);
			if (x8 == "ButtonEarnCoinX3") Assert.Equal(coin + plusCoin, Global.saveData.Coin);
			else if (x8 == "ButtonEarnWeaponX3") Assert.Equal(str + plusStr, Global.saveData.PlayerStr);
			else Assert.Equal(hpMax + plusHp, Global.saveData.PlayerHpMax);
			Assert.Equal(dia + 30, Global.saveData.Dia);
		}
	}

	/// A hero who falls at 300 km after 77 s.
	static void Fallen(SaveData s)
	{
		s.DemoFlag = false;
		s.Distance = 300;
		s.MapNo = 2;
		// HP 0 makes the game start with the hero already fallen, at whichever window the seed
		// picks.
		s.PlayerHp = 0;
		s.PlayerHpMax = 200;
		s.Time = 77;
	}

	[Fact]
	public void AVideoContinuesWhereTheHeroFell()
	{
		using (Play play = new Play("1"))
		{
			// With seed 1 the fallen hero gets the continue window, whose labels show the saved
			// distance and the rounded TimeRec.
			play.Save(Fallen).Start("wait 5");
			Assert.Equal(GameMgr.eState.GameoverContinue, GameMgr._state);
			Assert.Equal("DIST: 300km", play.Label("TextDistContinue"));
			Assert.Equal("TIME: " + Mathf.Round(Global.saveData.TimeRec) + "s", play.Label("TextTimeContinue"));
			// Watching the video resumes play at 300 km with HP back at the full 200.
			play.Run("press ButtonContinueMovie ContinueMgr.OnClickContinue", "wait 3");
			Assert.Contains("ad shown", play.Output);
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.Equal(300f, Global.saveData.Distance, 1);
			Assert.Equal(200f, Global.saveData.PlayerHp);
			Assert.False(Global.ContinueBackFlag);
		}
	}

	[Fact]
	public void DecliningToContinueKeepsTheRewind()
	{
		using (Play play = new Play("1"))
		{
			// Declining with Escape resumes play 100 km back, at 200 km, with half of the 200 HP.
			play.Save(Fallen).Start("wait 5", "key Escape", "wait 3");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.Equal(200f, Global.saveData.Distance, 1);
			Assert.Equal(100f, Global.saveData.PlayerHp);
		}
	}

	[Fact]
	public void TheReviewWindowSharesTheFallAndOpensTheStore()
	{
		using (Play play = new Play("4"))
		{
			// Seed 4 gives the review window in place of continue.
			play.Save(Fallen).Start("wait 5");
			Assert.Equal(GameMgr.eState.GameoverReview, GameMgr._state);
			Assert.Equal("DIST: 300km", play.Label("TextDistReview"));
			// The newest screenshot is held open while share is pressed. The printed share line
			// still names Global's screenshot path, and that file exists afterwards.
			play.HoldingScreenshot("press ButtonReviewShare ReviewMgr.OnClickShare", "wait 1").Run("wait 1");
			Assert.Contains("share: ", play.Output);
			Assert.Contains(Global.ScreenShotFolder + Global.ScreenShotFileName, play.Output);
			Assert.True(File.Exists(Global.ScreenShotFolder + Global.ScreenShotFileName));
			// The review button and the other-games button each print an open URL line for a store
			// page.
			play.Run("press ButtonReviewReview ReviewMgr.OnClickReview", "wait 1", "press ButtonReviewOtherGames ReviewMgr.OnClickOtherGames", "wait 1");
			Assert.Contains("open URL https://play.google.com/store/apps/details?id=", play.Output);
			Assert.Contains("open URL https://play.google.com/store/apps/developer?id=", play.Output);
			play.Run("press ButtonReviewClose ReviewMgr.OnClickCloseWindow", "wait 3");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
		}
	}

	[Fact]
	public void AScreenshotFromTheMenuIsShared()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.DemoFlag = false; s.Distance = 42; }).Start();
			string folder = Global.ScreenShotFolder;
			Directory.CreateDirectory(folder);
			// An old screenshot1.png is planted first; after the menu screenshot only one
			// screenshot file remains, and the share line carries the 42 km distance and that
			// file's path.
			File.WriteAllText(folder + "screenshot1.png", "old");
			play.Run("wait 2", "press ButtonMenu MenuMgr.OnClickMenu", "wait 1", "press ButtonScreenShot MenuMgr.OnClickScreenShot", "wait 0.2")
				.HoldingScreenshot("wait 1").Run("wait 1");
			string[] shots = Directory.GetFiles(folder, "screenshot*.png");
			Assert.Single(shots);
			Assert.Contains("share: REACHED UP TO 42km!!", play.Output);
			Assert.Contains(" " + shots[0], play.Output);
			Assert.True(play.Enabled("ButtonScreenShot"));
			// Sharing again from the menu names the remaining screenshot file.
			play.Run("press ButtonShare MenuMgr.OnClickShare", "wait 0.2").HoldingScreenshot("wait 1").Run("wait 1");
			shots = Directory.GetFiles(folder, "screenshot*.png");
			Assert.Contains(" " + shots[0], play.Output);
		}
	}
}
