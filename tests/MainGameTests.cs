/*
 * Each test seeds the save through Play.Save, starts the game with Start and a script of timed
 * commands, then asserts on GameMgr._state, Global.saveData, scene objects and label text. Some
 * tests act on objects directly instead, through Chase, Await, a trigger method or a forced
 * GameMgr._state. Load reads back the stored save, so comparing it with live values shows whether
 * the game wrote them.
 */
using UnityEngine;
using Xunit;

/// The jobs of the main game: the opening demo, moving, fighting, dying, speed, hints.
public class MainGameTests
{
	[Fact]
	public void DemoPlaysThroughThenTheGameStarts()
	{
		using (Play play = new Play())
		{
			// Three seconds in, the demo is still running and the menu button is disabled; after
			// 17 more seconds, 20 in all, the game is in Main.
			play.Start("wait 3");
			Assert.Equal(GameMgr.eState.Demo, GameMgr._state);
			Assert.False(play.Enabled("ButtonMenu"));
			play.Run("wait 17");
			Assert.Equal("START !", play.Label("TextWaveStart"));
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			Assert.True(play.Enabled("ButtonMenu"));
			Assert.True(play.Enabled("ButtonShop"));
			Assert.False(play.End().Load().DemoFlag);
		}
	}

	[Fact]
	public void SkippingTheDemoEndsItAtOnce()
	{
		using (Play play = new Play())
		{
			// Skip is pressed 1.5 s in, and by 4 s the game has started, far sooner than the 20 s
			// the unskipped demo needs above.
			play.Start("wait 1.5", "press ButtonSkipDemo GameMgr.OnClickSkipDemo", "wait 2.5");
			Assert.Equal("START !", play.Label("TextWaveStart"));
			Assert.True(play.Enabled("ButtonNormalSpeed"));
			Assert.False(play.End().Load().DemoFlag);
		}
	}

	[Fact]
	public void HoldingAboveTheHeroWalksUpTheRoad()
	{
		using (Play play = new Play())
		{
			// At orthographicSize 2.4, ScreenToWorldPoint maps screen point 160,400 to the
			// camera's x and (400/480 - 0.5) * 4.8 = 1.6 units above its centre, and that point is
			// held for 3 s.
			play.Save(s => s.DemoFlag = false).Start("wait 2", "hold 160 400 3");
			SaveData save = play.End().Load();
			Assert.True(save.Distance > 2.5f, "distance " + save.Distance);
			// The best record must match the distance just walked; Time is checked against 4 s,
			// below the 2 s wait plus the 3 s hold.
			Assert.Equal(save.Distance, save.DistanceRecBest);
			Assert.True(Camera.main.transform.position.y > 2f);
			Assert.Equal(Mathf.Round(save.Distance) + "km", play.Label("TextDist"));
			Assert.True(save.Time > 4f);
			Assert.Equal(Mathf.Round(save.Time) + "s", play.Label("TextTime"));
		}
	}

	[Fact]
	public void TapZoomSwitchesTheCameraSize()
	{
		using (Play play = new Play())
		{
			// A tap at 160,240 is the screen centre, which maps onto the camera's own x and y.
			// With TapZoomFlag on, the first tap takes the size from 2.4 to 1.2 and the second tap
			// brings it back.
			play.Save(s => { s.DemoFlag = false; s.TapZoomFlag = true; }).Start("wait 2", "tap 160 240", "wait 0.5");
			Assert.Equal(1.2f, Camera.main.orthographicSize);
			play.Run("tap 160 240", "wait 0.5");
			Assert.Equal(2.4f, Camera.main.orthographicSize);
		}
	}

	[Fact]
	public void WithoutTapZoomATapKeepsTheView()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "tap 160 240", "wait 0.5");
			Assert.Equal(2.4f, Camera.main.orthographicSize);
		}
	}

	[Fact]
	public void KillingAMonsterPaysCoinsAndExperience()
	{
		using (Play play = new Play())
		{
			// CriticalChance 0 keeps the hit ordinary, and XP 95 lets this single kill reach LV 2,
			// whose level-up takes PlayerStr from 1000 to the 1001 asserted below.
			play.Save(s => { s.DemoFlag = false; s.PlayerStr = 1000; s.CriticalChance = 0; s.XP = 95; }).Start("wait 4");
			EnemyMonsterBase monster = GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>();
			play.Chase(monster, 10).Run("wait 1");
			Assert.False(monster.Exists);
			SaveData save = play.End().Load();
			Assert.True(save.Coin > 0);
			Assert.Equal(save.Coin + "c", play.Label("TextCoin"));
			Assert.True(save.XP > 95);
			Assert.Equal(2f, save.LV);
			Assert.Equal(1001f, save.PlayerStr);
			Assert.Equal("LV: 2", play.Label("TextLV"));
			Assert.True(GameObject.Find("ImageMonster").activeSelf);
		}
	}

	[Fact]
	public void ACriticalHitThatDoesNotKillHurtsBoth()
	{
		using (Play play = new Play())
		{
			// With CriticalChance 1 and CriticalDamage 2, the hit takes the monster from 5 to 3 HP
			// without killing it. The hero is still hurt and no coins are paid.
			play.Save(s => { s.DemoFlag = false; s.CriticalChance = 1; s.CriticalDamage = 2; }).Start("wait 4");
			EnemyMonsterBase monster = GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>();
			play.Chase(monster, 10);
			Assert.True(monster.Exists);
			Assert.Equal("3/5", play.Label("TextMonsterHp"));
			Assert.True(Global.saveData.PlayerHp < 100f);
			Assert.Equal(0f, Global.saveData.Coin);
		}
	}

	[Fact]
	public void TheHolySwordMultipliesACriticalHit()
	{
		using (Play play = new Play())
		{
			play.Save(Play.HolySword).Start("wait 4");
			play.Chase(GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>(), 10);
			Assert.Equal("3/5", play.Label("TextMonsterHp"));
		}
	}

	[Fact]
	public void AtTheLastStageAMonsterBeatenFarPastZeroVanishes()
	{
		using (Play play = new Play())
		{
			// ContinueStage 13 yields Global.Stage 12, and strength 100000 drives the monster's HP
			// far below zero.
			play.Save(s => { s.DemoFlag = false; s.ContinueStage = 13; s.PlayerStr = 100000; s.CriticalChance = 0; }).Start("wait 4");
			Assert.Equal(12, Global.Stage);
			EnemyMonsterBase monster = GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>();
			play.Chase(monster, 10).Run("wait 1");
			Assert.False(monster.Exists);
		}
	}

	[Fact]
	public void ARovingMonsterLeansTowardTheHero()
	{
		using (Play play = new Play())
		{
			// Distance 150 and an HP of 1e9 keep the hero alive while a monster whose private _no
			// is 35, read through reflection, is awaited with a limit of 60.
			play.Save(s => { s.DemoFlag = false; s.Distance = 150; s.PlayerHp = s.PlayerHpMax = 1e9f; }).Start("wait 2");
			System.Reflection.FieldInfo no = typeof(EnemyMonsterBase).GetField("_no", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			EnemyMonsterA monster = play.Await<EnemyMonsterA>(e => (int)no.GetValue(e) == 35, 60);
			int toward = 0, away = 0;
			// 900 steps of 0.0167 s cover about 15 s. Each nonzero velocity component counts as
			// toward when its sign matches the hero's side on that axis; zero components count for
			// neither.
			for (int i = 0; i < 900; i++)
			{
				play.Run("wait 0.0167");
				Vector2 v = monster.RigidBody.velocity;
				Vector3 hero = Global._playerObject.transform.localPosition;
				if (v.x != 0) { if (v.x > 0 == hero.x > monster.X) toward++; else away++; }
				if (v.y != 0) { if (v.y > 0 == hero.y > monster.Y) toward++; else away++; }
			}
			Assert.True(toward > away, toward + " toward, " + away + " away");
		}
	}

	[Fact]
	public void TheMageFightsWithHerOwnStrengthAndExperience()
	{
		using (Play play = new Play())
		{
			// Play.Mage seeds a mage game. The hero's XP staying at 0 while LVMage reaches 2 shows
			// that the kill's experience went to XPMage.
			play.Save(s => { Play.Mage(s); s.PlayerMageStr = 100000; s.CriticalChanceMage = 0; s.XPMage = 95; }).Start("wait 4");
			EnemyMonsterBase monster = GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>();
			play.Chase(monster, 10).Run("wait 1");
			Assert.False(monster.gameObject.activeSelf);
			Assert.True(Global.saveData.Coin > 0);
			Assert.Equal(2f, Global.saveData.LVMage);
			Assert.Equal(0f, Global.saveData.XP);
			Assert.Equal("LV: 2", play.Label("TextLV"));
		}
	}

	[Fact]
	public void AHitOutsideMainDoesNothing()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.DemoFlag = false; s.PlayerStr = 1000; }).Start("wait 4");
			EnemyMonsterBase monster = GameObject.Find("EnemyMonster(Clone)").GetComponent<EnemyMonsterBase>();
			// The state is forced to Congratulations and the trigger is called by hand with no
			// commands run, so only that state can have stopped the hit.
			GameMgr._state = GameMgr.eState.Congratulations;
			float coin = Global.saveData.Coin, hp = Global.saveData.PlayerHp;
			monster.OnTriggerEnter2DMine(GameMgr._player);
			Assert.True(monster.Exists);
			Assert.Equal(coin, Global.saveData.Coin);
			Assert.Equal(hp, Global.saveData.PlayerHp);
		}
	}

	[Fact]
	public void AtHpZeroTheHeroFallsAndRevivesFurtherDown()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.DemoFlag = false; s.Distance = 300; s.MapNo = 2; s.PlayerHp = 0; s.PlayerHpMax = 200; }).Start();
			Application.internetReachability = NetworkReachability.NotReachable;
			// The hero starts at 0 HP: 2 s later the game has left Main, and after 6 more seconds
			// it is back in Main.
			play.Run("wait 2");
			Assert.NotEqual(GameMgr.eState.Main, GameMgr._state);
			play.Run("wait 6");
			Assert.Equal(GameMgr.eState.Main, GameMgr._state);
			SaveData save = play.Load();
			// DistanceRec keeps the 300 reached, Distance drops to 300 - 2 - 98 = 200, and
			// PlayerHp returns as 100, half the PlayerHpMax of 200.
			Assert.Equal(300f, save.DistanceRec, 3);
			Assert.Equal(300f - 2f - 98f, save.Distance, 3);
			Assert.Equal(100f, save.PlayerHp);
			Assert.Equal(199.7f, GameMgr._player.transform.position.y, 2);
		}
	}

	[Fact]
	public void SpeedButtonsSwitchTheGameSpeed()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2", "press ButtonNormalSpeed GameMgr.OnClickNormalSpeed", "wait 1");
			Assert.Equal(2f, Time.timeScale);
			Assert.True(GameObject.Find("ButtonFastSpeed").activeInHierarchy);
			play.Run("press ButtonFastSpeed GameMgr.OnClickFastSpeed", "wait 1");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameObject.Find("ButtonNormalSpeed").activeInHierarchy);
		}
	}

	[Fact]
	public void TheGuideHandPointsAtTheShopUntilItIsOpened()
	{
		using (Play play = new Play())
		{
			play.Save(s => { s.DemoFlag = false; s.TutorialFlagAttack = false; s.TutorialFlagShop = true; s.Coin = 100; }).Start("wait 2");
			// While TutorialFlagShop is on, the hand sits at (-210, -590). Opening and closing the
			// shop clears the flag, and the hand is then parked at x 10000, the x that closed
			// panels use in the menu tests.
			Assert.Equal(new Vector3(-210, -590, 0), GameObject.Find("GuideHand").transform.localPosition);
			play.Run("press ButtonShop GameMgr.OnClickShop", "wait 1", "press ButtonCloseShop ShopMgr.OnClickCloseShop", "wait 1");
			Assert.False(Global.saveData.TutorialFlagShop);
			Assert.Equal(10000f, GameObject.Find("GuideHand").transform.localPosition.x);
		}
	}

	[Fact]
	public void SceneScriptsRunOnTheirOwn()
	{
		using (Play play = new Play())
		{
			play.Save(s => s.DemoFlag = false).Start("wait 2");
			Camera.main.transform.eulerAngles = new Vector3(0, 0, 30);
			play.Run("wait 0.1");
			Assert.Equal(30f, GameObject.Find("BillBoard").transform.eulerAngles.z);
			Assert.Same(GameObject.Find("back").GetComponent<back>().maps[Global.Stage], GameObject.Find("back").GetComponent<SpriteRenderer>().sprite);
			play.Run("show");
			Assert.Contains("Currently allocated", play.Output);
		}
	}
}
