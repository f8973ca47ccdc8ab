using UnityEngine;

/// <summary>
/// One piece of music on its own object and AudioSource, fading in and out over time. Made
/// without a name it plays nothing.
/// </summary>
public class BGMPlayer
{
	GameObject _obj;
	AudioSource _source;
	float _initVolume;
	float _fromVolume;
	float _toVolume;
	float _fadeTime;
	float _time;
	bool _fading;
	bool _fadingOut;
	bool _hadFadeOut;

	/// A player for a name that has no music: it has no source, so every call does nothing.
	public BGMPlayer()
	{
	}

	public BGMPlayer(string resourceName, float volume)
	{
		_obj = new GameObject("BGMPlayer");
		Object.DontDestroyOnLoad(_obj);
		_source = _obj.AddComponent<AudioSource>();
		_source.clip = (AudioClip)Resources.Load(resourceName);
		_source.loop = true;
		_source.volume = 0f;
		_initVolume = volume;
	}

	public void playBGM()
	{
		if (_source == null) {
			return;
		}
		_source.Play();
	}

	/// Starts from silence and fades up to the set volume.
	public void playBGM(float fadeTime)
	{
		if (_source == null) {
			return;
		}
		_source.volume = 0f;
		_source.Play();
		FadeTo(_initVolume * Global.MasterVolume * Global.BgmVolume, fadeTime);
	}

	public void pauseBGM()
	{
		if (_source == null) {
			return;
		}
		_source.Pause();
	}

	/// Fades out, then stops.
	public void stopBGM(float fadeTime)
	{
		if (_source == null) {
			return;
		}
		FadeTo(0f, fadeTime);
		_fadingOut = true;
	}

	public void changeVolumeBGM(float volumeRate, float fadeTime)
	{
		if (_source == null || _fadingOut) {
			return;
		}
		FadeTo(_initVolume * volumeRate, fadeTime);
	}

	void FadeTo(float volume, float fadeTime)
	{
		_fromVolume = _source.volume;
		_toVolume = volume;
		_fadeTime = fadeTime;
		_time = 0f;
		_fading = true;
	}

	public void update()
	{
		if (_source == null || !_fading) {
			return;
		}
		_time += Time.deltaTime;
		float rate = _fadeTime <= 0f ? 1f : Mathf.Min(1f, _time / _fadeTime);
		_source.volume = _fromVolume + (_toVolume - _fromVolume) * rate;
		if (rate >= 1f) {
			_fading = false;
			if (_fadingOut) {
				_source.Stop();
				_hadFadeOut = true;
			}
		}
	}

	public bool hadFadeOut()
	{
		return _hadFadeOut;
	}

	public void destroy()
	{
		if (_obj != null) {
			Object.Destroy(_obj);
		}
		_source = null;
	}
}
