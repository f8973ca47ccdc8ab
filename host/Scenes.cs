/*
 * Builds the game's scenes and prefabs in code. Register gives Engine each scene's build method
 * under the name it is loaded by, then builds the prefabs at once. Each scene method uses Make,
 * Panel and Body to create named objects with the components and fields the game scripts read.
 * Panels start parked at Hidden, so CommandRunner's OnScreen, which wants |x| below 5000, reports
 * them as off screen until the game moves them. Some steps find earlier objects by name, so the
 * order of creation within a scene matters.
 */
using System;
using UnityEngine;

/// The scenes and prefabs, which are not written: only the facts the code relies on. Everything
/// else the code looks up by name is made blank by the stand-in engine when it is first asked for.
public static class Scenes
{
	/// <summary>
	/// Far past 5000 on x, so anything placed here fails the OnScreen test; Panel and the Cursor
	/// start here.
	/// </summary>
	static readonly Vector3 Hidden = new Vector3(10000, 0, 0);

	/// <summary>
	/// Boot calls this after Engine.Reset and before loading "blank", so each scene name must be
	/// registered before the first load.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("blank", BlankScene);
		Engine.RegisterScene("Title", TitleScene);
		Engine.RegisterScene("Main", MainScene);
		Prefabs();
	}

	/// <summary>
	/// The parent is set before the components are added, and the components are added in the order
	/// given.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The same as above, but the object has no parent.
	/// </summary>
	static GameObject Make(string name, params Type[] components) { return Make(name, null, components); }

	/// Shown by moving it to x 0.
	static GameObject Panel(string name, Transform parent = null)
	{
		GameObject go = Make(name, parent);
		// This is a local position, so a panel with a parent sits 10000 to the right of that
		// parent.
		go.transform.localPosition = Hidden;
		return go;
	}

	/// <summary>
	/// Gives n sprites named blank0 to blank(n-1); for example, Sprites(3) gives blank0, blank1 and
	/// blank2.
	/// </summary>
	static Sprite[] Sprites(int n)
	{
		Sprite[] sprites = new Sprite[n];
		for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = "blank" + i };
		return sprites;
	}

	/// <summary>
	/// The layer comes from its name, and collision checks filter by layer. The given components go
	/// on first, then the renderer, body and collider that Token's members fetch.
	/// </summary>
	static GameObject Body(string name, string layer, float radius, Transform parent, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		go.layer = LayerMask.NameToLayer(layer);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>().radius = radius;
		return go;
	}

	static void Camera()
	{
		Make("Main Camera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
	}

	static void BlankScene()
	{
		Camera();
		// The boot scene also carries a loading3 panel with its connecting script.
		Panel("loading3").AddComponent<connecting>();
		Make("blank", typeof(blank));
	}

	/// The option panel with its volume sliders and tap-zoom toggle, on the title and in the game's menu.
	static void Options()
	{
		// The sliders and toggle are children of backOption, so they move with it and show only
		// when the panel does.
		Transform option = Panel("backOption").transform;
		Make("MasterVolumeSlider", option, typeof(MasterVolumeSliderScript));
		Make("BgmVolumeSlider", option, typeof(BgmVolumeSliderScript));
		Make("SeVolumeSlider", option, typeof(SeVolumeSliderScript));
		Make("TapZoomToggle", option, typeof(TapZoomToggleScript));
		Panel("backCredits");
		Panel("tomeiPanel");
		Panel("blackPanel");
		Panel("loading3").AddComponent<connecting>();
	}

	static void TitleScene()
	{
		Camera();
		Options();
		Make("TitleMgr", typeof(TitleMgr));
	}

	static void MainScene()
	{
		Camera();
		Options();
		Transform canvas = Make("Canvas", typeof(MyCanvasCommon)).transform;
		foreach (string name in new[] { "ImageStr", "ImageStrMage", "ButtonNormalSpeed", "ButtonFastSpeed", "TextWaveStart",
			"ImageMonster", "ImageMonsterHp", "ImageMonsterStr", "TextMonsterHp", "TextMonsterStr", "ImageBossMonster", "ImageTreasureBox" })
			Make(name, canvas);
		// This one starts inactive instead of being parked off screen.
		Make("TextCongratulations", canvas).SetActive(false);
		foreach (string name in new[] { "backMsgBox", "backMenu", "backShop", "backSkill", "backSkillMage", "backMiracle", "backMiracleMage",
			"backTreasureBox", "backThankYou", "backThankYouMage", "backReview", "backContinue",
			"colorPanel2", "colorPanel3", "colorPanel4", "colorPanel5", "backTeleportBlue" })
			Panel(name);
		// Makes 27 panels, backTeleport0 to backTeleport26.
		for (int i = 0; i < 27; i++) Panel("backTeleport" + i);
		// These lookups need the panels made in the loop above, so they must come after it.
		Transform miracle = GameObject.Find("backMiracle").transform, miracleMage = GameObject.Find("backMiracleMage").transform;
		// Each item gets its index 0 to 24 in miracleItemNo, matching the 25 sprites given to
		// MiracleMgr and MiracleMageMgr below.
		for (int i = 0; i < 25; i++)
		{
			Make("ImageMiracle" + i, miracle, typeof(MiracleItem)).GetComponent<MiracleItem>().miracleItemNo = i;
			Make("ImageMiracleMage" + i, miracleMage, typeof(MiracleItem)).GetComponent<MiracleItem>().miracleItemNo = i;
		}
		Transform hero = Panel("backHero").transform;
		foreach (string name in new[] { "ButtonChangeBrave", "ButtonChangeMage" })
			Make(name, hero, typeof(ButtonObj)).GetComponent<ButtonObj>().Enabled = false;

		// One map per stage, indexes 0 to FINAL_STAGE.
		Make("back", typeof(back)).GetComponent<back>().maps = Sprites(Global.FINAL_STAGE + 1);
		Make("Cursor", typeof(Cursor), typeof(SpriteRenderer)).transform.position = Hidden;
		Body("Player", "Player", 0.15f, null, typeof(PlayerController), typeof(Pauser));
		// The mage's transform becomes the parent of the two avatars made next.
		Transform mage = Body("PlayerMage", "PlayerMage", 0.15f, null, typeof(PlayerMageController), typeof(PauserMage)).transform;
		Body("AvatarMageRightUp", "AvatarMage", 0.15f, mage, typeof(AvatarMageController));
		Body("AvatarMageLeftUp", "AvatarMage", 0.15f, mage, typeof(AvatarMageController));
		Body("Princess", "Default", 0.15f, null, typeof(PrincessController), typeof(Animator));
		Body("RouyaMage", "Default", 0.15f, null, typeof(RouyaMageController), typeof(Animator));
		Make("rouyaL", typeof(RouyaLController));
		Make("rouyaR", typeof(RouyaRController));
		Make("PrincessDemo", typeof(PrincessDemoController));

		Make("SkillMgr", typeof(SkillMgr));
		Make("SkillMageMgr", typeof(SkillMageMgr));
		Make("ShopMgr", typeof(ShopMgr));
		Make("MenuMgr", typeof(MenuMgr));
		Make("MiracleMgr", typeof(MiracleMgr)).GetComponent<MiracleMgr>().sprMiracleItem = Sprites(25);
		Make("MiracleMageMgr", typeof(MiracleMageMgr)).GetComponent<MiracleMageMgr>().sprMiracleItem = Sprites(25);
		Make("HeroMgr", typeof(HeroMgr));
		Make("TreasureBoxMgr", typeof(TreasureBoxMgr));
		Make("ThankYouMgr", typeof(ThankYouMgr));
		Make("ThankYouMageMgr", typeof(ThankYouMageMgr));
		Make("ReviewMgr", typeof(ReviewMgr));
		Make("ContinueMgr", typeof(ContinueMgr));
		Make("AdfuriMovRewaMgr", typeof(AdfuriMovRewaMgr));
		Make("UniAdObject", typeof(UniAdScript));
		Make("EffectController", typeof(EffectController));
		Make("GuideHand", typeof(GuideHand));
		Make("AllocationStats", typeof(AllocationStats));
		Make("BillBoard", typeof(BillBoard));
		Make("GameMgr", typeof(GameMgr));
	}

	/// <summary>
	/// Unlike Body, this starts from Engine.NewPrefab rather than a scene object, so the result
	/// goes to the prefabs and not into a scene.
	/// </summary>
	static GameObject Prefab(string name, string layer, float radius, params Type[] components)
	{
		GameObject go = Engine.NewPrefab(name);
		go.layer = LayerMask.NameToLayer(layer);
		foreach (Type t in components) go.AddComponent(t);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>().radius = radius;
		return go;
	}

	static void Prefabs()
	{
		// Each monster prefab gets 41 sprites in its spr array.
		Prefab("EnemyMonster", "E", 0.1f, typeof(EnemyMonster), typeof(Pauser)).GetComponent<EnemyMonster>().spr = Sprites(41);
		Prefab("EnemyMonsterA", "E", 0.1f, typeof(EnemyMonsterA), typeof(Pauser)).GetComponent<EnemyMonsterA>().spr = Sprites(41);
		Prefab("EnemyMonsterB", "E", 0.1f, typeof(EnemyMonsterB), typeof(Pauser)).GetComponent<EnemyMonsterB>().spr = Sprites(41);
		Prefab("BossMonster", "Boss", 0.1f, typeof(BossMonster), typeof(Pauser)).GetComponent<BossMonster>().spr = Sprites(41);
		Prefab("TreasureBox", "Default", 0.1f, typeof(TreasureBox), typeof(Pauser)).GetComponent<TreasureBox>().spr = Sprites(3);
		Prefab("Shot", "Shot", 0.1f, typeof(Shot));
		Prefab("ShotBoss", "Default", 0.1f, typeof(ShotBoss));
		Prefab("ShotSword", "ShotSword", 0.1f, typeof(ShotSword));
		Prefab("L_Rose_fire", "ShotFB", 0.1f, typeof(ShotFireBall), typeof(PauserFireBall));
		Prefab("ShotCoin", "ShotCoin", 0.1f, typeof(ShotCoin));
		Prefab("Particle", "Default", 0f, typeof(Particle));
		// The radius is half a chip, 0.16 / 2 = 0.08, so the collider spans one chip;
		// Cursor.SetSelObj finds towers by this collider on the Tower layer.
		Prefab("Tower", "Tower", Field.GetChipSize() / 2, typeof(Tower));
		Prefab("Enemy", "Default", 0.1f, typeof(Enemy));
	}
}
