using System;
using System.IO;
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
		Directory.CreateDirectory(Dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Dir);
		Environment.SetEnvironmentVariable("GAME_SEED", seed);
		Console.SetOut(output);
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

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.Empty(Engine.Errors);
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}
