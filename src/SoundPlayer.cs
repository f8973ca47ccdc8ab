/*
 * Plays named sound effects and background music from a fixed table of resource paths built in the
 * constructor. Each sound entry owns a pool of playback slots. playSE takes the lowest free slot,
 * stamps it with the clip length and fires the clip through one shared AudioSource. update, which
 * must be called every frame, counts that time down and returns expired slots to the pool, which
 * caps how many copies of one sound overlap. Music goes through two BGMPlayer references, the
 * current track and one fading track, so a new track can start while the old one fades.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------
// サウンド再生用
//---------------------------------------------------
public class SoundPlayer {
	// SE情報
	public class SEInfo {
		/// <summary>
		/// Key in stockList; slots are numbered 0 to maxSENum - 1.
		/// </summary>
		public int index;
		/// <summary>
		/// Seconds left before this slot counts as free; playSE sets it to the clip length and
		/// update reduces it.
		/// </summary>
		public float curTime;
		/// <summary>
		/// Base volume for this slot, multiplied by Global.SeVolume and Global.MasterVolume when
		/// played.
		/// </summary>
		public float volume;

		public SEInfo(int index, float curTime, float volume) {
			this.index = index;
			this.curTime = curTime;
			this.volume = volume;
		}
	}

	// AudioClip情報
	public class AudioClipInfo {
		public string resourceName;			// リソース名
		public string name;					// サウンド名
		public AudioClip clip;				// AudioClip
		public float attenuate;				// 減衰率
		/// <summary>
		/// Free slots keyed by index, so Values[0] is always the lowest-numbered free slot.
		/// </summary>
		public SortedList<int, SEInfo> stockList = new SortedList<int, SEInfo>();	// 再生可能待ち情報リスト
		public List<SEInfo> playingList = new List<SEInfo>();					// 再生中情報リスト
		/// <summary>
		/// Field initializers run before a constructor body, so the two shorter constructors read
		/// these defaults: 7 slots and volume 0.6.
		/// </summary>
		public int maxSENum = 7;					// 同時発音数
		public float initVolume = 0.6f;					// 初期音量

		public AudioClipInfo(string resourceName, string name) {
			constructor(resourceName, name, maxSENum, initVolume);
		}

		/// <summary>
		/// The rate scales the default volume, e.g. 1.5 gives 0.6 * 1.5 = 0.9 and 2.0 gives 1.2.
		/// </summary>
		public AudioClipInfo(string resourceName, string name, float volume) {
			constructor(resourceName, name, maxSENum, initVolume * volume);
		}

		public AudioClipInfo(string resourceName, string name, int maxSENum, float initVolume) {
			constructor(resourceName, name, maxSENum, initVolume);
		}

		/// <summary>
		/// Keys 0 to maxSENum - 1 must not already be in stockList, since SortedList.Add throws on
		/// a duplicate key.
		/// </summary>
		public void constructor(string resourceName, string name, int maxSENum, float initVolume) {
			this.resourceName = resourceName;
			this.name = name;
			this.maxSENum = maxSENum;
			this.initVolume = initVolume;

			// With the rate fixed at 1.0, Mathf.Pow(attenuate, i) is 1 for every i, so all slots
			// get the same volume, e.g. seven slots of 0.6.
			this.attenuate = 1.0f;
			for (int i = 0; i < maxSENum; i++) {
				SEInfo seInfo = new SEInfo(i, 0.0f, initVolume * Mathf.Pow(attenuate, i));
				stockList.Add(seInfo.index, seInfo);
			}
		}

		/// <summary>
		/// Uses Newton's method to find p such that the geometric sum 1 + p + ... + p^(n-1),
		/// written as (1 - p^n) / (1 - p), equals 1 / initVolume, so that slot volumes initVolume *
		/// p^i add up to 1. The second lambda is the derivative of the first with respect to p, and
		/// the search starts from initVolume. Both expressions divide by zero at p = 1.
		/// </summary>
		private float calcAttenuateRate() {
			float n = maxSENum;
			// ニュートン法で方程式の解を求め利用
			float attenuateRate = NewtonMethod.run(
					p => (1.0f - Mathf.Pow(p, n)) / (1.0f - p) - 1.0f / initVolume,
					p => {
						var b = 1.0f - p;
						return (-n * Mathf.Pow(p, (n - 1.0f)) / b) + ((1.0f - Mathf.Pow(p, n)) / b / b);
					}, initVolume, 100);
			return attenuateRate;
		}
	}

	GameObject soundPlayerObj;		// サウンド用オブジェクト
	AudioSource audioSource;		// AudioSource
	BGMPlayer curBGMPlayer;			// 現在BGM再生プレイヤー
	BGMPlayer fadeOutBGMPlayer;		// フェードアウトBGM再生プレイヤー

	/// <summary>
	/// Keyed by sound name; Dictionary.Add in the constructor throws if a name is listed twice.
	/// </summary>
	Dictionary<string, AudioClipInfo> audioClips	// AudioClip情報
			= new Dictionary<string, AudioClipInfo>();

	// コンストラクタ
	public SoundPlayer() {
		// The third argument scales the default 0.6, so this entry plays at 0.6 and entries with
		// 2.0 play at 1.2.
		audioClips.Add("se_explode", new AudioClipInfo("Audio/暗闇", "se_explode", 1.0f));
		audioClips.Add("se_explodeBoss", new AudioClipInfo("Audio/雷系＿雷", "se_explodeBoss", 1.0f));
		audioClips.Add("se_explodeTbox", new AudioClipInfo("Audio/attache-case-open1", "se_explodeTbox", 1.5f));
		audioClips.Add("se_damage", new AudioClipInfo("Audio/ヒット＿通常4", "se_damage", 0.5f));
		audioClips.Add("se_critical", new AudioClipInfo("Audio/ヒット＿強打3", "se_critical", 0.6f));
		audioClips.Add("se_damageTbox", new AudioClipInfo("Audio/武器＿ナイフ", "se_damageTbox", 0.7f));
		audioClips.Add("se_click", new AudioClipInfo("Audio/flask open1", "se_click", 1.0f));
		audioClips.Add("se_coinPlus", new AudioClipInfo("Audio/Coins_Single_50", "se_coinPlus", 1.0f));
		audioClips.Add("se_fall", new AudioClipInfo("Audio/Fall", "se_fall", 1.0f));
		audioClips.Add("se_buy", new AudioClipInfo("Audio/Coins_Few_09", "se_buy", 2.0f));
		audioClips.Add("se_skillLvUp", new AudioClipInfo("Audio/jump-anime1", "se_skillLvUp", 1.0f));
		audioClips.Add("se_skillBomb", new AudioClipInfo("Audio/bomb2", "se_skillBomb", 1.0f));
		audioClips.Add("se_skillDash", new AudioClipInfo("Audio/decision12", "se_skillDash", 1.0f));
		audioClips.Add("se_skillCriticalAttack", new AudioClipInfo("Audio/eye-shine1", "se_skillCriticalAttack", 1.0f));
		audioClips.Add("se_skillBerserkerShot", new AudioClipInfo("Audio/gun2", "se_skillBerserkerShot", 1.0f));
		audioClips.Add("se_skillWarSong", new AudioClipInfo("Audio/drum-japanese1", "se_skillWarSong", 1.3f));
		audioClips.Add("se_skillTransform", new AudioClipInfo("Audio/decision21", "se_skillTransform", 1.0f));
		audioClips.Add("se_skillFireBall", new AudioClipInfo("Audio/L_Rose_fire", "se_skillFireBall", 1.0f));
		audioClips.Add("se_skillAvatar", new AudioClipInfo("Audio/knife-stab-1", "se_skillAvatar", 1.0f));
		audioClips.Add("se_skillHiddenArt", new AudioClipInfo("Audio/eye-shine1", "se_skillHiddenArt", 1.0f));
		audioClips.Add("se_skillCoinMissile", new AudioClipInfo("Audio/Coins_Few_09", "se_skillCoinMissile", 2.0f));
		audioClips.Add("se_skillTeleport", new AudioClipInfo("Audio/aura2", "se_skillTeleport", 1.3f));
		audioClips.Add("se_skillStealDiamonds", new AudioClipInfo("Audio/decision21", "se_skillStealDiamonds", 1.0f));
		audioClips.Add("se_diaPlus", new AudioClipInfo("Audio/Gems_Few_01", "se_diaPlus", 1.0f));
		audioClips.Add("se_select", new AudioClipInfo("Audio/knife-throw1", "se_select", 1.0f));
		audioClips.Add("se_levelUpItem", new AudioClipInfo("Audio/magic-cure4", "se_levelUpItem", 1.0f));
		audioClips.Add("se_buyNextItem", new AudioClipInfo("Audio/ban1", "se_buyNextItem", 1.0f));
		audioClips.Add("se_satanVoice", new AudioClipInfo("Audio/zombie-voice3", "se_satanVoice", 1.0f));
		audioClips.Add("se_kyaaa", new AudioClipInfo("Audio/line-girl1-kyaaa1", "se_kyaaa", 1.0f));
		audioClips.Add("se_hpPlus", new AudioClipInfo("Audio/magic-cure1", "se_hpPlus", 1.0f));
		audioClips.Add("se_weaponPlus", new AudioClipInfo("Audio/katana-clash3", "se_weaponPlus", 1.0f));
		audioClips.Add("se_weaponMagePlus", new AudioClipInfo("Audio/billiard-shot1", "se_weaponMagePlus", 1.0f));
		audioClips.Add("bgm_congratulations", new AudioClipInfo("Music/Fantasy victory (free)", "bgm_congratulations", 1.0f));
		audioClips.Add("bgm_main", new AudioClipInfo("Music/game_maoudamashii_4_field09", "bgm_main", 1.0f));
		audioClips.Add("bgm_mainMage", new AudioClipInfo("Music/game_maoudamashii_4_field03", "bgm_mainMage", 1.0f));
		// playBGM reads only resourceName and initVolume from music entries; for this one the
		// volume is 0.6 * 0.6 = 0.36.
		audioClips.Add("bgm_boss", new AudioClipInfo("Music/RPG Battle Music", "bgm_boss", 0.6f));
	}

	public void dummy() {
	}

	// 更新
	public void update() {
		// 再生中SE更新
		foreach (AudioClipInfo clipInfo in audioClips.Values) {
			// Builds a fresh list instead of removing items from the list being enumerated, which
			// would throw inside foreach.
			List<SEInfo> playingList = new List<SEInfo>();
			foreach (SEInfo seInfo in clipInfo.playingList) {
				// 残り時間を減らし、最大時間に満たな場合は再生中情報リストに入れ直す
				seInfo.curTime -= Time.deltaTime;
				// A slot whose time reaches zero or below goes back to stockList under its own
				// index; that key is free because playSE removed it when the slot started.
				if (seInfo.curTime > 0) {
					playingList.Add(seInfo);
				} else {
					// そうではない場合は再生待ち情報リストに入れる
					clipInfo.stockList.Add(seInfo.index, seInfo);
				}
			}
			clipInfo.playingList = playingList;
		}

		// BGM更新
		if (curBGMPlayer != null) {
			// Both players are updated, so a track that is fading out keeps progressing while the
			// new one plays.
			curBGMPlayer.update();
		}
		if (fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.update();
		}
	}

	// SE再生
	//   戻り値 : true で再生成功
	public bool playSE(string seName) {
		AudioClipInfo clipInfo;
		// An unknown name returns false without loading or creating anything.
		if (audioClips.ContainsKey(seName)) {
			clipInfo = audioClips[seName];
		} else {
			return false;
		}

		// リソースからロード
		if (clipInfo.clip == null) {
			// The clip is loaded on first use and cached on the entry for later calls.
			clipInfo.clip = (AudioClip)Resources.Load(clipInfo.resourceName);
		}
		if (clipInfo.clip == null) {
			Debug.LogWarning("SE " + seName + " is not found.");
		}

		// The player object and its single AudioSource are created on the first successful lookup.
		// Every sound shares that source, and PlayOneShot lets overlapping clips mix.
		if (soundPlayerObj == null) {
			// 再生オブジェクトを作成
			soundPlayerObj = new GameObject("SoundPlayer");
			// アタッチ
			audioSource = soundPlayerObj.AddComponent<AudioSource>();
		}
		float maxTime = clipInfo.clip.length;	// 最大再生時間を計算

		// When every slot is busy, e.g. the eighth call within one clip length for a seven-slot
		// entry, nothing plays and false is returned.
		if (clipInfo.stockList.Count > 0) {
			// 再生待ち情報リストの先頭を取り出す
			SEInfo seInfo = clipInfo.stockList.Values[0];
			// 最大時間を入れる
			seInfo.curTime = maxTime;
			// 再生中情報リストに入れる
			clipInfo.playingList.Add(seInfo);
			// 再生待ち情報リストから消しておく
			clipInfo.stockList.Remove(seInfo.index);
			// 再生する
			audioSource.PlayOneShot(clipInfo.clip, seInfo.volume * Global.SeVolume * Global.MasterVolume);
			return true;
		}
		return false;
	}

	// BGM再生
	//   bgmName : BGM名
	//   fadeTime : フェード時間
	public void playBGM(string bgmName, float fadeTime) {
		// フェードアウトしているものがあったら音を鳴らさないように
		if (fadeOutBGMPlayer != null) {
			// Any track still fading from an earlier switch is destroyed before the current track
			// takes its place.
			fadeOutBGMPlayer.destroy();
		}

		// 現在なっているものがあったらフェードアウトを行う
		if (curBGMPlayer != null) {
			curBGMPlayer.stopBGM(fadeTime);
			fadeOutBGMPlayer = curBGMPlayer;
		}

		// An unknown name still replaces the current player with an empty BGMPlayer, so the old
		// track fades out and nothing new starts.
		if (!audioClips.ContainsKey(bgmName)) {
			curBGMPlayer = new BGMPlayer();
		} else {
			curBGMPlayer = new BGMPlayer(audioClips[bgmName].resourceName, audioClips[bgmName].initVolume);
			curBGMPlayer.playBGM(fadeTime);
		}
	}

	// BGM再開
	public void playBGM() {
		// Tracks that have already finished fading out are not restarted.
		if (curBGMPlayer != null && !curBGMPlayer.hadFadeOut()) {
			curBGMPlayer.playBGM();
		}
		if (fadeOutBGMPlayer != null && !fadeOutBGMPlayer.hadFadeOut()) {
			fadeOutBGMPlayer.playBGM();
		}
	}

	// BGM一時停止
	public void pauseBGM() {
		if (curBGMPlayer != null) {
			curBGMPlayer.pauseBGM();
		}
		if (fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.pauseBGM();
		}
	}

	// BGM停止
	public void stopBGM(float fadeTime) {
		if (curBGMPlayer != null) {
			curBGMPlayer.stopBGM(fadeTime);
		}
		if (fadeOutBGMPlayer != null) {
			fadeOutBGMPlayer.stopBGM(fadeTime);
		}
	}

	// BGM再生音量変更
	public void changeVolumeBGM(float volumeRate, float fadeTime) {
		// Only the current track changes volume; a fading track keeps its own.
		if (curBGMPlayer != null) {
			curBGMPlayer.changeVolumeBGM(volumeRate, fadeTime);
		}
	}
}
