/*
 * Keeps a UI slider in step with Global.BgmVolume: it starts from the stored value, and each frame
 * any change is written back and applied as master times BGM volume.
 */
using UnityEngine;
using UnityEngine.UI;


public class BgmVolumeSliderScript : MonoBehaviour
{
    private Slider slider;
    
	void Start()
	{
        slider = GetComponent<Slider>();
		slider.value = Global.BgmVolume;
	}
	
	void Update()
	{
		if(slider.value != Global.BgmVolume)
		{
			// 前回と値が変化した場合は更新処理
			Global.BgmVolume = slider.value;
			Singleton<SoundPlayer>.instance.changeVolumeBGM(Global.MasterVolume * Global.BgmVolume, 0.4f);
		}
	}
}
