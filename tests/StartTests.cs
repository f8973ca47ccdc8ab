/*
 * Checks a first start, a restart on the same folder and a corrupt save. A new or unreadable save
 * begins a demo game with 0 coins, level 1 and the default volumes, while a written save survives
 * restarting.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartMakesANewSaveAndShowsTheHud()
	{
		using (Play play = new Play())
		{
			play.Start("wait 3");
			Assert.Equal("0c", play.Label("TextCoin"));
			Assert.Equal("LV: 1", play.Label("TextLV"));
			Assert.True(play.Load().DemoFlag);
			Assert.Equal(1.6f, Global.MasterVolume);
			Assert.Equal(1.0f, Global.BgmVolume);
			Assert.Equal(0.5f, Global.SeVolume);
		}
	}

	[Fact]
	public void SecondStartReadsBackTheSave()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.Coin = 1234; s.DemoFlag = false; }).Start("wait 3");
			Assert.Equal("1234c", play.Label("TextCoin"));
			play.Start("wait 3");
			Assert.Equal("1234c", play.Label("TextCoin"));
		}
	}

	[Fact]
	public void UnreadableSaveStartsANewGame()
	{
		using (Play play = new Play())
		{
			// A save cut off inside an element cannot be read, so the game starts as on a first
			// run.
			File.WriteAllText(Path.Combine(play.Dir, "SaveData.xml"), "<SaveData><Coin>not a number");
			play.Start("wait 3");
			Assert.Equal("0c", play.Label("TextCoin"));
			Assert.True(play.Load().DemoFlag);
		}
	}
}
