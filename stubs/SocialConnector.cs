// Stand-in for the SocialConnector sharing plugin: prints what it would share.
using System;

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Console.WriteLine("share: " + text + " " + url + " " + imagePath);
	}
}
