using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BraneDex.MessageBox;
using UnityEngine;
using UnityEngine.UI;

/// Runs the player's commands against the game, with frames between them.
public class CommandRunner
{
	public bool Quit { get { return Engine.QuitRequested; } }

	/// Registers the scenes and prefabs and loads the boot scene.
	public void Boot()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadSceneNow("blank");
	}

	/// As when the player leaves the app: the game hears it is paused, and the settings are kept.
	public void End()
	{
		Engine.Broadcast("OnApplicationPause", true);
		PlayerPrefs.Save();
	}

	public void Frames(int n)
	{
		for (int i = 0; i < n && !Quit; i++) Engine.Step();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static int Seconds(string s) { return (int)Math.Round(Number(s) / Engine.FrameTime); }

	/// One command line; blank lines and lines starting with # are skipped.
	public void Run(string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		try
		{
			switch (a[0])
			{
				case "wait": Frames(Seconds(a[1])); break;
				case "press": Press(a[1], a[2], a.Length > 3 ? a[3] : null); break;
				case "key":
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
					Frames(1);
					break;
				case "tap":
					Input.Touch(Number(a[1]), Number(a[2]));
					Frames(1);
					Input.Release();
					break;
				case "hold":
					for (int i = Seconds(a[3]); i > 0 && !Quit; i--)
					{
						Input.Touch(Number(a[1]), Number(a[2]));
						Frames(1);
					}
					Input.Release();
					break;
				case "slide":
					GameObject slider = OnScreen(a[1]);
					if (slider != null) slider.GetComponent<Slider>().value = Number(a[2]);
					Frames(1);
					break;
				case "toggle":
					GameObject toggled = OnScreen(a[1]);
					if (toggled != null)
					{
						toggled.GetComponent<Toggle>().isOn = a[3] == "on";
						Call(toggled, a[2], a[3] == "on" ? "true" : "false");
					}
					Frames(1);
					break;
				case "answer":
					if (!MsgBox.Answer((DialogResult)Enum.Parse(typeof(DialogResult), a[1]))) Console.WriteLine("no message box is open");
					Frames(1);
					break;
				case "show": Show(a.Length > 1 ? a[1] : null); break;
				default: Console.WriteLine("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("bad command: " + line);
		}
	}

	/// The active object of that name, where the player can touch it (the game parks what it hides at x 10000).
	static GameObject OnScreen(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null && Math.Abs(go.transform.position.x) < 5000) return go;
		Console.WriteLine(name + " is not on screen");
		return null;
	}

	/// Taps a button; the scene wires it to Method of the Type component, on the button or on the object named after the Type.
	void Press(string objectName, string handler, string arg)
	{
		GameObject button = OnScreen(objectName);
		ButtonObj buttonObj = button == null ? null : button.GetComponent<ButtonObj>();
		if (buttonObj != null && !buttonObj.Enabled) Console.WriteLine(objectName + " is disabled");
		else if (buttonObj != null)
		{
			buttonObj.Click();
			Call(button, handler, arg);
		}
		Frames(1);
	}

	static void Call(GameObject pressed, string handler, string arg)
	{
		string[] parts = handler.Split('.');
		Type type = typeof(GameMgr).Assembly.GetType(parts[0]);
		if (type == null) throw new ArgumentException("no such script: " + parts[0]);
		GameObject owner = Array.Exists(pressed.GetComponents<Component>(), c => type.IsInstanceOfType(c)) ? pressed : GameObject.Find(parts[0]);
		Component target = owner.GetComponent(type);
		object[] args = new object[0];
		if (arg != null)
		{
			MethodInfo m = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) throw new ArgumentException("no such handler: " + handler);
			args = new object[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		}
		if (!Engine.Send(target, parts[1], args)) throw new ArgumentException("no such handler: " + handler);
	}

	/// Prints the object's label, or its position and whether it is active; with no object, what OnGUI drew last.
	public static void Show(string name)
	{
		if (name == null)
		{
			foreach (string drawn in GUI.Drawn) Console.WriteLine(drawn);
			return;
		}
		GameObject go = GameObject.Find(name) ?? Engine.Objects.First(o => o.name == name);
		Text[] texts = go.GetComponents<Text>();
		if (texts.Length > 0) Console.WriteLine(name + ": " + texts[0].text);
		else Console.WriteLine(name + ": " + go.transform.position + (go.activeInHierarchy ? " active" : " inactive"));
	}
}
