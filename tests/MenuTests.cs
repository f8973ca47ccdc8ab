/*
 * Buttons are pressed by name together with the handler each one calls, and sliders, toggles, keys
 * and message-box answers are sent the same way. Results are read from Engine.SceneName,
 * Engine.QuitRequested, Global flags and volumes, the console Output, and the save that Load reads
 * back from storage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The jobs of menus and the title: options, credits and links, pause menu, save and exit, title, leftover handlers.
public class MenuTests
{
	/// <summary>
	/// The nonzero ContinueStage and PlusCoin let the title test see both reset to 0.
	/// </summary>
	static void Played(SaveData s)
	{
		s.DemoFlag = false;
		s.Coin = 500;
		s.Distance = 20;
		s.ContinueStage = 3;
		s.PlusCoin = 40;
	}

	[Fact]
	public void TheTitleResetsTheContinuePointAndStartsTheGame()
	{
		using (Play play = new Play())
		{
			// Load, not Global.saveData, shows ContinueStage and PlusCoin at 0, so going to the
			// title stored the reset.
			play.Save(Played).Start("wait 2", "press ButtonTitle GameMgr.OnClickTitle", "wait 1");
			Assert.Equal("Title", Engine.SceneName);
			SaveData saved = play.Load();
			Assert.Equal(0, saved.ContinueStage);
			Assert.Equal(0f, saved.PlusCoin);
			play.Run("press ButtonStart TitleMgr.OnClickStart", "wait 2");
			Assert.Equal("Main", Engine.SceneName);
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
		}
	}

	[Fact]
	public void EscapeOnTheTitleQuits()
	{
		using (Play play = new Play())
		{
			play.Save(Played).Start("wait 2", "press ButtonTitle GameMgr.OnClickTitle", "wait 1", "key Escape", "wait 1");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void OptionsChangeTheVolumesAndKeepThem()
	{
		using (Play play = new Play())
		{
			// The SE test button is pressed last: 0.6 s later it is still disabled and its
			// one-shot was the named hit sound, and 1 s after that it is enabled again.
			play.Save(s => s.DemoFlag = false).Start("wait 2", "press ButtonTitle GameMgr.OnClickTitle", "wait 1", "key M", "wait 0.1",
				"slide MasterVolumeSlider 0.8", "slide BgmVolumeSlider 0.5", "slide SeVolumeSlider 0.25", "toggle TapZoomToggle TapZoomToggleScript.OnToggleTapZoom on",
				"press ButtonSeTest TitleMgr.OnClickSeTest", "wait 0.6");
			Assert.Equal(0.8f, Global.MasterVolume);
			Assert.Equal(0.5f, Global.BgmVolume);
			Assert.Equal(0.25f, Global.SeVolume);
			Assert.False(play.Enabled("ButtonSeTest"));
			Assert.Equal("Audio/ヒット＿通常4", GameObject.Find("SoundPlayer").GetComponent<AudioSource>().LastOneShot);
			play.Run("wait 1");
			Assert.True(play.Enabled("ButtonSeTest"));
			play.Run("press ButtonOK TitleMgr.OnClickOK", "wait 1");
			Assert.Equal(10000f, GameObject.Find("backOption").transform.localPosition.x);
			Assert.True(play.Load().TapZoomFlag);
			// Starting again checks that the master and SE volumes outlast a restart.
			play.Start("wait 3");
			Assert.Equal(0.8f, Global.MasterVolume);
			Assert.Equal(0.25f, Global.SeVolume);
		}
	}

	[Fact]
	public void TheMusicFollowsTheSlidersInTheGamesOptions()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "press ButtonMenu MenuMgr.OnClickMenu", "wait 1", "press ButtonOption MenuMgr.OnClickOption", "wait 1",
				"slide BgmVolumeSlider 0.5", "wait 0.5");
			Assert.Equal(0.5f, Global.BgmVolume);
			Assert.Contains(Engine.Objects.Where(go => go.name == "BGMPlayer").Select(go => go.GetComponent<AudioSource>()),
				music => music.isPlaying && Mathf.Abs(music.volume - 0.6f * 1.6f * 0.5f) < 1e-4f);
			// Escape closes the options, which moves backOption to x 10000.
			play.Run("key Escape", "wait 0.1");
			Assert.Equal(10000f, GameMgr._backOption.transform.localPosition.x);
		}
	}

	[Fact]
	public void CreditsAndLinksOpenTheirPages()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "press ButtonMenu MenuMgr.OnClickMenu", "wait 1", "press ButtonCredits MenuMgr.OnClickCredits", "wait 1");
			Assert.Equal(0f, GameObject.Find("backCredits").transform.localPosition.x);
			play.Run("press ButtonGoGraphics MenuMgr.OnClickGoGraphics", "wait 1", "press ButtonGoBgm MenuMgr.OnClickGoBgm", "wait 1",
				"press ButtonGoBgm2 MenuMgr.OnClickGoBgm2", "wait 1", "press ButtonGoPrivacyPolicy MenuMgr.OnClickGoPrivacyPolicy", "wait 1",
				"press ButtonReview MenuMgr.OnClickReview", "wait 1", "press ButtonOtherGames MenuMgr.OnClickOtherGames", "wait 1");
			// Six link buttons are pressed, and OpenURL writes "open URL " once per call, so
			// splitting Output on that text gives seven parts.
			Assert.Equal(6, play.Output.Split("open URL ").Length - 1);
			Assert.Contains("open URL https://play.google.com/store/apps/developer?id=", play.Output);
			Assert.True(play.Enabled("ButtonGoPrivacyPolicy"));
			play.Run("press ButtonOKCredits MenuMgr.OnClickOKCredits", "wait 1");
			Assert.Equal(10000f, GameObject.Find("backCredits").transform.localPosition.x);
		}
	}

	[Fact]
	public void ThePauseMenuStopsTheGameAndShowsTheRecords()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.DemoFlag = false; s.PlayerStr = 123; s.DistanceRecBest = 77; }).Start("wait 2", "key M", "wait 0.1");
			// Key M opens the pause menu with the PlayerController disabled, so a 1 s hold leaves
			// the hero in place; Escape brings both back.
			Assert.True(Global.MenuBackFlag);
			Assert.False(GameMgr._player.GetComponent<PlayerController>().enabled);
			Assert.Equal("123", play.Label("TextMenuStr"));
			Vector3 hero = GameMgr._player.transform.position;
			play.Run("hold 160 400 1");
			Assert.Equal(hero, GameMgr._player.transform.position);
			play.Run("key Escape", "wait 0.1");
			Assert.False(Global.MenuBackFlag);
			Assert.True(GameMgr._player.GetComponent<PlayerController>().enabled);
		}
	}

	[Fact]
	public void SaveAndExitFromTheMenu()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "hold 160 400 1", "press ButtonMenu MenuMgr.OnClickMenu", "wait 1", "press ButtonSaveExit MenuMgr.OnClickSaveExit", "wait 1");
			Assert.True(Engine.QuitRequested);
			// The stored distance equals the live one after the hold, so save-and-exit wrote the
			// save as well as requesting the quit.
			Assert.Equal(Global.saveData.Distance, play.Load().Distance);
		}
	}

	[Fact]
	public void EscapeAsksBeforeSavingAndExiting()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "key Escape", "wait 0.5");
			Assert.Contains("SAVE AND EXIT GAME?", play.Output);
			Assert.True(Global.MsgBoxBackFlag);
			play.Run("answer NO", "wait 1");
			Assert.False(Global.MsgBoxBackFlag);
			Assert.False(Engine.QuitRequested);
			// One Escape opens the box and a second closes it without quitting. In the last round
			// the screen is held while the box is up, and YES_OK quits.
			play.Run("key Escape", "wait 0.5", "key Escape", "wait 0.5");
			Assert.False(Global.MsgBoxBackFlag);
			play.Run("key Escape", "wait 0.5", "hold 160 400 1", "answer YES_OK", "wait 1");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void LeavingTheAppSaves()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "hold 160 400 1");
			float distance = Global.saveData.Distance;
			// After the hold, the live distance differs from the stored one until End saves it.
			Assert.NotEqual(distance, play.Load().Distance);
			play.End();
			Assert.Equal(distance, play.Load().Distance);
		}
	}

	[Fact]
	public void NextStageAndNextLevelReloadTheGame()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2");
			int stage = Global.Stage;
			play.Run("press ButtonNextStage GameMgr.OnClickNextStage", "wait 1");
			Assert.Equal(stage + 1, Global.Stage);
			Assert.Equal("Main", Engine.SceneName);
			play.Run("press ButtonNextLevel GameMgr.OnClickNextLevel", "wait 1");
			// NextLevel starts Level 2 at Stage 0 and stores ContinueLevel 2. From Stage 12, set
			// by hand, NextStage leads to Title instead of Main.
			Assert.Equal(0, Global.Stage);
			Assert.Equal(2, Global.Level);
			Assert.Equal(2, play.Load().ContinueLevel);
			Global.Stage = 12;
			play.Run("press ButtonNextStage GameMgr.OnClickNextStage", "wait 1");
			Assert.Equal("Title", Engine.SceneName);
		}
	}

	[Fact]
	public void TowersAreBoughtAndUpgradedWithCoins()
	{
		using (Play play = new Play())
		{
			// At size 2.4, the tap at 160,100 lands (100/480 - 0.5) * 4.8 = 1.4 units below the
			// camera centre. Buying costs 8 coins (100 to 92), the range upgrade costs 10 (92 to
			// 82), and the next range upgrade then costs 15.
			play.Save(s => { s.DemoFlag = false; s.Coin = 100; }).Start("wait 2", "tap 160 100", "press ButtonBuy GameMgr.OnClickBuy");
			Assert.Equal(92f, Global.saveData.Coin);
			Assert.NotNull(GameMgr._selTower);
			play.Run("press ButtonRange GameMgr.OnClickRange");
			Assert.Equal(82f, Global.saveData.Coin);
			Assert.Equal(15, GameMgr._selTower.GetCost(Tower.eUpgrade.Range));
		}
	}
}
