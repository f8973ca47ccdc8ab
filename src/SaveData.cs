using System;
using UnityEngine;

/// <summary>
/// Serializable so FileController can write it whole; field initializers are the values of a new
/// save.
/// </summary>
[Serializable]
public class SaveData {
	//------- 追加項目　ここから -------//
	public int PlayerSelect;				//選択キャラ
	/// <summary>
	/// Starts at 1, not 0.
	/// </summary>
	public int ContinueLevel = 1;			//崖コンティニューレベル
	public int ContinueStage;				//前回たどり着いたステージ番号
	/// <summary>
	/// Set only on first launch.
	/// </summary>
	public float Coin;						//コイン数//初回起動時のみ設定


	public bool CursorDispFlag = true;			//カーソル表示フラグ
	public bool HpBarDispFlag = true;			//ヒットポイント表示フラグ
	public bool DamageDispFlag = true;			//ダメージ表示フラグ
	public int LanguageNo = 1;			//言語モード
	//7.00追記
	public bool TutorialFlag = true;			//チュートリアルフラグ
	//7.01追記
	public bool TutorialFlagAttack = true;	//チュートリアルフラグ
	public bool TutorialFlagShop = true;	//チュートリアルフラグ
	public bool TutorialFlagSkill = true;	//チュートリアルフラグ
	public bool TutorialFlagMiracle = true;	//チュートリアルフラグ
	//8.00追記
	public bool TutorialFlagHero = true;		//チュートリアルフラグ
	/// <summary>
	/// Fields from here on default to false or 0 unless set.
	/// </summary>
	public bool EndInterAdClickFlag;			//8.00　終了時インタースティシャル広告クリック判定
	public bool TapZoomFlag;					//8.00　タップズーム
	public int ThankYouMageFlag;				//8.00　サンクスメイジ
	public bool DemoFlag = true;					//8.00　開始デモ判定
	//9.00追記
	public float Dia;							//ダイヤ
	public float PlusCoin;						//追加コイン
	public float PlusDia;						//追加ダイヤ
	public float PlusHp;						//追加HP
	public float PlusWeapon;					//追加武器

	/// <summary>
	/// The brave's level starts at 1; LVMage starts at 0.
	/// </summary>
	public float LV = 1;						//レベル
	public float LVMage;						//メイジのレベル
	public float XP;							//経験値
	public float XPMage;						//メイジの経験値
	//ブレイブ
	public float PlayerHp = 100;				//プレイヤーHP
	public float PlayerHpMax = 100;				//プレイヤーHP
	public float PlayerStr = 100;				//プレイヤー攻撃力
	public float PlayerDef = 100;				//プレイヤー防御力
	public float PlayerInt = 100;				//プレイヤー魔法力
	public float PlayerMen = 100;				//プレイヤー精神力
	public float PlayerSpd = 100;				//プレイヤー速さ
	public float PlayerLuc = 100;				//プレイヤー運
	public float PlayerCha = 100;				//プレイヤー魅力
	/// <summary>
	/// A 0.05 chance with a multiplier of 2.0.
	/// </summary>
	public float CriticalChance = 0.05f;		//クリティカルチャンス
	public float CriticalDamage = 2.0f;			//クリティカルダメージ
	//メイジ
	public float PlayerMageHp;					//メイジHP
	public float PlayerMageHpMax;				//メイジHP
	public float PlayerMageStr;					//メイジ攻撃力
	public float PlayerMageSpd;					//メイジ速さ
	public float PlayerMageCha;					//メイジ魅力
	public float CriticalChanceMage;			//メイジのクリティカルチャンス
	public float CriticalDamageMage;			//メイジのクリティカルダメージ
	//状態異常系
	//説明：取得状態,使用状態,効果時間,効果時間,クールタイム,クールタイム

	//ブレイブ
	public float BombEffectSec = 3.0f;			//攻略共通、時間停止秒
	/// <summary>
	/// With a 3 second effect and a 720 second cooldown, the skill is active 3 of every 720
	/// seconds.
	/// </summary>
	public float BombCoolDownSec = 720.0f;		//攻略共通、クールダウン秒

	/// <summary>
	/// 0 means not acquired and 1 means unlocked.
	/// </summary>
	public float BombLV;			//レベル,0=未取得、1=解放
	/// <summary>
	/// -1 is locked, 0 is waiting and 1 is in use.
	/// </summary>
	public int BombStatus;			//今使ってるかどうか,-1=未解放 0=待機中 1=使用中//効果時間判定フラグ
	/// <summary>
	/// Unset DateTime fields hold DateTime.MinValue, not a real time.
	/// </summary>
	public DateTime BombEffectEndTime;			//効果時間,経過したら0.
	public DateTime BombCoolDownEndTime;			//クールタイム、

	public float DashEffectSec = 10.0f;			//攻略共通、攻撃力秒
	public float DashCoolDownSec = 300.0f;		//攻略共通、クールダウン秒
	public float DashLV;			//レベル,0=未取得、1=解放
	public int DashStatus;			//今使ってるかどうか,-1=未解放 0=待機中 1=使用中//効果時間判定フラグ
	public DateTime DashEffectEndTime;			//効果時間,経過したら0.
	public DateTime DashCoolDownEndTime;			//クールタイム、

	public float CriticalAttackEffectSec = 10.0f;//攻略共通、さらにクリティカルが出やすくなり、クリティカルの威力が増す
	public float CriticalAttackCoolDownSec = 420.0f;//攻略共通、クールダウン秒
	public float CriticalAttackLV;			//レベル,0=未取得、1=解放
	public int CriticalAttackStatus;//使用中か5秒間持続＋クールタイム//効果時間判定フラグ
	public DateTime CriticalAttackEffectEndTime;		//効果時間
	public DateTime CriticalAttackCoolDownEndTime;			//クールタイム
	
	public float BerserkerShotLV;			//レベル,0=未取得、1=解放
	public int BerserkerShotStatus;			//今使ってるかどうか-1=未解放 0=待機中 1=使用中　持続 透明永遠、障害物何でもを破って進む//効果時間判定フラグ
	/// <summary>
	/// The effect seconds are 0 unless set elsewhere, whatever the comment says.
	/// </summary>
	public float BerserkerShotEffectSec;	//持続時間10秒
	public DateTime BerserkerShotEffectEndTime;		//効果時間
	/// <summary>
	/// 600 seconds is the 10 minutes named in the comment.
	/// </summary>
	public float BerserkerShotCoolDownSec = 600.0f;	//クールタイム10分
	public DateTime BerserkerShotCoolDownEndTime;	//クールタイム

	public float WarSongEffectSec = 10.0f;			//攻略共通、攻守そうとも5秒間あげる
	public float WarSongCoolDownSec = 480.0f;		//攻略共通、クールダウン秒
	public float WarSongLV;			//レベル,0=未取得、1=解放
	public int WarSongStatus;		//今使ってるかどうか,-1=未解放 0=待機中 1=使用中//効果時間判定フラグ
	public DateTime WarSongEffectEndTime;			//効果時間,経過したら0.
	public DateTime WarSongCoolDownEndTime;			//クールタイム、

	public float TransformEffectSec = 10.0f;		//攻略共通、攻守そうとも2倍、移動速度も2倍
	public float TransformCoolDownSec = 360.0f;		//攻略共通、クールダウン秒
	public float TransformLV;			//レベル,0=未取得、1=解放
	public int TransformStatus;			//今使ってるかどうか,-1=未解放 0=待機中 1=使用中//効果時間判定フラグ
	public DateTime TransformEffectEndTime;			//効果時間,経過したら0.
	public DateTime TransformCoolDownEndTime;		//クールタイム、

	//マジシャン
	public float FireBallLV;		//レベル,0=未取得、1=解放
	public int FireBallStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　使用不可 白黒グレー配色
	public float FireBallEffectSec;			//発射体が飛んでいく秒
	public DateTime FireBallEffectEndTime;			//効果時間、0=待機
	public float FireBallCoolDownSec;		//次使えるまでの秒
	public DateTime FireBallCoolDownEndTime;			//クールタイム

	public float AvatarLV;			//レベル,0=未取得、1=解放
	public int AvatarStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　透明状態、敵はダメージ受けない
	public float AvatarEffectSec;			//存続時間
	public DateTime AvatarEffectEndTime;			//効果時間、0=待機
	public float AvatarCoolDownSec;			//次使えるまでの秒
	public DateTime AvatarCoolDownEndTime;			//クールタイム

	public float HiddenArtLV;		//レベル,0=未取得、1=解放
	public int HiddenArtStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　攻撃力2倍、移動速度2倍
	public float HiddenArtEffectSec;		//存続時間
	public DateTime HiddenArtEffectEndTime;			//効果時間、0=待機
	public float HiddenArtCoolDownSec;		//次使えるまでの秒
	public DateTime HiddenArtCoolDownEndTime;			//クールタイム、0=待機

	//ダイヤスキル
	public float CoinMissileLV;		//レベル,0=未取得、1=解放
	public int CoinMissileStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　攻撃力2倍、移動速度2倍
	public float CoinMissileEffectSec;		//存続時間
	public DateTime CoinMissileEffectEndTime;			//効果時間、0=待機
	public float CoinMissileCoolDownSec;		//次使えるまでの秒
	public DateTime CoinMissileCoolDownEndTime;			//クールタイム、0=待機

	public float StealDiamondsLV;		//レベル,0=未取得、1=解放
	public int StealDiamondsStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　攻撃力2倍、移動速度2倍
	public float StealDiamondsEffectSec;		//存続時間
	public DateTime StealDiamondsEffectEndTime;			//効果時間、0=待機
	public float StealDiamondsCoolDownSec;		//次使えるまでの秒
	public DateTime StealDiamondsCoolDownEndTime;			//クールタイム、0=待機

	public float TeleportLV;		//レベル,0=未取得、1=解放
	public int TeleportStatus;		//今使ってるかどうか-1=未解放 0=待機中 1=使用中　攻撃力2倍、移動速度2倍
	/// <summary>
	/// Teleport is the only diamond skill with default times: 4 seconds on, 60 seconds cooldown.
	/// </summary>
	public float TeleportEffectSec = 4.0f;		//存続時間
	public DateTime TeleportEffectEndTime;			//効果時間、0=待機
	public float TeleportCoolDownSec = 60.0f;		//次使えるまでの秒
	public DateTime TeleportCoolDownEndTime;			//クールタイム、0=待機



	//ルールなど
	public float Distance;						//距離
	/// <summary>
	/// ReviewMgr rounds this value into the share text.
	/// </summary>
	public float DistanceRec;					//ゲーム終了時の距離
	public float DistanceRecBest;				//距離ベスト
	public float DistanceContinue;			//ゲーム終了時の距離記憶してる
	public float Time;							//時間
	public float TimeRec;						//ゲーム終了時の時間
	/// <summary>
	/// Starts very high so the first finish time is always lower.
	/// </summary>
	public float TimeRecBest = 100000000;		//終了時間ベスト

	/// <summary>
	/// 1 or 0 only.
	/// </summary>
	public int ColorPanelTime=0;				// カラーパネルのギミックの変数	嫌な予感がしたら１になる。それ以外０

	public float ShopGrade = 1.0f;				//ショップ全体価格
	public float SkillGrade = 1.0f;				//スキル全体価格
	public float MiracleGrade = 1.0f;				//ミラクル全体価格

	public int MapNo = 1;						//次のマップ番号
	public int MapNoContinue=0;					//コンティニュー後のマップ番号

	/// <summary>
	/// Fixed at 25 slots, matching the 25 Mage fields below.
	/// </summary>
	public float[] MiracleItemLV = new float[25] ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage11 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage12 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage13 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage14 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage15 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage21 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage22 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage23 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage24 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage25 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage31 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage32 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage33 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage34 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage35 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage41 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage42 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage43 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage44 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage45 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage51 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage52 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage53 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage54 ;//ミラクルアイテムのレベル
	public float MiracleItemLVMage55 ;//ミラクルアイテムのレベル
	public float MiracleItemAllLV ;//ミラクルアイテムのレベル

	//------- 追加項目　ここまで -------//
}
