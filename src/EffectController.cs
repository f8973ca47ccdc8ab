using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reward and victory effects: each is a ParticleSystem on a child of this object, started at
/// a point and stopped again; Pause and Play hold and resume all that are running.
/// </summary>
public class EffectController : MonoBehaviour
{
	List<ParticleSystem> _paused = new List<ParticleSystem>();

	void Begin(string effect, float x, float y)
	{
		Transform t = transform.Find(effect);
		t.position = new Vector3(x, y, 0);
		t.gameObject.SetActive(true);
		t.GetComponent<ParticleSystem>().Play();
	}

	void End(string effect)
	{
		transform.Find(effect).GetComponent<ParticleSystem>().Stop();
	}

	public void CoinRainStart(float x, float y) { Begin("CoinRain", x, y); }
	public void CoinRainStop() { End("CoinRain"); }
	public void HpRainStart(float x, float y) { Begin("HpRain", x, y); }
	public void HpRainStop() { End("HpRain"); }
	public void WeaponRainStart(float x, float y) { Begin("WeaponRain", x, y); }
	public void WeaponRainStop() { End("WeaponRain"); }
	public void DiaEffectStart(float x, float y) { Begin("DiaEffect", x, y); }
	public void DiaEffectStop() { End("DiaEffect"); }
	public void GameWin(float x, float y) { Begin("GameWin", x, y); }
	public void GameWinStop() { End("GameWin"); }

	public void Pause()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			if (ps.isPlaying) {
				ps.Pause();
				_paused.Add(ps);
			}
		}
	}

	public void Play()
	{
		foreach (ParticleSystem ps in _paused) {
			ps.Play();
		}
		_paused.Clear();
	}
}
