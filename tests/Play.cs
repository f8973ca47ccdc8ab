using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// A player at the host: runs commands through the host's command runner in a data folder of its
/// own, and keeps what the game printed.
public sealed class Play : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	CommandRunner runner;

	public Play(string seed = "1")
	{
		FreshStatics();
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
		Environment.SetEnvironmentVariable("GAME_SEED", seed);
		Console.SetOut(output);
	}

	static readonly (FieldInfo field, object value)[] initialStatics = GameStatics();

	static (FieldInfo, object)[] GameStatics()
	{
		Type[] types = typeof(GameMgr).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).Append(typeof(Singleton<SoundPlayer>)).ToArray();
		foreach (Type t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		return types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();
	}

	/// The game's statics as a new process has them, so that each test starts the app anew.
	static void FreshStatics()
	{
		foreach ((FieldInfo field, object value) in initialStatics)
		{
			field.SetValue(null, value);
			if (value is System.Collections.IList list && !list.IsFixedSize) list.Clear();
		}
	}

	/// Writes a save before the game starts.
	public Play Save(Action<SaveData> edit)
	{
		SaveData data = File.Exists(SavePath) ? Load() : new SaveData();
		edit(data);
		using (StreamWriter w = new StreamWriter(SavePath)) new XmlSerializer(typeof(SaveData)).Serialize(w, data);
		return this;
	}

	string SavePath { get { return Path.Combine(Dir, "SaveData.xml"); } }

	/// A save as making friends with the mage leaves it, with the mage chosen.
	public static void Mage(SaveData s)
	{
		s.DemoFlag = false;
		s.LVMage = 1;
		s.PlayerSelect = 1;
		s.PlayerMageHp = s.PlayerMageHpMax = s.PlayerMageStr = 3000;
		s.PlayerMageSpd = 150;
		s.PlayerMageCha = 100;
		s.CoinMissileCoolDownSec = 600;
		s.FireBallCoolDownSec = 720;
	}

	/// A save with the holy sword on for the next hour: every blow of the brave is a critical of
	/// 1x strength, which the sword's level 20 doubles.
	public static void HolySword(SaveData s)
	{
		s.DemoFlag = false;
		s.CriticalChance = 1;
		s.CriticalDamage = 1;
		s.CriticalAttackStatus = 1;
		s.CriticalAttackLV = 20;
		s.CriticalAttackEffectEndTime = DateTime.Now.AddHours(1);
	}

	/// What the save file holds now.
	public SaveData Load()
	{
		using (StreamReader r = new StreamReader(SavePath)) return (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(r);
	}

	/// Starts the game (or starts it again on the same folder) and runs the commands.
	public Play Start(params string[] commands)
	{
		runner = new CommandRunner();
		runner.Boot();
		return Run(commands);
	}

	public Play Run(params string[] commands)
	{
		foreach (string c in commands) runner.Run(c);
		return this;
	}

	/// Leaves the app, as at the end of the host's input.
	public Play End()
	{
		runner.End();
		return this;
	}

	public string Output { get { return output.ToString(); } }

	/// The label OBJECT shows now.
	public string Label(string name)
	{
		int before = output.GetStringBuilder().Length;
		CommandRunner.Show(name);
		string line = output.ToString().Substring(before).Trim();
		return line.Substring(name.Length + 2);
	}

	/// Whether the button takes presses now.
	public bool Enabled(string button)
	{
		return GameObject.Find(button).GetComponent<ButtonObj>().Enabled;
	}

	/// Holds the screen on the target for up to that many seconds, as it moves, until the hero
	/// first hits a monster or the game pauses or leaves play.
	public Play Chase(Token target, float seconds)
	{
		Camera cam = Camera.main;
		Global.MonsterHpMax = 0;
		for (int i = 0; i < seconds * 60 && target.gameObject.activeInHierarchy && GameMgr._state == GameMgr.eState.Main && Global.MonsterHpMax == 0 && !Global.PauseFlag; i++)
		{
			float h = cam.orthographicSize * 2;
			float sx = (target.X - cam.transform.position.x) / (h * 320f / 480f) * 320 + 160;
			float sy = (target.Y - cam.transform.position.y) / h * 480 + 240;
			Run(FormattableString.Invariant($"hold {sx:F1} {sy:F1} 0.0167"));
		}
		return this;
	}

	/// Waits, a second at a time, up to that many seconds for an active T that matches.
	public T Await<T>(Func<T, bool> match, float seconds) where T : Component
	{
		for (int i = 0; i <= seconds; i++)
		{
			T found = Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).FirstOrDefault(match);
			if (found != null) return found;
			Run("wait 1");
		}
		throw new Xunit.Sdk.XunitException("none came: " + typeof(T).Name);
	}

	/// Chases the target until it is dead, as the hero keeps walking into it.
	public Play Kill(Token target, float seconds)
	{
		for (int i = 0; i < seconds * 2 && target.gameObject.activeInHierarchy && GameMgr._state == GameMgr.eState.Main; i++)
			Chase(target, 0.5f);
		return this;
	}

	/// Runs the commands while the newest screenshot is held open, as while it is still being written.
	public Play HoldingScreenshot(params string[] commands)
	{
		FileInfo shot = new DirectoryInfo(Global.ScreenShotFolder).GetFiles("screenshot*.png").OrderBy(f => f.LastWriteTimeUtc).Last();
		using (new FileStream(shot.FullName, FileMode.Open, FileAccess.Read, FileShare.None)) return Run(commands);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
