using UnityEngine;
using UnityEngine.UI;  //忘れないように

public class MasterVolumeSliderScript : MonoBehaviour {

    Slider slider;

	// Use this for initialization
	void Start () {
        //スライダーのコンポーネント
        slider = GetComponent<Slider>();
        //マスター音量をスライダーに反映する
        slider.value = Global.MasterVolume;
    }
	
	// Update is called once per frame
	void Update () {
        // Writes only when the slider moves, so the music volume is not reset every frame.
        if (slider.value != Global.MasterVolume)
        {
            Global.MasterVolume = slider.value;
            // Music plays at master times BGM volume, for example 0.5 times 0.8 gives 0.4.
            Singleton<SoundPlayer>.instance.changeVolumeBGM(Global.MasterVolume * Global.BgmVolume, 0.4f);
        }

    }

}
