/*
 * Tests spending through the windows the HUD opens. Each test starts from a save with enough, or
 * too few, coins, experience or diamonds, presses the window's buttons, then checks the prices on
 * the labels, the live save and the save file. A disabled button makes the command runner print
 * that the button is disabled, and its handler then changes nothing, as the refusal tests check
 * with unchanged totals.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// The jobs of spending: the shop, skills, skills in battle, teleport, miracle items.
public class SpendingTests
{
	[Fact]
	public void BuyingInTheShopRaisesStatsForCoins()
	{
		using (Play play = new Play())
		{
			// 250 coins buy two of the 100c items: potion and weapon each bring their stat to 105
			// and leave 250 - 200 = 50 coins.
			play.Save(s => { s.DemoFlag = false; s.Coin = 250; }).Start("wait 2", "press ButtonShop GameMgr.OnClickShop", "wait 1");
			Assert.Equal("100c", play.Label("TextHpPotionCoin"));
			Assert.Equal("100c", play.Label("TextWeaponCoin"));
			Assert.Equal("100c", play.Label("TextShoesCoin"));
			play.Run("press ButtonBuyHpPotion ShopMgr.OnClickBuyHpPotion", "wait 0.5", "press ButtonBuyWeapon ShopMgr.OnClickBuyWeapon", "wait 0.5");
			SaveData saved = play.Load();
			Assert.Equal(105f, saved.PlayerHpMax);
			Assert.Equal(105f, saved.PlayerStr);
			Assert.Equal(50f, saved.Coin);
			Assert.Equal("50c", play.Label("TextCoin"));
			// With 50 coins the shoes button is disabled, so pressing it leaves speed at 100.
			Assert.False(play.Enabled("ButtonBuyShoes"));
			play.Run("press ButtonBuyShoes ShopMgr.OnClickBuyShoes", "wait 0.5");
			Assert.Equal(100f, play.Load().PlayerSpd);
			// Escape closes the shop and clears its back flag.
			play.Run("key Escape", "wait 1");
			Assert.False(Global.ShopBackFlag);
		}
	}

	[Fact]
	public void WithTooFewCoinsTheShopSellsNothing()
	{
		using (Play play = new Play())
		{
			// 99 coins is one short of the 100c price, so the potion button refuses and the coins
			// stay.
			play.Save(s => { s.DemoFlag = false; s.Coin = 99; }).Start("wait 2", "press ButtonShop GameMgr.OnClickShop", "wait 1",
				"press ButtonBuyHpPotion ShopMgr.OnClickBuyHpPotion", "wait 0.5");
			Assert.Contains("ButtonBuyHpPotion is disabled", play.Output);
			Assert.Equal(99f, Global.saveData.Coin);
			// The close button resumes play.
			play.Run("press ButtonCloseShop ShopMgr.OnClickCloseShop", "wait 1");
			Assert.False(Global.PauseFlag);
		}
	}

	[Fact]
	public void UnlockingASkillSpendsExperienceAndEnablesItsButton()
	{
		using (Play play = new Play())
		{
			// 150 XP minus the bomb's 100 leaves 50. The bomb's skill button stays disabled until
			// the unlock.
			play.Save(s => { s.DemoFlag = false; s.XP = 150; }).Start("wait 2", "press ButtonSkill GameMgr.OnClickSkill", "wait 1");
			Assert.Equal("100xp", play.Label("TextBombXp"));
			Assert.False(play.Enabled("ButtonSkillBomb"));
			play.Run("press ButtonUnlockBomb SkillMgr.OnClickUnlockBomb", "wait 1");
			SaveData saved = play.Load();
			Assert.Equal(1f, saved.BombLV);
			Assert.Equal(50f, saved.XP);
			Assert.True(play.Enabled("ButtonSkillBomb"));
			// With 50 XP left, the dash unlock stays disabled.
			Assert.False(play.Enabled("ButtonUnlockDash"));
		}
	}

	[Fact]
	public void TheMageUnlocksHerSkillsInHerOwnWindow()
	{
		using (Play play = new Play())
		{
			// With the mage chosen, the skill button opens her own window (_backSkillMage slides
			// to x 0), and the fire ball takes all 100 of her XP.
			play.Save(s => { Play.Mage(s); s.XPMage = 100; }).Start("wait 2", "press ButtonSkill GameMgr.OnClickSkill", "wait 1");
			Assert.Equal(0f, GameMgr._backSkillMage.transform.localPosition.x);
			play.Run("press ButtonUnlockFireBall SkillMageMgr.OnClickUnlockFireBall", "wait 1");
			SaveData saved = play.Load();
			Assert.Equal(1f, saved.FireBallLV);
			Assert.Equal(0f, saved.XPMage);
			Assert.True(play.Enabled("ButtonSkillFireBall"));
		}
	}

	[Fact]
	public void ASkillRunsItsEffectThenCoolsDown()
	{
		using (Play play = new Play())
		{
			// Bomb effect lasts 2 s and cooldown 3 s. Status 1 means the effect is running, and
			// the label already counts 00:01 right after the press.
			play.Save(s => { s.DemoFlag = false; s.BombLV = 1; s.BombEffectSec = 2; s.BombCoolDownSec = 3; }).Start("wait 2", "press ButtonSkillBomb GameMgr.OnClickSkillBomb");
			Assert.Equal(1, Global.saveData.BombStatus);
			Assert.True(GameObject.Find("Shot(Clone)").activeInHierarchy);
			Assert.False(play.Enabled("ButtonSkillBomb"));
			Assert.Equal("00:01", play.Label("TextBombEffectSec"));
			// Time is passed with Thread.Sleep as well as wait commands. At 2.1 s after the press
			// the status is 2 (cooling down); at about 3.1 s it is 0 and the button works again.
			Thread.Sleep(2100);
			play.Run("wait 0.1");
			Assert.Equal(2, Global.saveData.BombStatus);
			Thread.Sleep(1000);
			play.Run("wait 0.1");
			Assert.Equal(0, Global.saveData.BombStatus);
			Assert.True(play.Enabled("ButtonSkillBomb"));
		}
	}

	[Fact]
	public void CoinMissileSpendsAFifthOfTheCoins()
	{
		using (Play play = new Play())
		{
			// The missile takes a fifth of 500 coins, leaving 400, and the status goes straight to
			// 2.
			play.Save(s => { Play.Mage(s); s.CoinMissileLV = 1; s.Coin = 500; }).Start("wait 2",
				"press ButtonSkillCoinMissile GameMgr.OnClickSkillCoinMissile", "wait 0.1");
			Assert.Equal(400f, Global.saveData.Coin);
			Assert.Equal(2, Global.saveData.CoinMissileStatus);
			Assert.True(GameObject.Find("ShotCoin(Clone)").activeInHierarchy);
		}
	}

	[Fact]
	public void TeleportJumpsTheMageUpTheRoad()
	{
		using (Play play = new Play())
		{
			// Teleport level 100 with item 52 at level 4. After 1.5 s the saved distance is 119 to
			// 120.5 km past the start, and after the jump ends the mage stands 118 to 120 above
			// it.
			play.Save(s => { Play.Mage(s); s.TeleportLV = 100; s.MiracleItemLVMage52 = 4; s.Distance = 10; }).Start("wait 2");
			float from = Global.saveData.Distance;
			play.Run("press ButtonSkillTeleport GameMgr.OnClickSkillTeleport", "wait 1.5");
			Assert.InRange(play.Load().Distance, from + 119f, from + 120.5f);
			play.Run("wait 3");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.InRange(GameMgr._playerMage.transform.position.y, from + 118f, from + 120f);
		}
	}

	[Fact]
	public void MiracleItemsLevelUpAndUnlockForDiamonds()
	{
		using (Play play = new Play())
		{
			// 7 diamonds: levelling item 3 costs 2 (7 to 5), and buying the next item costs 2 more
			// (5 to 3). That leaves two items owned and the next level-up priced at 2d. An owned
			// item's name label no longer reads "???? ????".
			play.Save(s => { s.DemoFlag = false; s.Dia = 7; s.MiracleItemLV[3] = 1; }).Start("wait 2", "press ButtonMiracle GameMgr.OnClickMiracle", "wait 1",
				"press ButtonMiracle3 MiracleMgr.OnClickMiracle3", "wait 0.2");
			Assert.Equal("LEVEL: 1", play.Label("TextItemLevel"));
			Assert.NotEqual("???? ????", play.Label("TextItemName"));
			play.Run("press ButtonLevelUp MiracleMgr.OnClickLevelUp", "wait 0.5");
			Assert.Equal(2f, Global.saveData.MiracleItemLV[3]);
			Assert.Equal(5f, Global.saveData.Dia);
			play.Run("press ButtonBuyNextItem MiracleMgr.OnClickBuyNextItem", "wait 1");
			SaveData saved = play.Load();
			Assert.Equal(3f, saved.Dia);
			Assert.Equal(2, Array.FindAll(saved.MiracleItemLV, lv => lv > 0).Length);
			Assert.Equal("2d", play.Label("TextLevelUpDia"));
		}
	}

	[Fact]
	public void TappingAMiracleItemSelectsIt()
	{
		using (Play play = new Play())
		{
			// Pressing an item's image selects it the same way its button does.
			play.Save(s => { s.DemoFlag = false; s.MiracleItemLV[3] = 2; }).Start("wait 2", "press ButtonMiracle GameMgr.OnClickMiracle", "wait 1",
				"press ImageMiracle3 MiracleItem.pointerDown", "wait 0.2");
			Assert.Equal("LEVEL: 2", play.Label("TextItemLevel"));
		}
	}

	[Fact]
	public void WithTooLittleExperienceNoSkillUnlocks()
	{
		using (Play play = new Play())
		{
			// 99 XP is one short of the bomb's 100, so the unlock refuses.
			play.Save(s => { s.DemoFlag = false; s.XP = 99; }).Start("wait 2", "press ButtonSkill GameMgr.OnClickSkill", "wait 1",
				"press ButtonUnlockBomb SkillMgr.OnClickUnlockBomb", "wait 0.5");
			Assert.Contains("ButtonUnlockBomb is disabled", play.Output);
			Assert.Equal(0f, Global.saveData.BombLV);
			Assert.Equal(99f, Global.saveData.XP);
		}
	}

	[Fact]
	public void LockedSkillsCannotBeUsed()
	{
		using (Play play = new Play())
		{
			// The mage save sets no teleport level, so the button refuses and play goes on in
			// Main.
			play.Save(s => Play.Mage(s)).Start("wait 2", "press ButtonSkillTeleport GameMgr.OnClickSkillTeleport", "wait 2");
			Assert.Contains("ButtonSkillTeleport is disabled", play.Output);
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
		}
	}

	[Fact]
	public void WithoutDiamondsNoMiracleItemIsBought()
	{
		using (Play play = new Play())
		{
			// With 0 diamonds both buttons refuse and item 3 stays at level 1.
			play.Save(s => { s.DemoFlag = false; s.Dia = 0; s.MiracleItemLV[3] = 1; }).Start("wait 2", "press ButtonMiracle GameMgr.OnClickMiracle", "wait 1",
				"press ButtonMiracle3 MiracleMgr.OnClickMiracle3", "wait 0.2", "press ButtonLevelUp MiracleMgr.OnClickLevelUp", "press ButtonBuyNextItem MiracleMgr.OnClickBuyNextItem", "wait 0.5");
			Assert.Contains("ButtonLevelUp is disabled", play.Output);
			Assert.Contains("ButtonBuyNextItem is disabled", play.Output);
			Assert.Equal(1f, Global.saveData.MiracleItemLV[3]);
		}
	}
}
