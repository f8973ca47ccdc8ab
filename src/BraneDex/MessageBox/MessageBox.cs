/*
 * Lists which button sets and which styles a message box can use.
 */
using UnityEngine;

namespace BraneDex.MessageBox
{
	public enum MsgBoxButtons
	{
		OK = 0,
		OK_CANCEL = 1,
		YES_NO = 2,
		YES_NO_CANCEL = 3,
	}
	
	public enum MsgBoxStyle
	{	
		Information = 0,
		Question = 1,
		Warning = 2,
		Error = 3,
		Custom = 4,
	}
}
