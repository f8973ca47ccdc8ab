using UnityEngine;
using UnityEngine.UI;

public class TapZoomToggleScript : MonoBehaviour
{
	Toggle toggle;

	// Use this for initialization
	void Start()
	{
		this.toggle = GetComponent<Toggle>();
		// Show the saved flag on the toggle.
		toggle.isOn = Global.saveData.TapZoomFlag;
	}
		
	// Update is called once per frame
	void Update()
	{
	}

	public void OnToggleTapZoom(bool flag)
	{
		// Changes the in-memory save data only. This class never writes it out.
		Global.saveData.TapZoomFlag = flag;
	}
}
