// Stand-in for Unity's UI, EventSystems and Advertisements namespaces: widgets hold their values; an ad is reported watched.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float value;
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	/// Imported by the scripts; nothing of it is called.
	public class EventSystem : Behaviour { }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// Ads are not rebuilt: Show reports the ad as watched to the end.
	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId) { isInitialized = true; }
		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("ad shown: " + placementId);
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
