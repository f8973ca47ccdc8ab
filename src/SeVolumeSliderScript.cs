using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps Global.SeVolume in step with the slider on this object.
/// </summary>
public class SeVolumeSliderScript : MonoBehaviour {

	private Slider slider;

	// Use this for initialization
	void Start () {
		slider = GetComponent<Slider>();
		// スライダーの値を音量に設定
		slider.value = Global.SeVolume;
	}
	
	// Update is called once per frame
	void Update () {
		// スライダーを動かされたら
		if(slider.value != Global.SeVolume){
			// スライダーの値を音量に設定
			Global.SeVolume = slider.value;
		}
	}
}
