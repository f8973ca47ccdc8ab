/*
 * Lists dialog button results and the callback type that receives them with an id.
 */
using UnityEngine;

namespace BraneDex.MessageBox
{
	public delegate void DialogResultMethod(int id, DialogResult result);
	
	public enum DialogResult
	{
		YES_OK = 0,
		NO = 1,
		CANCEL = 2,
	}	
}
