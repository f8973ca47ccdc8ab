// Stand-in for the BraneDex message box plugin: prints the box and keeps its callback until the host answers it.
using System;

namespace BraneDex.MessageBox
{
	public static class MsgBox
	{
		static int openId;
		static DialogResultMethod callback;

		public static bool IsOpen { get { return callback != null; } }

		public static void Show(int id, string message, string title, MsgBoxButtons buttons, MsgBoxStyle style, DialogResultMethod method, bool modal)
		{
			openId = id;
			callback = method;
			Console.WriteLine("message box: " + title + ": " + message + " [" + buttons + "]");
		}

		public static void Close() { callback = null; }

		/// The player's answer: the box closes and calls back.
		public static bool Answer(DialogResult result)
		{
			DialogResultMethod method = callback;
			if (method == null) return false;
			callback = null;
			method(openId, result);
			return true;
		}
	}
}
