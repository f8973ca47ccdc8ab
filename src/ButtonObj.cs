using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI Button: whether it takes presses, the text of its label, and the sound it plays when
/// pressed.
/// </summary>
public class ButtonObj : MonoBehaviour
{
	string _seClick = "se_click";

	public bool Enabled {
		get { return GetComponent<Button>().interactable; }
		set { GetComponent<Button>().interactable = value; }
	}

	/// The text of the child label.
	public void FormatLabel(string format, params object[] args)
	{
		transform.Find("Text").GetComponent<Text>().text = string.Format(format, args);
	}

	public void SetSeClick(string seName)
	{
		_seClick = seName;
	}

	public void OffSeClick()
	{
		_seClick = null;
	}

	/// The press itself: the button takes no second press until the game enables it again, and
	/// plays its click sound, if it has one.
	public void Click()
	{
		Enabled = false;
		if (_seClick != null) {
			Singleton<SoundPlayer>.instance.playSE(_seClick);
		}
	}
}
