/*
 * Plays through bosses and rescues with a hero that kills in one blow. Strong places the hero just
 * below a floor's third boss, Boss waits for a boss near a height, and Kill walks the hero into it
 * until it dies. Floors are 230.4 apart, so the mage test starts one floor up and passes 230.4 to
 * BeatBosses. After a win the tests wait out the scene and Chase the captive to open its window.
 * They then press its buttons and check the state, labels, music, actor positions and the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The jobs of the story: bosses, congratulations, rescuing the princess, recruiting the mage, switching heroes.
public class StoryTests
{
	/// A hero that kills any boss in one blow, just below the third boss of the floor at that distance.
	static void Strong(SaveData s, float distance)
	{
		s.DemoFlag = false;
		s.Distance = distance;
		s.MapNo = 2;
		// 1e7 strength and HP outlast any boss, and critical chance 0 keeps every blow the same.
		s.PlayerStr = 1e7f;
		s.PlayerHp = s.PlayerHpMax = 1e7f;
		s.PlayerSpd = 300;
		s.CriticalChance = 0;
	}

	static BossMonster Boss(Play play, float y)
	{
		// Waits up to 20 s for an active boss within 3 of that height; Await throws if none comes.
		return play.Await<BossMonster>(b => Mathf.Abs(b.Y - y) < 3, 20);
	}

	/// Kills the third boss of the floor and the fourth it brings; the cage opens.
	static void BeatBosses(Play play, float floorY)
	{
		// Bosses stand 223.6 and 233.6 above the floor's base.
		play.Kill(Boss(play, floorY + 223.6f), 20);
		play.Kill(Boss(play, floorY + 233.6f), 20);
	}

	[Fact]
	public void TheThirdBossBringsTheFourthAndTheCaptive()
	{
		using (Play play = new Play())
		{
			play.Save(s => Strong(s, 212)).Start("wait 1");
			BossMonster boss = Boss(play, 223.6f);
			play.Kill(boss, 20);
			Assert.False(boss.Exists);
			// Killing the third boss sets the boss banner and music, and brings the fourth boss.
			// It also shows the princess at 233.6 calling for help, with _rouyaLController active.
			Assert.Equal(" BOSS", play.Label("TextWaveStart"));
			Assert.Equal("bgm_boss", Global.BgmMain);
			Assert.True(GameMgr._princessController.gameObject.activeSelf);
			Assert.Equal(233.6f, GameMgr._princessController.Y, 2);
			Assert.True(GameMgr._princessController.transform.Find("helpMe").gameObject.activeSelf);
			Assert.True(GameMgr._rouyaLController.gameObject.activeSelf);
			Assert.NotNull(Boss(play, 233.6f));
		}
	}

	[Fact]
	public void TheFourthBossEndsInCongratulationsAndTheCageOpens()
	{
		using (Play play = new Play())
		{
			// Normal speed is pressed first. Congratulations holds the time scale at 1 and
			// disables the menu, and skipping returns to Main at scale 2 with the fast-speed
			// button enabled.
			play.Save(s => Strong(s, 212)).Start("wait 1", "press ButtonNormalSpeed GameMgr.OnClickNormalSpeed", "wait 1");
			BeatBosses(play, 0);
			Assert.Equal(GameMgr.eState.Congratulations, GameMgr._state);
			Assert.True(GameObject.Find("TextCongratulations").activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(play.Enabled("ButtonMenu"));
			play.Run("wait 3");
			// After 3 s the two controllers have turned to 90 and 270, and the princess shows her
			// thanks.
			Assert.Equal(90f, GameMgr._rouyaLController.Angle, 1);
			Assert.Equal(270f, GameMgr._rouyaRController.Angle, 1);
			Assert.True(GameMgr._princessController.transform.Find("thankYou").gameObject.activeSelf);
			play.Run("press ButtonSkip GameMgr.OnClickSkip", "wait 1");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.Equal(2f, Time.timeScale);
			Assert.True(play.Enabled("ButtonMenu"));
			Assert.True(play.Enabled("ButtonFastSpeed"));
			Assert.False(GameObject.Find("TextCongratulations") != null);
		}
	}

	[Fact]
	public void RescuingThePrincessTakesHerHomeAndPaysDiamonds()
	{
		using (Play play = new Play())
		{
			play.Save(s => Strong(s, 212)).Start("wait 1");
			BeatBosses(play, 0);
			// 15 s waits out the scene before the hero is chased to the princess to open her
			// window.
			play.Run("wait 15");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			play.Chase(GameMgr._princessController, 10).Run("wait 1");
			Assert.True(Global.ThankYouBackFlag);
			// The diamonds wait in PlusDia, at least 1, and the labels show them and the rounded
			// distance.
			float dia = Global.saveData.PlusDia;
			Assert.True(dia >= 1f);
			Assert.Equal("EARN  " + dia + "  DIAMOND", play.Label("TextEarnDiamond"));
			Assert.Equal("DIST: " + Mathf.Round(Global.saveData.Distance) + "km", play.Label("TextDistThankYou"));
			play.Run("press ButtonThankYouShare ThankYouMgr.OnClickShare", "wait 0.2").HoldingScreenshot("wait 1").Run("wait 1");
			Assert.Contains(" " + Global.ScreenShotFolder + Global.ScreenShotFileName, play.Output);
			// Going back moves the princess to x 0.8 within 0.7 s. 3.3 s later the save has
			// distance 0, full HP and time 0, and 3 s after that the diamonds are in Dia and the
			// run has started again.
			play.Run("press ButtonGoCastle ThankYouMgr.OnClickGoBackToTheCastle", "wait 0.7");
			Assert.Equal(0.8f, GameMgr._princessController.X, 2);
			play.Run("wait 3.3");
			SaveData saved = play.Load();
			Assert.Equal(0f, saved.Distance);
			Assert.Equal(saved.PlayerHpMax, saved.PlayerHp);
			Assert.Equal(0f, saved.Time);
			play.Run("wait 3");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.Equal(dia, Global.saveData.Dia);
			Assert.Equal("START !", play.Label("TextWaveStart"));
		}
	}

	[Fact]
	public void ClosingThePrincessWindowForfeitsTheDiamondsAndSheComesBack()
	{
		using (Play play = new Play())
		{
			play.Save(s => Strong(s, 212)).Start("wait 1");
			BeatBosses(play, 0);
			play.Run("wait 15");
			// Escape closes her window unpaid. The princess is parked at x 10000 and is back at
			// 0.8 within 60 s.
			play.Chase(GameMgr._princessController, 10).Run("wait 1", "key Escape", "wait 1");
			Assert.False(Global.ThankYouBackFlag);
			Assert.Equal(0f, play.Load().PlusDia);
			Assert.Equal(0f, Global.saveData.Dia);
			Assert.Equal(10000f, GameMgr._princessController.X);
			play.Run("wait 60");
			Assert.Equal(0.8f, GameMgr._princessController.X, 2);
		}
	}

	[Fact]
	public void MakingFriendsWithTheMageLetsHerBeChosen()
	{
		using (Play play = new Play())
		{
			// One floor up, beating the bosses frees _rouyaMageController. Reaching it sets
			// ThankYouMageFlag, and making friends gives the mage level 1 and 3000 strength, with
			// no fire ball yet.
			play.Save(s => Strong(s, 212 + 230.4f)).Start("wait 1");
			BeatBosses(play, 230.4f);
			Assert.True(GameMgr._rouyaMageController.gameObject.activeSelf);
			play.Run("wait 15");
			play.Chase(GameMgr._rouyaMageController, 10).Run("wait 1");
			Assert.Equal(1, Global.saveData.ThankYouMageFlag);
			play.Run("press ButtonThankYouMageShare ThankYouMageMgr.OnClickShare", "wait 0.2").HoldingScreenshot("wait 1").Run("wait 1");
			Assert.Contains(" " + Global.ScreenShotFolder + Global.ScreenShotFileName, play.Output);
			play.Run("press ButtonMakeFriendMage ThankYouMageMgr.OnClickMakeFriendMage", "wait 3");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			SaveData saved = play.Load();
			Assert.Equal(1f, saved.LVMage);
			Assert.Equal(3000f, saved.PlayerMageStr);
			Assert.Equal(0f, saved.FireBallLV);
			play.Run("press ButtonHero GameMgr.OnClickHero", "wait 1");
			Assert.True(play.Enabled("ButtonChangeMage"));
		}
	}

	[Fact]
	public void SwitchingHeroesSwapsThemInPlace()
	{
		using (Play play = new Play())
		{
			// LVMage 1 lets the mage be chosen from the hero window.
			play.Save(s => { s.DemoFlag = false; s.LVMage = 1; s.Distance = 50; }).Start("wait 2", "press ButtonHero GameMgr.OnClickHero", "wait 1");
			Assert.Equal(0f, GameMgr._backHero.transform.localPosition.x);
			Vector3 brave = GameMgr._player.transform.position;
			// Changing puts the mage at the brave's x and at most 2 below him, and parks the brave
			// at x -10000. It also shows her stats and fire-ball button and switches the music;
			// changing back restores the brave.
			play.Run("press ButtonChangeMage HeroMgr.OnClickChangeMage", "wait 1");
			Assert.Equal(1, Global.saveData.PlayerSelect);
			Assert.Equal(brave.x, GameMgr._playerMage.transform.position.x);
			Assert.InRange(GameMgr._playerMage.transform.position.y, brave.y - 2, brave.y);
			Assert.Equal(-10000f, GameMgr._player.transform.position.x);
			Assert.True(GameObject.Find("ImageStrMage").activeSelf);
			Assert.Equal(-300f, GameObject.Find("ButtonSkillFireBall").transform.localPosition.x);
			Assert.Equal("bgm_mainMage", Global.BgmMain);
			play.Run("press ButtonHero GameMgr.OnClickHero", "wait 1", "press ButtonChangeBrave HeroMgr.OnClickChangeBrave", "wait 1");
			Assert.Equal(0, Global.saveData.PlayerSelect);
			Assert.Equal("bgm_main", Global.BgmMain);
		}
	}

	[Fact]
	public void WithoutTheMageOnlyTheBraveCanBeChosen()
	{
		using (Play play = new Play())
		{
			// Without LVMage the change button refuses and the brave stays chosen.
			play.Save(s => s.DemoFlag = false).Start("wait 2", "press ButtonHero GameMgr.OnClickHero", "wait 1", "press ButtonChangeMage HeroMgr.OnClickChangeMage", "wait 1");
			Assert.Contains("ButtonChangeMage is disabled", play.Output);
			Assert.Equal(0, Global.saveData.PlayerSelect);
		}
	}
}
