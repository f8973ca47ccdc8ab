using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label on a UI Text.
/// </summary>
public class TextObj : MonoBehaviour
{
	public string Label {
		set { GetComponent<Text>().text = value; }
	}

	public void SetLabelFormat(string format, params object[] args)
	{
		Label = string.Format(format, args);
	}
}
