/*
 * Game-wide state lives here in static members: tuning constants, 13-entry lookup tables indexed
 * by the current stage, and mutable session values such as level, stage, wave, life, volumes and
 * the return-from-screen flags. Persistent progress stays in the static saveData, which the coin,
 * diamond, XP and stat helpers read and change in place. Those helpers clamp negatives to zero,
 * leave an infinite balance alone and turn NaN back into zero. Init must run at stage start after
 * saveData has been assigned, because it reads, copies and then zeroes the save's bonus values.
 * Pause and Resume pass the pause state on to the pausers, the effect controller and the two
 * particle auras.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// グローバルクラス
/// </summary>
public class Global{
    #region 定数
    
    public const string THIS_VERSION = "1.03";//バージョン
    public const string UNIAD_GAMEID = "YOUR_UNIAD_GAME_ID";//UniAdゲームID
    public const int MOVIE_FLAG = 0;//ムービーフラグ （0=オン 1=オフ 2=デバッグ 3=製品版オーサリング）

    public const string TWITTER_HASH_TAG = "#beldavik_soft";//ツイッター投稿ハッシュタグ
    public const string APP_URL = "https://play.google.com/store/apps/details?id=com.jklsoft.fantasyroad";//アプリのURL
    public const string OTHER_GAMES_URL = "https://play.google.com/store/apps/developer?id=BELDAVIK++SOFT";//他作品のURL

    /// <summary>
    /// Seeds _masterVolume and nothing else in this class. The MasterVolume setter can replace the
    /// value at runtime without touching this constant.
    /// </summary>
    public const float MASTER_VOLUME = 1.6f;//全体のボリューム
    public const float BGM_VOLUME = 1.0f;//BGMのボリューム (0.0f~1.0f)

    //開発者用
    public const int START_LEVEL = 1;//スタートレベル (初期値 1)
    public const int START_STAGE = 1;//スタートステージ (初期値 1)
    
    /// <summary>
    /// 12 is also the highest index that the 13-entry stage tables below accept through the
    /// Stage-indexed getters.
    /// </summary>
    public const int FINAL_STAGE = 12;//最終ステージ (初期値 12)
    public const float COIN_INIT = 0f;//コイン(盾の個数)初期値 (セーブからロードした値に加算する)
    public const float DIA_INIT = 0f;//ダイヤ初期値 (セーブからロードした値に加算する)
    public const float XP_INIT = 0f;//経験値初期値 (セーブからロードした値に加算する)
    
    public const bool TUTORIAL_FLAG = true;//チュートリアルフラグ
    public const bool TUTORIAL_FLAG2 = false;//チュートリアルに突入する場合のみ、値をtureにする（他はfalse）
    public const bool DEMO_FLAG = true;//デモフラグ故に(社員クジ情報とすべてのドラ☆もん情報は表示する)
    
    public const int ENEMY_NUM_HOSEI = 0;//復帰モンスター数の補正(初期値 0)

    public const int MAP_NUM = 26;//DBに登録したマップの枚数

    public const int MAP_LV_NUM = 14;//セーブデータ用に項目を用意した働きの数

    public const float HAYAOKURI_SPEED = 2f;//早送りの時のspeed値

    public const float PLAYER_HP_INIT = 100f;//プレイヤーの初期体力
    public const float PLAYER_HP_MAX_INIT = 100f;//プレイヤーの初期体力小計
    public const float PLAYER_SPD_INIT = 100f;//プレイヤーの初期速さ
    public const float PLAYER_STR_INIT = 100f;//プレイヤーの初期強さ

    public const float BUTTON_TIME = 0.5f;//ボタンを押してから次画面に切り替わるまでの時間 (初期値 0.5f)
    public const float BUTTON_TIME2 = 0.11f;//ボタンを押してから次画面に切り替わるまでの時間 音声 (初期値 0.11f)
    public const float PLAY_FADE_TIME = 0.8f;//ゲームプレイ中のパウズメニューからロビーに戻るメッセージでフェードアウトする時間
    public const float FADE_TIME = 0.4f;//フェードを始めてから終わるまでの時間

    //======================================================================================================
    //伝説の装備（ドワーフの店に売ってる装備） キャラ別のアイテム番号
    
    // * 還ザック             24
    // ☆最後の戦槌            13
    // ◇勇気の刃             16
    // 魔剣                12
    // 生命の斧               21
    // 王者のハンマー          15
    // 飛びつき鉢              23
    // 消えずのの火            17
    // 百合鎧                22
    // タフな兜              18
    // 群青マント             5
    // ハジメテの剣           0
    // 負け知らずの盾         11
    // 達人のグローブ          2
    // おとなのブーツ          1
    // 聖者の黒パンツ          7
    
    //キャラ別のアイテム番号
    public const int FORBIDDEN_FRUIT = 0;//禁断の果実  (還イン)
    public const int INDOMITABLE_ARMOR = 1;//不撓の鎧（クマリン） 
    public const int AXE_OF_DEMON = 2;//悪魔の斧 （アメリア）
    public const int DEATH_OF_BOW = 3;//死神の弓 （エレオノーラ）
    public const int DIFFERENT_DIMENSION_BAG = 4;//異次元バッグ（リク）
    public const int LIFE_OF_THE_BELT = 5;//命の帯  （エーディー）
    public const int BOOK_OF_CREATOR = 6;//創造の手帖 （メリム）
    public const int BOOTS_OF_HERO = 7;//英雄のブーツ　（ドラ☆キチが落とす）
    public const int SAINTS_BRACERS = 8;//聖者の手甲  （ドラ☆キチが落とす）
    public const int CLOAK_OF_GOD = 9;//神のクローク  （ドラ☆キチが落とす）
    public const int FUTURE_COINS = 10;//未来のコイン（ドラ☆キチが落とす）
    public const int GEM_OF_UNIVERSE = 11;//宝玉「宇宙」 （ドラ☆キチが落とす）
    public const int GLOVES_OF_LEGEND = 12;//伝説のグローブ　（ドラ☆キチが落とす）
    public const int HOLY_HELMET = 13;//聖兜　（ドラ☆キチが落とす）
    public const int WARRIOR_POTION = 14;//戦士の薬（ドラ☆キチが落とす）
    public const int INGOT_OF_MAGIC = 15;//魔力の塊 （ドラ☆キチが落とす）
    public const int MEAT_OF_DINOSAUR = 16;//恐竜の肉（ドラ☆キチが落とす）
    public const int STRENGTH_POTION = 17;//腕力上昇のポーション（ドラ☆キチが落とす）
    public const int NECKLACE_OF_THE_MESSIAH = 18;//メシアのネックレス（ドラ☆キチが落とす）
    public const int VALUABLE_PANTS = 19;//貴重なパンツ（ドラ☆キチが落とす）
    public const int RINGS_OF_LOVE = 20;//愛の指輪（ドラ☆キチが落とす）
    public const int SCROLL_OF_FREEDOM = 21;//自由の巻物（ドラ☆キチが落とす）
    public const int SHIELD_OF_THE_KING = 22;//王様の盾（ドラ☆キチが落とす）
    public const int SHOULDERS_OF_FORTUNE = 23;//幸運の肩（ドラ☆キチが落とす）
    public const int MIRACLE_SWORD = 24;//未来を切り裂く剣（ドラ☆キチが落とす）

    //======================================================================================================
    //奇跡のアイテム
    // 女
    // ☆マジカルブック         13
    // ◇天使の羽              11
    // 母なるロザリオ         21
    // 最後の霊薬            14
    // 聖者の交鞭            17
    // 補充チケット            2
    // 無限草               24
    // 妖精のターボ書         7
    // 堕天使ウィング         22
    // デビルスカル           0
    // 時の王冠              18
    // マナバックペットボトル  1
    // エンペラーレ            3
    // マジカルシガレット      6
    // 空間転移装置           4
    // バーサーカースティック    9
    // 契約獣         12
    // ブレイバー     8
    // 大魔法使いの魂         5
    // ラブラブポーション      16
    // マジカルステッキ       19
    // ドラゴンシガレット     20
    // シモツカレ            10
    // ファイヤードラゴン     23
    // 禁断の書              15
    
    // 男
    // 魔神の角
    // 神速の呪文
    // かき集笛（かきあつめふえ）
    // 聖者の指輪
    // カミサマのバスローブ
    // ちょー痺れ王の呪文書（ちょーしびれおうのじゅもんしょ）
    // 鋼鉄末弟（こうてつまつてい）のテレパシーヘルメット
    // マモリ石（まももりいし）
    // ハイパーサイキックキューブ
    // 「貧者」の杖（ひんじゃのつえ）
    // タイムオブタイムモンスター
    // 応急完治魔法
    // 最終生存魔法
    // 収束魔法
    // パセラチ茶
    // ドラッ☆グ
    // 張り合い気まぐれズボン
    // エスパーブーメラン
    // イライラ棒
    // 炎の壺
    // ディスアポイントメント双子岩
    // そして夜が光る
    // 歯車王の檻
    // 邪霊の仮面
    // ナンパ上手になる本
    // 魂の王座
    
    //キャラ別のアイテム番号
    //女（魔術師）は上記の女の欄を見る
    public const int ENCHANTED_STRAP = 0;//魔神の角(リオ) or デビルスカル
    /// <summary>
    /// These indices run from 0 to 24 without gaps. That is the same span the miracleNo switches at
    /// the end of the class accept, and any value outside it falls to their default cases.
    /// </summary>
    public const int HEAVENLY_ARTIFACT = 1;//神速の呪文 or マナバックペットボトル
    public const int INFINITE_PLANT = 2;//かき集笛 or 補充チケット
    public const int POTION_OF_LIFE = 3;//聖者の指輪 or エンペラーレ
    public const int MAGIC_POTION = 4;//カミサマのバスローブ or 空間転移装置
    public const int MIRACLE_STAFF = 5;//ちょー痺れ王の呪文書 or 大魔法使いの魂
    public const int SUPER_ORB = 6;//スーパーオーブ or マジカルシガレット
    public const int KINGS_CUBE = 7;//神王の立方体 or 妖精のターボ書
    public const int GALACTIC_STAFF = 8;//鋼鉄末弟のテレパシーヘルメット or ブレイバー
    public const int TREASURE_HORN = 9;//マモリ石 or バーサーカースティック
    public const int TRANSCEND_BAG = 10;//ハイパーサイキックキューブ or シモツカレ
    public const int DEVIL_SKULL = 11;//「貧者」の杖 or 魔導士の大鎌
    public const int BOOK_OF_ALL_THINGS = 12;//タイムオブタイムモンスター or 契約獣
    public const int FIRE_ORB = 13;//応急完治魔法 or マジカルブック
    public const int LAST_BOOK = 14;//最終生存魔法 or 最後の霊薬
    public const int MASK_OF_AVATAR = 15;//収束魔法 or forbiddenscroll
    public const int SPLIT_DRAG = 16;//パセラチ茶 or ラブラブポーション
    public const int NINJA_SCROLL = 17;//ドラッ☆グ or 聖者の交鞭
    public const int CUP_OF_WORLD = 18;//張り合い気まぐれズボン or 時の王冠
    public const int GREAT_RUNE = 19;//エスパーブーメラン or マジカルステッキ
    public const int MYSTERIOUS_HOURGLASS = 20;//イライラ棒 or ドラゴンシガレット
    public const int ATOMIC_PYRAMID = 21;//炎の壺 or アトミックボム
    public const int DECORATION_OF_ANOTHER_WORLD = 22;//ディスアポイントメント双子岩 or 堕天使ウィング
    public const int ANCIENT_DIAMOND = 23;//そして夜が光る or ファイヤードラゴン
    public const int ROCK_OF_DEADLY_SINS = 24;//歯車王の檻 or デビルアイ

    #endregion



    #region 変数

    /// <summary>
    /// Assigned on every Init call from Singleton&lt;SoundPlayer&gt;.instance, so it holds whatever
    /// instance Singleton returns at the start of the stage.
    /// </summary>
    private static SoundPlayer _soundPlayer;//効果音/BGM制御スクリプト


    //プレイヤーのゲームオブジェクト
    public static GameObject _playerObject;

    //セーブデータ
    public static SaveData saveData;


    //世界観に関わるデータ
    private static int[] _waveNum = { 2, 7, 8, 10, 8, 2, 2, 2, 11, 11, 5, 5, 1 };

    /// <summary>
    /// Rows are levels 1 to 5 and columns are stage indices 0 to 12. MoneyInit picks the row as
    /// Level - 1 and uses row 4 for every level above 5. For example, level 3 at stage 7 reads row
    /// 2, column 7, which gives 450.
    /// </summary>
    private static int[,] _moneyInit = {
                                           { 40, 30, 30, 30, 30, 30, 40,   90,   30, 20, 20, 90, 90 },
                                           { 40, 30, 30, 30, 30, 30, 100,  300,  30, 20, 20, 90, 90 }, 
                                           { 40, 30, 30, 30, 30, 30, 100,  450,  30, 20, 40, 90, 90 }, 
                                           { 40, 30, 30, 30, 30, 30, 100,  650,  30, 20, 40, 90, 90 }, 
                                           { 40, 30, 30, 30, 30, 30, 100,  3000, 30, 20, 40, 90, 90 }, 
                                       };


    
    /// <summary>
    /// Same 5-by-13 shape and row rule as _moneyInit, read through MoneyContinue. For example,
    /// level 7 clamps to row 4, and at stage 7 that gives 1500.
    /// </summary>
    private static int[,] _moneyContinue = {
                                               { 20, 15, 15, 15, 15, 15, 20,   45,   15, 15, 15, 50, 50 },
                                               { 20, 15, 15, 15, 15, 15, 50,   150,  15, 15, 15, 50, 50 }, 
                                               { 20, 15, 15, 15, 15, 15, 50,   200,  15, 15, 20, 50, 50 }, 
                                               { 20, 15, 15, 15, 15, 15, 50,   300,  15, 15, 20, 50, 50 }, 
                                               { 20, 15, 15, 15, 15, 15, 50,   1500, 15, 15, 20, 50 ,50}, 
                                           };//1回死んだ時にもらえるコイン //死んでも減るけど消えないコイン


    /// <summary>
    /// The castle tile columns and rows, one per stage index. CastleX and CastleY turn them into
    /// world coordinates at the middle of the tile.
    /// </summary>
    private static int[] _castleX = { 9, 16, 2, 9, 9, 9, 9, 9, 9, 9, 7, 11, 9 };
    private static int[] _castleY = { 12, 15, 15, 12, 12, 12, 12, 12, 2, 19, 2, 19, 12 };
    /// <summary>
    /// Four pairs of 13-entry tables holding only -1, 0 and 1. StartX through StartY4 return the
    /// entry at the current stage index without any further arithmetic.
    /// </summary>
    private static int[] _startX = { -1, -1, 1, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0 };
    private static int[] _startY = { 0, 0, 0, 1, -1, 0, 0, 0, 1, -1, 1, -1, -1 };
    private static int[] _startX2 = { -1, -1, 1, 0, 0, 1, 1, 1, 0, 0, 0, -1, 0 };
    private static int[] _startY2 = { 0, 0, 0, 1, -1, 0, 0, 0, -1, 1, -1, 0, 0 };
    private static int[] _startX3 = { -1, -1, 1, 0, 0, -1, 0, 0, 0, 0, 0, 0, 0 };
    private static int[] _startY3 = { 0, 0, 0, 1, -1, 0, 1, 1, -1, 1, 0, 0, 0 };
    private static int[] _startX4 = { -1, -1, 1, 0, 0, -1, 0, 0, 0, 0, 0, 0, 0 };
    private static int[] _startY4 = { 0, 0, 0, 1, -1, 0, -1, -1, -1, 1, 0, 0, 0 };


    //モンスターのパラメータ
    public static MonsterParamStruct[] MonsterParam = {
                                                 //ｈｐ 腕力  速さ  コイン 経験 大き 当り判定
                                                 new MonsterParamStruct( 5.0f,   100f,     0.5f,     1.0f,     1.0f,     0.2f, 32.0f   / 200),//1ステージ
                                                 new MonsterParamStruct( 5.0f,    10f,     0.5f,    10.0f,    10.0f,     0.2f, 32.0f   / 200),//2ステージ
                                                 new MonsterParamStruct( 5.0f,    10f,     0.5f,    10.0f,    10.0f,     0.2f, 56.0f   / 200),//3ステージ
                                                 new MonsterParamStruct( 5.0f,    10f,     0.5f,    10.0f,    10.0f,     0.2f, 56.0f   / 200),//4ステージ
                                                 new MonsterParamStruct( 5.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 56.0f   / 200),//5ステージ
                                                 new MonsterParamStruct( 5.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 56.0f   / 200),//6ステージ
                                                 new MonsterParamStruct( 5.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 84.0f   / 200),//7ステージ
                                                 new MonsterParamStruct( 6.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 56.0f   / 200),//8ステージ
                                                 new MonsterParamStruct( 6.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 56.0f   / 200),//9ステージ
                                                 new MonsterParamStruct( 6.0f,    11f,     0.5f,    11.0f,    11.0f,     0.2f, 40.0f   / 200),//10ステージ
                                                 new MonsterParamStruct( 6.0f,    12f,     0.5f,    12.0f,    12.0f,     0.2f, 56.0f   / 200),//11ステージ
                                                 new MonsterParamStruct( 6.0f,    12f,     0.5f,    12.0f,    12.0f,     0.2f, 56.0f   / 200),//12ステージ
                                                 new MonsterParamStruct( 6.0f,    12f,     0.5f,    12.0f,    12.0f,     0.2f, 56.0f   / 200),//13ステージ
                                                 new MonsterParamStruct( 6.0f,    12f,     0.5f,    12.0f,    12.0f,     0.2f, 56.0f   / 200),//14ステージ
                                                 new MonsterParamStruct( 6.0f,    13f,     0.5f,    13.0f,    13.0f,     0.2f, 56.0f   / 200),//15ステージ
                                                 new MonsterParamStruct( 6.0f,    13f,     0.5f,    13.0f,    13.0f,     0.2f, 84.0f   / 200),//16ステージ
                                                 new MonsterParamStruct( 6.0f,    13f,     0.5f,    13.0f,    13.0f,     0.2f, 56.0f   / 200),//17ステージ
                                                 new MonsterParamStruct( 7.0f,    13f,     0.5f,    13.0f,    13.0f,     0.2f, 56.0f   / 200),//18ステージ
                                                 new MonsterParamStruct( 7.0f,    13f,     0.5f,    13.0f,    13.0f,     0.2f, 56.0f   / 200),//19ステージ
                                                 new MonsterParamStruct( 7.0f,    14f,     0.5f,    14.0f,    14.0f,     0.2f, 84.0f   / 200),//20ステージ
                                                 new MonsterParamStruct( 7.0f,    14f,     0.5f,    14.0f,    14.0f,     0.2f, 84.0f   / 200),//21ステージ
                                                 new MonsterParamStruct( 7.0f,    14f,     0.5f,    14.0f,    14.0f,     0.2f, 84.0f   / 200),//22ステージ
                                                 new MonsterParamStruct( 7.0f,    14f,     0.5f,    14.0f,    14.0f,     0.2f, 80.0f   / 200),//23ステージ
                                                 new MonsterParamStruct( 7.0f,    15f,     0.5f,    15.0f,    15.0f,     0.2f, 80.0f   / 200),//24ステージ
                                                 new MonsterParamStruct( 7.0f,    15f,     0.5f,    15.0f,    15.0f,     0.2f, 56.0f   / 200),//25ステージ
                                                 new MonsterParamStruct( 8.0f,    15f,     0.5f,    15.0f,    15.0f,     0.2f, 80.0f   / 200),//26ステージ
                                                 new MonsterParamStruct( 8.0f,    15f,     0.5f,    15.0f,    15.0f,     0.2f, 80.0f   / 200),//27ステージ
                                                 new MonsterParamStruct( 8.0f,    16f,     0.5f,    16.0f,    16.0f,     0.2f, 56.0f   / 200),//28ステージ
                                                 new MonsterParamStruct( 8.0f,    16f,     0.5f,    16.0f,    16.0f,     0.2f, 56.0f   / 200),//29ステージ
                                                 new MonsterParamStruct( 8.0f,    16f,     0.5f,    16.0f,    16.0f,     0.2f, 56.0f   / 200),//30ステージ
                                                 new MonsterParamStruct( 8.0f,    17f,     0.5f,    17.0f,    17.0f,     0.2f, 56.0f   / 200),//31ステージ
                                                 new MonsterParamStruct( 8.0f,    17f,     0.5f,    17.0f,    17.0f,     0.2f, 56.0f   / 200),//32ステージ
                                                 new MonsterParamStruct( 9.0f,    17f,     0.5f,    17.0f,    17.0f,     0.2f, 56.0f   / 200),//33ステージ
                                                 new MonsterParamStruct( 9.0f,    17f,     0.5f,    17.0f,    17.0f,     0.2f, 84.0f   / 200),//34ステージ
                                                 new MonsterParamStruct( 9.0f,    18f,     0.5f,    18.0f,    18.0f,     0.2f, 46.0f   / 200),//35ステージ
                                                 new MonsterParamStruct( 9.0f,    18f,     0.5f,    18.0f,    18.0f,     0.2f, 36.0f   / 200),//36ステージ
                                                 new MonsterParamStruct( 9.0f,    18f,     0.5f,    18.0f,    18.0f,     0.2f, 56.0f   / 200),//37ステージ
                                                 new MonsterParamStruct( 9.0f,    19f,     0.5f,    19.0f,    19.0f,     0.2f, 80.0f   / 200),//38ステージ
                                                 new MonsterParamStruct(10.0f,    19f,     0.5f,    19.0f,    19.0f,     0.2f, 56.0f   / 200),//39ステージ
                                                 new MonsterParamStruct(10.0f,    19f,     0.5f,    19.0f,    19.0f,     0.2f, 56.0f   / 200),//40ステージ
                                                 new MonsterParamStruct(10.0f,    20f,     0.5f,    20.0f,    20.0f,     0.2f, 56.0f   / 200),//41ステージ
                                             };
    
    
    //モンスターのパラメータA モード
    public static MonsterParamStruct[] MonsterParamA = {
                                                 //ｈｐ 腕力  速さ  コイン 経験 大き 当り判定
                                                 new MonsterParamStruct( 5.0f,   100f,     0.5f,     1.0f,     1.0f,    0.2f,  32.0f   / 200),//1ステージ
                                                 new MonsterParamStruct(10.0f,    20f,     0.6f,    20.0f,    20.0f,   0.24f, 38.4f   / 200),//2ステージ
                                                 new MonsterParamStruct(10.0f,    20f,     0.6f,    20.0f,    20.0f,   0.24f, 67.2f   / 200),//3ステージ
                                                 new MonsterParamStruct(10.0f,    21f,     0.6f,    21.0f,    21.0f,   0.24f, 67.2f   / 200),//4ステージ
                                                 new MonsterParamStruct(11.0f,    21f,     0.6f,    21.0f,    21.0f,   0.24f, 67.2f   / 200),//5ステージ
                                                 new MonsterParamStruct(11.0f,    21f,     0.6f,    21.0f,    21.0f,   0.24f, 67.2f   / 200),//6ステージ
                                                 new MonsterParamStruct(11.0f,    22f,     0.6f,    22.0f,    22.0f,   0.24f, 100.8f  / 200),//7ステージ
                                                 new MonsterParamStruct(11.0f,    22f,     0.6f,    22.0f,    22.0f,   0.24f, 67.2f   / 200),//8ステージ
                                                 new MonsterParamStruct(11.0f,    23f,     0.6f,    23.0f,    23.0f,   0.24f, 67.2f   / 200),//9ステージ
                                                 new MonsterParamStruct(11.0f,    23f,     0.6f,    23.0f,    23.0f,   0.24f, 48.0f   / 200),//10ステージ
                                                 new MonsterParamStruct(12.0f,    23f,     0.6f,    23.0f,    23.0f,   0.24f, 67.2f   / 200),//11ステージ
                                                 new MonsterParamStruct(12.0f,    24f,     0.6f,    24.0f,    24.0f,   0.24f, 67.2f   / 200),//12ステージ
                                                 new MonsterParamStruct(12.0f,    24f,     0.6f,    24.0f,    24.0f,   0.24f, 67.2f   / 200),//13ステージ
                                                 new MonsterParamStruct(12.0f,    25f,     0.6f,    25.0f,    25.0f,   0.24f, 67.2f   / 200),//14ステージ
                                                 new MonsterParamStruct(13.0f,    25f,     0.6f,    25.0f,    25.0f,   0.24f, 67.2f   / 200),//15ステージ
                                                 new MonsterParamStruct(13.0f,    25f,     0.6f,    25.0f,    25.0f,   0.24f, 100.8f  / 200),//16ステージ
                                                 new MonsterParamStruct(13.0f,    26f,     0.6f,    26.0f,    26.0f,   0.24f, 67.2f   / 200),//17ステージ
                                                 new MonsterParamStruct(13.0f,    26f,     0.6f,    26.0f,    26.0f,   0.24f, 67.2f   / 200),//18ステージ
                                                 new MonsterParamStruct(13.0f,    27f,     0.6f,    27.0f,    27.0f,   0.24f, 67.2f   / 200),//19ステージ
                                                 new MonsterParamStruct(14.0f,    27f,     0.6f,    27.0f,    27.0f,   0.24f, 100.8f  / 200),//20ステージ
                                                 new MonsterParamStruct(14.0f,    28f,     0.6f,    28.0f,    28.0f,   0.24f, 100.8f  / 200),//21ステージ
                                                 new MonsterParamStruct(14.0f,    28f,     0.6f,    28.0f,    28.0f,   0.24f, 100.8f  / 200),//22ステージ
                                                 new MonsterParamStruct(14.0f,    29f,     0.6f,    29.0f,    29.0f,   0.24f, 96.0f   / 200),//23ステージ
                                                 new MonsterParamStruct(15.0f,    29f,     0.6f,    29.0f,    29.0f,   0.24f, 96.0f   / 200),//24ステージ
                                                 new MonsterParamStruct(15.0f,    30f,     0.6f,    30.0f,    30.0f,   0.24f, 67.2f   / 200),//25ステージ
                                                 new MonsterParamStruct(15.0f,    30f,     0.6f,    30.0f,    30.0f,   0.24f, 96.0f   / 200),//26ステージ
                                                 new MonsterParamStruct(15.0f,    31f,     0.6f,    31.0f,    31.0f,   0.24f, 96.0f   / 200),//27ステージ
                                                 new MonsterParamStruct(16.0f,    31f,     0.6f,    31.0f,    31.0f,   0.24f, 67.2f   / 200),//28ステージ
                                                 new MonsterParamStruct(16.0f,    32f,     0.6f,    32.0f,    32.0f,   0.24f, 67.2f   / 200),//29ステージ
                                                 new MonsterParamStruct(16.0f,    33f,     0.6f,    33.0f,    33.0f,   0.24f, 67.2f   / 200),//30ステージ
                                                 new MonsterParamStruct(17.0f,    33f,     0.6f,    33.0f,    33.0f,   0.24f, 67.2f   / 200),//31ステージ
                                                 new MonsterParamStruct(17.0f,    34f,     0.6f,    34.0f,    34.0f,   0.24f, 67.2f   / 200),//32ステージ
                                                 new MonsterParamStruct(17.0f,    34f,     0.6f,    34.0f,    34.0f,   0.24f, 67.2f   / 200),//33ステージ
                                                 new MonsterParamStruct(17.0f,    35f,     0.6f,    35.0f,    35.0f,   0.24f, 100.8f  / 200),//34ステージ
                                                 new MonsterParamStruct(18.0f,    35f,     0.6f,    35.0f,    35.0f,   0.24f, 55.2f   / 200),//35ステージ
                                                 new MonsterParamStruct(18.0f,    36f,     0.6f,    36.0f,    36.0f,   0.24f, 43.2f   / 200),//36ステージ
                                                 new MonsterParamStruct(18.0f,    37f,     0.6f,    37.0f,    37.0f,   0.24f, 67.2f   / 200),//37ステージ
                                                 new MonsterParamStruct(19.0f,    37f,     0.6f,    37.0f,    37.0f,   0.24f, 96.0f   / 200),//38ステージ
                                                 new MonsterParamStruct(19.0f,    38f,     0.6f,    38.0f,    38.0f,   0.24f, 67.2f   / 200),//39ステージ
                                                 new MonsterParamStruct(19.0f,    39f,     0.6f,    39.0f,    39.0f,   0.24f, 67.2f   / 200),//40ステージ
                                                 new MonsterParamStruct(20.0f,    39f,     0.6f,    39.0f,    39.0f,   0.24f, 67.2f   / 200),//41ステージ
                                             };


    //モンスターのパラメータB モード
    public static MonsterParamStruct[] MonsterParamB = {
                                                 //ｈｐ   腕力  速さ  コイン 経験  大きさ当り判定
                                                 new MonsterParamStruct(  5.0f,  100f,     0.5f,     1.0f,     1.0f,    0.2f,  32.0f    / 200),//1ステージ
                                                 new MonsterParamStruct( 20.0f,   40f,     0.72f,   40.0f,    40.0f,   0.288f, 46.08f   / 200),//2ステージ
                                                 new MonsterParamStruct( 20.0f,   41f,     0.72f,   41.0f,    41.0f,   0.288f, 80.64f   / 200),//3ステージ
                                                 new MonsterParamStruct( 21.0f,   41f,     0.72f,   41.0f,    41.0f,   0.288f, 80.64f   / 200),//4ステージ
                                                 new MonsterParamStruct( 21.0f,   42f,     0.72f,   42.0f,    42.0f,   0.288f, 80.64f   / 200),//5ステージ
                                                 new MonsterParamStruct( 21.0f,   43f,     0.72f,   43.0f,    43.0f,   0.288f, 80.64f   / 200),//6ステージ
                                                 new MonsterParamStruct( 22.0f,   44f,     0.72f,   44.0f,    44.0f,   0.288f, 120.96f  / 200),//7ステージ
                                                 new MonsterParamStruct( 22.0f,   44f,     0.72f,   44.0f,    44.0f,   0.288f, 80.64f   / 200),//8ステージ
                                                 new MonsterParamStruct( 23.0f,   45f,     0.72f,   45.0f,    45.0f,   0.288f, 80.64f   / 200),//9ステージ
                                                 new MonsterParamStruct( 23.0f,   46f,     0.72f,   46.0f,    46.0f,   0.288f, 57.6f    / 200),//10ステージ
                                                 new MonsterParamStruct( 23.0f,   47f,     0.72f,   47.0f,    47.0f,   0.288f, 80.64f   / 200),//11ステージ
                                                 new MonsterParamStruct( 24.0f,   48f,     0.72f,   48.0f,    48.0f,   0.288f, 80.64f   / 200),//12ステージ
                                                 new MonsterParamStruct( 24.0f,   48f,     0.72f,   48.0f,    48.0f,   0.288f, 80.64f   / 200),//13ステージ
                                                 new MonsterParamStruct( 25.0f,   49f,     0.72f,   49.0f,    49.0f,   0.288f, 80.64f   / 200),//14ステージ
                                                 new MonsterParamStruct( 25.0f,   50f,     0.72f,   50.0f,    50.0f,   0.288f, 80.64f   / 200),//15ステージ
                                                 new MonsterParamStruct( 25.0f,   51f,     0.72f,   51.0f,    51.0f,   0.288f, 120.96f  / 200),//16ステージ
                                                 new MonsterParamStruct( 26.0f,   52f,     0.72f,   52.0f,    52.0f,   0.288f, 80.64f   / 200),//17ステージ
                                                 new MonsterParamStruct( 26.0f,   53f,     0.72f,   53.0f,    53.0f,   0.288f, 80.64f   / 200),//18ステージ
                                                 new MonsterParamStruct( 27.0f,   54f,     0.72f,   54.0f,    54.0f,   0.288f, 80.64f   / 200),//19ステージ
                                                 new MonsterParamStruct( 27.0f,   55f,     0.72f,   55.0f,    55.0f,   0.288f, 120.96f  / 200),//20ステージ
                                                 new MonsterParamStruct( 28.0f,   56f,     0.72f,   56.0f,    56.0f,   0.288f, 120.96f  / 200),//21ステージ
                                                 new MonsterParamStruct( 28.0f,   57f,     0.72f,   57.0f,    57.0f,   0.288f, 120.96f  / 200),//22ステージ
                                                 new MonsterParamStruct( 29.0f,   58f,     0.72f,   58.0f,    58.0f,   0.288f, 115.2f   / 200),//23ステージ
                                                 new MonsterParamStruct( 29.0f,   59f,     0.72f,   59.0f,    59.0f,   0.288f, 115.2f   / 200),//24ステージ
                                                 new MonsterParamStruct( 30.0f,   60f,     0.72f,   60.0f,    60.0f,   0.288f, 80.64f   / 200),//25ステージ
                                                 new MonsterParamStruct( 30.0f,   61f,     0.72f,   61.0f,    61.0f,   0.288f, 115.2f   / 200),//26ステージ
                                                 new MonsterParamStruct( 31.0f,   62f,     0.72f,   62.0f,    62.0f,   0.288f, 115.2f   / 200),//27ステージ
                                                 new MonsterParamStruct( 31.0f,   63f,     0.72f,   63.0f,    63.0f,   0.288f, 80.64f   / 200),//28ステージ
                                                 new MonsterParamStruct( 32.0f,   64f,     0.72f,   64.0f,    64.0f,   0.288f, 80.64f   / 200),//29ステージ
                                                 new MonsterParamStruct( 33.0f,   65f,     0.72f,   65.0f,    65.0f,   0.288f, 80.64f   / 200),//30ステージ
                                                 new MonsterParamStruct( 33.0f,   66f,     0.72f,   66.0f,    66.0f,   0.288f, 80.64f   / 200),//31ステージ
                                                 new MonsterParamStruct( 34.0f,   67f,     0.72f,   67.0f,    67.0f,   0.288f, 80.64f   / 200),//32ステージ
                                                 new MonsterParamStruct( 34.0f,   68f,     0.72f,   68.0f,    68.0f,   0.288f, 80.64f   / 200),//33ステージ
                                                 new MonsterParamStruct( 35.0f,   70f,     0.72f,   70.0f,    70.0f,   0.288f, 120.96f  / 200),//34ステージ
                                                 new MonsterParamStruct( 35.0f,   71f,     0.72f,   71.0f,    71.0f,   0.288f, 66.24f   / 200),//35ステージ
                                                 new MonsterParamStruct( 36.0f,   72f,     0.72f,   72.0f,    72.0f,   0.288f, 51.84f   / 200),//36ステージ
                                                 new MonsterParamStruct( 37.0f,   73f,     0.72f,   73.0f,    73.0f,   0.288f, 80.64f   / 200),//37ステージ
                                                 new MonsterParamStruct( 37.0f,   75f,     0.72f,   75.0f,    75.0f,   0.288f, 115.2f   / 200),//38ステージ
                                                 new MonsterParamStruct( 38.0f,   76f,     0.72f,   76.0f,    76.0f,   0.288f, 80.64f   / 200),//39ステージ
                                                 new MonsterParamStruct( 39.0f,   77f,     0.72f,   77.0f,    77.0f,   0.288f, 80.64f   / 200),//40ステージ
                                                 new MonsterParamStruct( 39.0f,   79f,     0.72f,   79.0f,    79.0f,   0.288f, 80.64f   / 200),//41ステージ
                                             };
    
    
    //ボスモンスターのパラメータ
    public static MonsterParamStruct[] BossMonsterParam = {
                                                 //ｈｐ 腕力  速さ  コイン 経験 大き 当り判定
                                                 new MonsterParamStruct( 20.0f,  100f,     1.5f,    100.0f,    100.0f,   0.4f, 128.0f  / 200), //魔剣士（首なし）
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //首なし団長
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //魔剣士（首なし）プチチャレンジ
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f,  96.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f,  64.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f,  96.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f, 128.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f,  64.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f,  80.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f,  96.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f,  64.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f, 128.0f  / 200), //ドラゴン
                                                 new MonsterParamStruct( 75.0f,  150f,     1.5f,    150.0f,    150.0f,   0.4f, 128.0f  / 200), //首なし団長
                                                 new MonsterParamStruct(150.0f,  300f,     1.5f,    300.0f,    300.0f,   0.4f,  96.0f  / 200), //妖怪白土下座
                                                 new MonsterParamStruct(300.0f,  600f,     1.5f,    600.0f,    600.0f,   0.4f, 128.0f  / 200), //首なし団員
                                                 new MonsterParamStruct(450.0f,  900f,     1.5f,    900.0f,    900.0f,   0.4f,  96.0f  / 200), //ドラゴン
                                             };
    
    
    //宝箱のパラメータ
    public static MonsterParamStruct[] TreasureBoxParam = {
                                                 //ｈｐ 腕力  速さ  コイン 経験 大き                          当り判定
                                                 new MonsterParamStruct(20.0f,   0f,     0.0f,     0.0f,     0.0f,     1.0f, 0.14f),//1ステージ
                                                 new MonsterParamStruct(10.0f,   0f,     0.0f,     0.0f,     0.0f,     1.0f, 0.14f),//2ステージ
                                                 new MonsterParamStruct( 5.0f,   0f,     0.0f,     0.0f,     0.0f,     1.0f, 0.14f), //3ステージ
                                             };

    

    public static float sx = 0f;//画面左下（x）
    public static float sy = 0f;//画面左下（y）
    public static float wx = 0f;//画面範囲（x）
    public static float wy = 0f;//画面範囲（y）
    public static float vx = 0f;//バーチャルの中心点（x）
    public static float vy = 0f;//バーチャルの中心点（y）

    /// <summary>
    /// Separate from the THIS_VERSION constant; GameVersion reads and writes only this field.
    /// </summary>
    private static string _gameVersion = "1";//ゲームバージョン

    /// <summary>
    /// Stored here between calls. No method in this class writes Time.timeScale itself, so saving
    /// and restoring the engine value is up to the callers of SaveTimeScale.
    /// </summary>
    private static float _saveTimeScale = 1.0f;//ポーズした時にtimeScaleを0にする前の元のtimeScaleを保存しておく
    private static float _continueTime = 0f;//コンテニューのオリジナルシステムの残タイム表示用
    private static float _continueTime2 = 0f;//コンテニューのオリジナルシステムのクールタイム（初回のコンテニューから24時間後にコンテニューできる）

    //BGM
    private static string _bgmMain = "bgm_main";//メインbgm

    //音量
    private static float _masterVolume = MASTER_VOLUME;//マスターボリューム
    /// <summary>
    /// Starts at BGM_VOLUME, but nothing in this class enforces the 0 to 1 range mentioned on that
    /// constant; the setter stores any value.
    /// </summary>
    private static float _bgmVolume = BGM_VOLUME;//BGMボリューム
    private static float _seVolume = 0.5f;//SEボリューム

    /// <summary>
    /// The compiler folds this sum to 0.848.
    /// </summary>
    private static float _topVy = 0.778f + 0.07f;//仮説残機最大高さ
    private static float _bottomVy = 0.15f;//仮設残機最小高さ

    //ランダム実装
    private static float _plusCoin = 0f;//クリア時にもらえるコインの増加値
    /// <summary>
    /// Init sets each Dec field to one fifteenth of its bonus for a non-negative stage and to 1
    /// when Stage is negative. For example, a saved PlusCoin of 45 gives _plusCoinDec = 3.
    /// </summary>
    private static float _plusCoinDec = 1f;//クリア時にもらえるコインの増加値の減算数値
    /// <summary>
    /// Init does not reset the three Scale fields or _diaScale, so these keep their last value from
    /// one stage start to the next.
    /// </summary>
    private static float _coinScale = 1f;//コイン数値の倍率

    private static float _plusDia = 0f;//クリア時にもらえるダイヤの増加値
    private static float _plusDiaDec = 1f;//クリア時にもらえるダイヤの増加値の減算数値
    private static float _diaScale = 1f;//ダイヤ数値の倍率

    /// <summary>
    /// Loaded and cleared by Init exactly like the coin and diamond bonuses; the field name does
    /// not match its comment, and the code treats it the same as the others.
    /// </summary>
    private static float _plusHp = 0f;//アイテムスクリーン設置確率
    private static float _plusHpDec = 1f;//アイテムスクリーン設置確率の減算数値
    private static float _hpScale = 1f;//アイテムスクリーン設置確率の倍率

    private static float _plusWeapon = 0f;//強力アイテム確率(任意の魔法攻撃力)
    private static float _plusWeaponDec = 1f;//強力アイテム確率(任意の魔法攻撃力)の減算数値
    private static float _weaponScale = 1f;//強力アイテム確率(任意の魔法攻撃力)の倍率

    //ゲーム内で保持しておきたいパラメータ
    //全てワールド共通
    private static int _level = 1;//レベル
    /// <summary>
    /// Every stage-indexed getter (WaveNum, CastleX/Y, StartX to StartY4, MoneyInit, MoneyContinue)
    /// indexes a 13-entry table with this value, so it must stay within 0 to 12 while those are
    /// read. Init checks it for a negative value.
    /// </summary>
    private static int _stage = 1;//ステージ

    /// <summary>
    /// Init resets this to 0. NextWave only increments it and never compares it with WaveNum.
    /// </summary>
    private static int _wave = 0;//このステージ内での0～ (ボスの時は-１になる)
    
    //ライフ
    private static int _life;//ライフ
    /// <summary>
    /// Init restores _life to this value on every stage start; Damage is the only other code here
    /// that changes _life.
    /// </summary>
    private const int LIFE_INIT = 3;//ライフセットに値 (初期値 3)
    public const int LIFE_MAX = 3;//ライフ最大値 (定数)
    

    //画面上のスクリーンショットボタンで撮影したスクリーンショットのファイル名
    public static string ScreenShotFileName;
    /// <summary>
    /// Reset to false at the start of each CaptureScreenShot and set to true only when one of its
    /// calls throws, so it describes the most recent attempt only.
    /// </summary>
    public static bool ScreenShotErrorFlag;

    
    //ゲームオーバーのパターン
    private static int _gameOverPat = 0;//ゲームオーバーのパターン (0=経験値が悪 1=テストの点数が悪 2=漬物を間違えて食べた 3=元カノの悪夢) (初期値 0)


    //戻るフラグ
    private static bool _menuBackFlag = false;//メニュー画面から戻る時だけtrue
    private static bool _msgBoxBackFlag = false;//ロビー（メッセージボックス）から戻る時だけtrue
    /// <summary>
    /// Init resets this to 10 along with the flags. Unlike the flags, it does not count toward
    /// PauseFlag.
    /// </summary>
    private static int  _msgBoxBackCount = 10;//ロビー（メッセージボックス）から戻る時に、1度無駄にキー入力が終わるカウント
    private static bool _treasureBoxBackFlag = false;//宝箱から戻る時だけtrue
    private static bool _shopBackFlag = false;//靴屋から戻る時だけtrue
    private static bool _skillBackFlag = false;//スキル画面から戻る時だけtrue
    private static bool _miracleBackFlag = false;//奇跡の部屋から戻る時だけtrue
    private static bool _heroBackFlag = false;//英雄たちの部屋から戻る時だけtrue
    private static bool _thankYouBackFlag = false;//サンキューポップ剣から戻る時だけtrue
    private static bool _thankYouMageBackFlag = false;//サンキューポップ魔から戻る時だけtrue
    private static bool _reviewBackFlag = false;//レビュー店から戻る時だけtrue
    private static bool _continueBackFlag = false;//コンティニュー店から戻る時だけtrue
    /// <summary>
    /// Despite the constant-style name, this is a mutable static field that any code can change at
    /// runtime.
    /// </summary>
    public static bool TEST_AD_FLAG = false;//広告表示テスト用フラグ

    //ポーズ中か否かのフラグ
    public static bool PauseFlag{
        // Returns true when any of the eleven back flags is set. AdfuriFlag and MsgBoxBackCount
        // are not part of the check. A new back flag has to be added both here and in the reset
        // list in Init, or PauseFlag and the stage-start reset will disagree.
        get{
            bool flag = false;

            if(_msgBoxBackFlag == true) flag = true;
            if(_menuBackFlag == true) flag = true;
            if(_treasureBoxBackFlag == true) flag = true;
            if(_shopBackFlag == true) flag = true;
            if(_skillBackFlag == true) flag = true;
            if(_miracleBackFlag == true) flag = true;
            if(_heroBackFlag == true) flag = true;
            if(_thankYouBackFlag == true) flag = true;
            if(_thankYouMageBackFlag == true) flag = true;
            if(_reviewBackFlag == true) flag = true;
            if(_continueBackFlag == true) flag = true;
            
            return flag;
        }
    }
    
    private static bool _adfuriFlag = false;//広告視聴中はtrue
    /// <summary>
    /// Init copies the current engine Time.timeScale into this field. Writing TimeScale afterwards
    /// changes only this copy, not the engine value.
    /// </summary>
    private static float _timeScale = 1.0f;//時間スケール (パウスの時にこの値を利用するので、Globalの変数にしておいた)
    /// <summary>
    /// Starts at 319 and changes only through the ScreenWidth setter; nothing here reads the real
    /// screen size.
    /// </summary>
    private static int _screenWidth = 319;//画面の横幅（プレイ時に保持しておくと、縮小前のタイムアタックの時いい）
    private static float _monsterHp = 0f;//出現中のモンスターのＨＰ
    private static float _monsterHpMax = 0f;//これPlayerHpMaxと同じ 1なんでも登録しておいたほうが便利 2取扱いがはっきりする
    private static float _monsterStr = 0f;//出現中のモンスターの腕力

    //======================================================================================================

    #endregion  



    #region 初期化

    public static void Init(){//ステージ開始時の初期化

        // Takes Time.timeScale as it is when Init runs, including 0 if Init is called while the
        // game is frozen.
        TimeScale = Time.timeScale;

        // Clears every back flag so PauseFlag reads false when the stage begins, and resets the
        // message-box count to its starting value of 10.
        MenuBackFlag = false;
        TreasureBoxBackFlag = false;
        ShopBackFlag = false;
        SkillBackFlag = false;
        MiracleBackFlag = false;
        HeroBackFlag = false;
        ThankYouBackFlag = false;
        ThankYouMageBackFlag = false;
        ReviewBackFlag = false;
        ContinueBackFlag = false;
        MsgBoxBackFlag = false;
        MsgBoxBackCount = 10;

        _wave = 0;

        // A negative stage starts with no bonuses, and each Dec field is set to 1. The save's
        // bonus fields are still zeroed further down, so any bonus stored in the save is dropped
        // in this branch.
        if( Stage < 0 ) {
            _plusCoin = 0f;
            _plusCoinDec = 1f;
            _plusDia = 0f;
            _plusDiaDec = 1f;
            _plusHp = 0f;
            _plusHpDec = 1f;
            _plusWeapon = 0f;
            _plusWeaponDec = 1f;
        } else {
            // Positive infinity is replaced by 3.4e+38, just below float.MaxValue, so that
            // dividing by 15 stays finite. Only positive infinity is handled; NaN and negative
            // values are copied unchanged.
            if( float.IsPositiveInfinity( saveData.PlusCoin ) == true ) {
                saveData.PlusCoin = 3.4e+38f;
            }
            // Each bonus is copied from the save and its Dec is derived as bonus / 15. For
            // example, a PlusDia of 30 gives _plusDiaDec = 2. The diamond, HP and weapon blocks
            // below repeat this coin pattern.
            _plusCoin = saveData.PlusCoin;
            _plusCoinDec = _plusCoin / 15f;

            if( float.IsPositiveInfinity( saveData.PlusDia ) == true ) {
                saveData.PlusDia = 3.4e+38f;
            }
            _plusDia = saveData.PlusDia;
            _plusDiaDec = _plusDia / 15f;

            if( float.IsPositiveInfinity( saveData.PlusHp ) == true ) {
                saveData.PlusHp = 3.4e+38f;
            }
            _plusHp = saveData.PlusHp;
            _plusHpDec = _plusHp / 15f;

            if( float.IsPositiveInfinity( saveData.PlusWeapon ) == true ) {
                saveData.PlusWeapon = 3.4e+38f;
            }
            _plusWeapon = saveData.PlusWeapon;
            _plusWeaponDec = _plusWeapon / 15f;
        }

        // Zeroing the save's bonuses after copying them means they are used once per Init. A
        // second Init in the same stage copies 0 into every _plus field and also sets every Dec to
        // 0 / 15 = 0, unlike the negative-stage branch, which sets Dec to 1.
        saveData.PlusCoin = 0f;
        saveData.PlusDia = 0f;
        saveData.PlusHp = 0f;
        saveData.PlusWeapon = 0f;

        // Life always returns to LIFE_INIT here, whatever it was when the previous stage ended.
        _life = LIFE_INIT;

        // Fetches the shared SoundPlayer and calls its dummy method.
        // Singleton<SoundPlayer>.instance must not be null at this point or the second call
        // throws.
        _soundPlayer = Singleton<SoundPlayer>.instance;
        _soundPlayer.dummy();
    }

    #endregion



    #region Get/Set system系

    public static string GameVersion {//ゲームバージョン
        get{ return _gameVersion; }
        set{ _gameVersion = value; }
    }
    /// <summary>
    /// Plain storage. Writing it does not pause or change the engine clock.
    /// </summary>
    public static float SaveTimeScale {//ポーズした時にtimeScaleを0にする前の元のtimeScaleを保存しておく
        get{ return _saveTimeScale; }
        set{ _saveTimeScale = value; }
    }
    public static float ContinueTime {//コンテニューのオリジナルシステムの残タイム表示用
        get{ return _continueTime; }
        set{ _continueTime = value; }
    }
    public static float ContinueTime2 {//コンテニューのオリジナルシステムのクールタイム（初回のコンテニューから24時間後にコンテニューできる）
        get{ return _continueTime2; }
        set{ _continueTime2 = value; }
    }
    #endregion



    #region Get/Set Sound系

    public static string BgmMain {//メインbgm
        get{ return _bgmMain; }
        set{ _bgmMain = value; }
    }
    /// <summary>
    /// Plain storage with no clamping; any component that plays sound has to read it to take
    /// effect.
    /// </summary>
    public static float MasterVolume {//マスターボリューム
        get{ return _masterVolume; }
        set{ _masterVolume = value; }
    }
    public static float BgmVolume {//BGMボリューム
        get{ return _bgmVolume; }
        set{ _bgmVolume = value; }
    }
    public static float SeVolume {//SEボリューム
        get{ return _seVolume; }
        set{ _seVolume = value; }
    }
    #endregion



    #region Get/Set XP系

    /// <summary>
    /// Level-ups are counted in buckets of 100 XP: each bucket boundary crossed adds 1 to LV,
    /// PlayerHp, PlayerHpMax and PlayerStr, and PlayerSpd is not raised. The gain is first scaled
    /// by 5% per MiracleItemLV[9] level and rounded. For example, with XP 250, up 60 and LV[9] at
    /// 2, plus = round(60 × 1.1) = 66 and XP becomes 316. The bucket goes from 3 to 4, so each of
    /// the four stats rises by 1.
    /// </summary>
    public static void XPup(float up){//増加（設定されている経験値に反映）

        // The int cast truncates toward zero, which for non-negative XP means a floor, so 0 to 99
        // XP is bucket 1 and 100 to 199 is bucket 2.
        float beforeXP = 1.0f + (int)( saveData.XP / 100.0f );

        float increaseXP;
        float nowXP;

        float plus = Mathf.Round( up * ( 1.0f + ( 0.05f * saveData.MiracleItemLV[9] ) ) );
        saveData.XP += plus;//設定されている経験値

        nowXP = 1.0f + (int)( saveData.XP / 100.0f );

        // The bucket difference is not usable once XP / 100 has overflowed to infinity, since
        // casting infinity to int gives an unspecified value in C#. In that case the increase is
        // taken as plus / 100 instead.
        if( float.IsPositiveInfinity( saveData.XP / 100.0f ) == true ) {
            increaseXP = plus / 100.0f;
        } else {
            increaseXP = nowXP - beforeXP;
        }

        //ステータス倍上昇
        if(increaseXP > 0 && !float.IsPositiveInfinity( saveData.LV )){//増加であり、無限でもない
            saveData.LV += increaseXP;
            saveData.PlayerHp += increaseXP;
            saveData.PlayerHpMax += increaseXP;
            saveData.PlayerStr += increaseXP;
        }
    }
    /// <summary>
    /// Spending from an infinite balance changes nothing. Otherwise XP is lowered, clamped at 0 and
    /// rounded. For example, XP 40 with use 55 gives -15, which is clamped to 0.
    /// </summary>
    public static void XPuse(float use){//減少（設定されている経験値に反映）
        
        if( float.IsPositiveInfinity( saveData.XP ) == true ) {
            
        } else {
            saveData.XP -= use;//設定されている経験値
            if(saveData.XP < 0){
                saveData.XP = 0;
            }

            saveData.XP = Mathf.Round( saveData.XP );
        }
        
        // This runs after both branches. A NaN balance passes the infinity test, stays NaN through
        // the subtraction and fails the less-than-zero comparison, so only this check returns it
        // to 0.
        if( float.IsNaN( saveData.XP ) == true ) {
            saveData.XP = 0.0f;
        }
    }
    
    //魔２
    public static void XPMageup(float up){//増加（設定されている経験値に反映）

        // Mirrors XPup for the mage: the bonus is 5% per MiracleItemLVMage13 level, and crossed
        // 100-XP buckets raise LVMage, PlayerMageHp, PlayerMageHpMax and PlayerMageStr. For
        // example, XPMage 90 with up 20 and level 0 gives 110, one bucket, so each of those stats
        // rises by 1.
        float beforeXP = 1.0f + (int)( saveData.XPMage / 100.0f );

        float increaseXP;
        float nowXP;

        float plus = Mathf.Round( up * ( 1.0f + ( 0.05f * saveData.MiracleItemLVMage13 ) ) );
        saveData.XPMage += plus;//設定されている経験値
        
        nowXP = 1.0f + (int)( saveData.XPMage / 100.0f );

        if( float.IsPositiveInfinity( saveData.XPMage / 100.0f ) == true ) {
            increaseXP = plus / 100.0f;
        } else {
            increaseXP = nowXP - beforeXP;
        }

        //ステータス倍上昇
        if(increaseXP > 0 && !float.IsPositiveInfinity( saveData.LVMage )){//増加であり、無限でもない
            saveData.LVMage += increaseXP;
            saveData.PlayerMageHp += increaseXP;
            saveData.PlayerMageHpMax += increaseXP;
            saveData.PlayerMageStr += increaseXP;
        }
    }
    public static void XPMageuse(float use){//減少（設定されている経験値に反映）
        
        // Same rules as XPuse, applied to XPMage: an infinite balance is left alone, the result is
        // floored at 0 and rounded, and NaN is reset to 0 afterwards.
        if( float.IsPositiveInfinity( saveData.XPMage ) == true ) {
            
        } else {
            saveData.XPMage -= use;//設定されている経験値
            if(saveData.XPMage < 0){
                saveData.XPMage = 0;
            }

            saveData.XPMage = Mathf.Round( saveData.XPMage );
        }
        
        if( float.IsNaN( saveData.XPMage ) == true ) {
            saveData.XPMage = 0.0f;
        }
    }

    #endregion



    #region Get/Set TopBottom系

    /// <summary>
    /// Reads and writes the main camera directly, so it needs a camera tagged MainCamera. Otherwise
    /// Camera.main is null and both accessors throw.
    /// </summary>
    public static float CameraSize{
        get{ return Camera.main.orthographicSize; }
        set{ Camera.main.orthographicSize = value; }
    }
    public static float TopVy{//仮説残機最大高さ
        get{ return _topVy; }
        set{ _topVy = value; }
    }
    public static float BottomVy{//仮設残機最小高さ
        get{ return _bottomVy; }
        set{ _bottomVy = value; }
    }

    #endregion



    #region Get/Set Coin系

    /// <summary>
    /// There is no setter; coins change only through AddCoin, AddCoin2 and UseCoin.
    /// </summary>
    public static float Coin {//コイン (盾の個数)
        get{ return saveData.Coin; }
    }
    /// <summary>
    /// The multiplier depends on the selected character. PlayerSelect 0 uses MiracleItemLV[10], and
    /// any other value uses MiracleItemLVMage23, which GetMiracleItemLVMage reports as miracleNo 7.
    /// For example, v = 20 at level 4 gives round(20 × 1.2) = 24.
    /// </summary>
    public static void AddCoin(float v){

        float value;

        if( saveData.PlayerSelect == 0 ) {
            value = Mathf.Round( v * ( 1.0f + ( 0.05f * saveData.MiracleItemLV[10] ) ) );
        } else {
            value = Mathf.Round( v * ( 1.0f + ( 0.05f * saveData.MiracleItemLVMage23 ) ) );
        }
        
        saveData.Coin += value;

        // Rounding the whole balance again keeps it an integer, even if an earlier AddCoin2 call
        // left a fraction.
        saveData.Coin = Mathf.Round( saveData.Coin );
    }
    /// <summary>
    /// Adds the amount as given, with no miracle multiplier and no rounding, so a fractional v
    /// stays in the balance until the next AddCoin or UseCoin rounds it.
    /// </summary>
    public static void AddCoin2(float v){//ドワーフの店用
        saveData.Coin += v;
    }
    /// <summary>
    /// An infinite balance is never lowered. Otherwise the balance goes down by v, is floored at 0
    /// and rounded, and NaN is reset to 0 afterwards, as in XPuse.
    /// </summary>
    public static void UseCoin(float v){
        if( float.IsPositiveInfinity( saveData.Coin ) == true ) {
            
        } else {
            saveData.Coin -= v;
            if(saveData.Coin < 0){
                saveData.Coin = 0;
            }

            saveData.Coin = Mathf.Round( saveData.Coin );
        }
        
        if( float.IsNaN( saveData.Coin ) == true ) {
            saveData.Coin = 0.0f;
        }
    }
    /// <summary>
    /// Balances of 10,000,000 or more use the .NET format "0.##E+0", so 12,345,678 shows as
    /// "1.23E+7c". Smaller balances pass the rounded value into "{0}c", so 1234.6 is passed as
    /// 1235. The label is looked up by the name TextCoin on every call.
    /// </summary>
    public static void CoinSetLabel(){

        if(saveData.Coin >= 10000000){
            MyCanvas.Find<TextObj>("TextCoin").SetLabelFormat( string.Empty + saveData.Coin.ToString( "0.##E+0" ) + "c" );
        } else {
            MyCanvas.Find<TextObj>("TextCoin").SetLabelFormat("{0}c",
                                                              Mathf.Round( saveData.Coin ) );
        }
    }

    #endregion



    #region Get/Set Dia系

    public static float Dia {//ダイヤ
        get{ return saveData.Dia; }
    }
    /// <summary>
    /// Adds without any multiplier or rounding, unlike AddCoin; UseDia is the only diamond path
    /// that rounds.
    /// </summary>
    public static void AddDia(float v){
        saveData.Dia += v;
    }
    /// <summary>
    /// Same pattern as UseCoin: an infinite balance is untouched, the result is floored at 0 and
    /// rounded, and NaN is reset to 0.
    /// </summary>
    public static void UseDia(float v){
        if( float.IsPositiveInfinity( saveData.Dia ) == true ) {
            
        } else {
            saveData.Dia -= v;
            if( saveData.Dia < 0 ) {
                saveData.Dia = 0;
            }

            saveData.Dia = Mathf.Round( saveData.Dia );
        }
        
        if( float.IsNaN( saveData.Dia ) == true ) {
            saveData.Dia = 0.0f;
        }
    }

    #endregion



    #region Get/Set RandomItem系

    /// <summary>
    /// Init overwrites the field behind this setter at every stage start, so a value set here lasts
    /// only until the next Init.
    /// </summary>
    public static float PlusCoin {//クリア時にもらえるコインの増加値
        get { return _plusCoin; }
        set { _plusCoin = value; }
    }
    public static float PlusCoinDec {//クリア時にもらえるコインの増加値の減算数値
        get { return _plusCoinDec; }
        set {_plusCoinDec = value; }
    }
    /// <summary>
    /// Not touched by Init, unlike PlusCoin and PlusCoinDec, so a scale set here carries over from
    /// one stage start to the next.
    /// </summary>
    public static float CoinScale {//コイン数値の倍率
        get{ return _coinScale; }
        set{ _coinScale = value; }
    }

    public static float PlusDia {//クリア時にもらえるダイヤの増加値
        get { return _plusDia; }
        set { _plusDia = value; }
    }
    public static float PlusDiaDec {//クリア時にもらえるダイヤの増加値の減算数値
        get { return _plusDiaDec; }
        set {_plusDiaDec = value; }
    }
    public static float DiaScale {//ダイヤ数値の倍率
        get{ return _diaScale; }
        set{ _diaScale = value; }
    }

    public static float PlusHp {//アイテムスクリーン設置確率
        get { return _plusHp; }
        set { _plusHp = value; }
    }
    public static float PlusHpDec {//アイテムスクリーン設置確率の減算数値
        get { return _plusHpDec; }
        set {_plusHpDec = value; }
    }
    public static float HpScale {//アイテムスクリーン設置確率の倍率
        get{ return _hpScale; }
        set{ _hpScale = value; }
    }

    public static float PlusWeapon {//強力アイテム確率(任意の魔法攻撃力)
        get { return _plusWeapon; }
        set { _plusWeapon = value; }
    }
    public static float PlusWeaponDec {//強力アイテム確率(任意の魔法攻撃力)の減算数値
        get { return _plusWeaponDec; }
        set {_plusWeaponDec = value; }
    }
    public static float WeaponScale {//強力アイテム確率(任意の魔法攻撃力)の倍率
        get{ return _weaponScale; }
        set{ _weaponScale = value; }
    }

    #endregion



    #region Get/Set ゲーム内で保持しておきたいパラメータ系

    /// <summary>
    /// Read-only; _life changes only through Damage and the reset in Init.
    /// </summary>
    public static int Life {//ライフ
        get{ return _life; }
    }
    /// <summary>
    /// Each call removes one life and floors the result at 0. Calling it at 0 gives -1, which is
    /// then set back to 0.
    /// </summary>
    public static void Damage(){
        
        _life -= 1;
        
        if( _life < 0 ) {
            _life = 0;
        }
    }

    /// <summary>
    /// MoneyInit and MoneyContinue use Level - 1 as a row index for levels up to 5, so Level must
    /// be at least 1 when either is read, or the row index is negative and the lookup throws.
    /// </summary>
    public static int Level {//レベル
        get{ return _level; }
        set{ _level = value; }
    }
    public static int Stage {//ステージ
        get{ return _stage; }
        set{ _stage = value; }
    }
    /// <summary>
    /// Has no upper bound. Moving past stage 12 makes every stage-indexed getter throw
    /// IndexOutOfRangeException, because the tables hold 13 entries.
    /// </summary>
    public static void NextStage(){
        _stage += 1;
    }

    public static int Wave {//このステージ内での0～ (ボスの時は-１になる)
        get{ return _wave; }
        set{ _wave = value; }
    }
    public static void NextWave(){
        _wave += 1;
    }
    
    /// <summary>
    /// Looks up the wave count for the current stage. For example, Stage 3 gives 10 and Stage 12
    /// gives 1.
    /// </summary>
    public static int WaveNum {
        get { return _waveNum[_stage]; }
    }

    /// <summary>
    /// The average of the world positions Field.ToWorldX returns for tile columns x and x+1, where
    /// x comes from _castleX. For example, stage 1 averages the positions for columns 16 and 17.
    /// </summary>
    public static float CastleX {//城のワールド座標（x）
        get { return ( Field.ToWorldX( _castleX[_stage] ) + Field.ToWorldX( _castleX[_stage] + 1 ) ) / 2f; }
    }
    /// <summary>
    /// Same averaging on the row axis, using Field.ToWorldY for rows y and y+1 from _castleY.
    /// </summary>
    public static float CastleY {//城のワールド座標（y）
        get { return ( Field.ToWorldY( _castleY[_stage] ) + Field.ToWorldY( _castleY[_stage] + 1 ) ) / 2f; }
    }
    /// <summary>
    /// Returns the stored offset for the current stage unchanged. The other seven Start getters
    /// below work the same way on their own tables.
    /// </summary>
    public static int StartX {
        get { return _startX[_stage]; }
    }
    public static int StartY {
        get { return _startY[_stage]; }
    }
    public static int StartX2 {
        get { return _startX2[_stage]; }
    }
    public static int StartY2 {
        get { return _startY2[_stage]; }
    }
    public static int StartX3 {
        get { return _startX3[_stage]; }
    }
    public static int StartY3 {
        get { return _startY3[_stage]; }
    }
    public static int StartX4 {
        get { return _startX4[_stage]; }
    }
    public static int StartY4 {
        get { return _startY4[_stage]; }
    }
    
    public static int GameOverPat {//ゲームオーバーのパターン
        get{ return _gameOverPat; }
        set{ _gameOverPat = value; }
    }
    
    /// <summary>
    /// Levels above 5 all share the last row. For example, Level 2 at Stage 6 reads _moneyInit[1,
    /// 6] = 100, and Level 9 at any stage reads row 4.
    /// </summary>
    public static int MoneyInit {//1回死んだ時にもらえるコイン //死んでも減るけど消えないコイン
        get{

            int moneyInit = 0;

            if( _level > 5 ) {
                moneyInit = _moneyInit[4, _stage];
            } else {
                moneyInit = _moneyInit[_level - 1, _stage];
            }

            return moneyInit;
        }
    }
    /// <summary>
    /// Same row rule as MoneyInit, applied to _moneyContinue. For example, Level 9 at Stage 10
    /// reads row 4, column 10, which gives 20.
    /// </summary>
    public static int MoneyContinue {
        get{

            int moneyContinue = 0;

            if( _level > 5 ) {
                moneyContinue = _moneyContinue[4, _stage];
            } else {
                moneyContinue = _moneyContinue[_level - 1, _stage];
            }

            return moneyContinue;
        }
    }

    #endregion



    #region Get/Set moveScene戻る系

    /// <summary>
    /// Each back flag below is plain storage: Init clears it and PauseFlag ORs it with the others,
    /// so setting any one of them makes PauseFlag true.
    /// </summary>
    public static bool MenuBackFlag {//メニュー画面から戻る時だけtrue
        get { return _menuBackFlag; }
        set { _menuBackFlag = value; }
    }
    public static bool MsgBoxBackFlag {//ロビー（メッセージボックス）から戻る時だけtrue
        get { return _msgBoxBackFlag; }
        set { _msgBoxBackFlag = value; }
    }
    /// <summary>
    /// Plain storage; only Init resets it, to 10.
    /// </summary>
    public static int MsgBoxBackCount {//ロビー（メッセージボックス）から戻る時に、1度無駄にキー入力が終わるカウント
        get { return _msgBoxBackCount; }
        set { _msgBoxBackCount = value; }
    }
    public static bool TreasureBoxBackFlag {//宝箱から戻る時だけtrue
        get { return _treasureBoxBackFlag; }
        set { _treasureBoxBackFlag = value; }
    }
    public static bool ShopBackFlag {//靴屋から戻る時だけtrue
        get { return _shopBackFlag; }
        set { _shopBackFlag = value; }
    }
    public static bool SkillBackFlag {//スキル画面から戻る時だけtrue
        get { return _skillBackFlag; }
        set { _skillBackFlag = value; }
    }
    public static bool MiracleBackFlag {//奇跡の部屋から戻る時だけtrue
        get { return _miracleBackFlag; }
        set { _miracleBackFlag = value; }
    }
    public static bool HeroBackFlag {//英雄たちの部屋から戻る時だけtrue
        get { return _heroBackFlag; }
        set { _heroBackFlag = value; }
    }
    public static bool ThankYouBackFlag {//サンキューポップ剣から戻る時だけtrue
        get { return _thankYouBackFlag; }
        set { _thankYouBackFlag = value; }
    }
    public static bool ThankYouMageBackFlag {//サンキューポップ魔から戻る時だけtrue
        get { return _thankYouMageBackFlag; }
        set { _thankYouMageBackFlag = value; }
    }
    public static bool ReviewBackFlag {//レビュー店から戻る時だけtrue
        get { return _reviewBackFlag; }
        set { _reviewBackFlag = value; }
    }
    public static bool ContinueBackFlag {//コンティニュー店から戻る時だけtrue
        get { return _continueBackFlag; }
        set { _continueBackFlag = value; }
    }
    
    #endregion



    #region Get/Set その他フラグ系

    /// <summary>
    /// Independent of PauseFlag; setting it does not make the game count as paused.
    /// </summary>
    public static bool AdfuriFlag {//広告視聴中はtrue
        get{ return _adfuriFlag; }
        set{ _adfuriFlag = value; }
    }

    #endregion



    #region Get/Set 各種MonsterParam系

    /// <summary>
    /// A mutable struct with public fields. Writing MonsterParam[i].hp changes the array element in
    /// place, but copying an element into a local variable and changing that copy leaves the table
    /// untouched. The radius values in the tables are written as quotients that the compiler
    /// evaluates, so 32.0f / 200 is stored as 0.16.
    /// </summary>
    public struct MonsterParamStruct{//モンスターのパラメータの構造体
        public float hp;
        public float str;
        public float spd;
        public float coin;
        public float xp;
        public float scale;
        public float radius;

        /// <summary>
        /// The argument order matches the column headers in the tables: hp, str, spd, coin, xp,
        /// scale, radius. Swapping two arguments compiles silently because they are all floats.
        /// </summary>
        public MonsterParamStruct(float hp, float str, float spd, float coin, float xp, float scale, float radius){
            this.hp = hp;
            this.str = str;
            this.spd = spd;
            this.coin = coin;
            this.xp = xp;
            this.scale = scale;
            this.radius = radius;
        }
    }

    #endregion



    #region Get/Set その他gameplay系

    /// <summary>
    /// Holds only a copy. Init fills it from Time.timeScale, and writing it here does not change
    /// the engine clock.
    /// </summary>
    public static float TimeScale {//時間スケール
        get{ return _timeScale; }
        set{ _timeScale = value; }
    }
    public static int ScreenWidth {//画面の横幅（プレイ時に保持しておくと、縮小前のタイムアタックの時いい）
        get{ return _screenWidth; }
        set{ _screenWidth = value; }
    }

    /// <summary>
    /// These three hold whatever the callers store; nothing in this class derives them from the
    /// monster tables.
    /// </summary>
    public static float MonsterHp { get { return _monsterHp; } set { _monsterHp = value; } }//出現中のモンスターのＨＰ
    public static float MonsterHpMax { get { return _monsterHpMax; } set { _monsterHpMax = value; } }//これPlayerHpMaxと同じ 1なんでも登録しておいたほうが便利 2取扱いがはっきりする
    public static float MonsterStr { get { return _monsterStr; } set { _monsterStr = value; } }//出現中のモンスターの腕力
    #endregion
    
    
    
    #region Method系
    
    /// <summary>
    /// Works out a stage index from the active player's height: PlayerSelect 0 uses
    /// GameMgr._player, and anything else uses GameMgr._playerMage. For example, y = 537.6 gives
    /// (537.6 - 76.8) / 230.4 = 2. Unlike GetLevel, the result is not clamped, so positions below
    /// 76.8 can give negative values. _stage is not changed.
    /// </summary>
    public static int GetStage(){

        GameObject obj;
        if(saveData.PlayerSelect == 0){
            obj = GameMgr._player;
        } else {
            obj = GameMgr._playerMage;
        }
        
        float n = ( obj.transform.position.y - 76.8f ) / ( 76.8f * 3.0f );
        int stage = Mathf.RoundToInt( n );
        
        return stage;
    }
    
    /// <summary>
    /// Uses the same offset as GetStage but a step of 76.8 instead of three times that. For
    /// example, y = 307.2 gives 3, and y = 0 gives -1, which is clamped to 0.
    /// </summary>
    public static int GetLevel(){
        
        GameObject obj;
        if(saveData.PlayerSelect == 0){
            obj = GameMgr._player;
        } else {
            obj = GameMgr._playerMage;
        }
        
        float m = ( obj.transform.position.y - 76.8f ) / 76.8f;
        int level = Mathf.RoundToInt( m );

        if(level < 0){
            level = 0;
        }
        
        return level;
    }

    /// <summary>
    /// Returns 2 raised to GetLevel, rounded. For example, level 3 gives 8. From level 128 upward
    /// the float result is infinity.
    /// </summary>
    public static float GetLevelPow(){
        int level = Global.GetLevel();
        float n = Mathf.Round( Mathf.Pow(2.0f, level) );
        return n;
    }

    /// <summary>
    /// The miracle part adds 0.04 per MiracleItemLV[12] level, capped at 0.77, so level 19 gives
    /// 0.76 and level 20 hits the cap. The skill adds 0.05 per CriticalAttackLV only while
    /// CriticalAttackStatus is 1. For example, base 0.1, miracle level 5 and skill level 2 give 0.1
    /// + 0.2 + 0.1 = 0.4. The sum itself has no cap.
    /// </summary>
    public static float GetCriticalChance(){//クリティカル率

        float ma1 = saveData.MiracleItemLV[12] * 0.04f;
        if( ma1 > 0.77f ) {
            ma1 = 0.77f;
        }
        
        if(saveData.CriticalAttackStatus == 1){
            return saveData.CriticalChance + (saveData.CriticalAttackLV * 0.05f) + ma1;
        } else {
            return saveData.CriticalChance + ma1;
        }
    }

    /// <summary>
    /// Same 0.04-per-level miracle part capped at 0.77, read from MiracleItemLVMage22 (miracleNo
    /// 6), with no skill term.
    /// </summary>
    public static float GetCriticalChanceMage(){//クリティカル率 魔

        float ma1 = saveData.MiracleItemLVMage22 * 0.04f;
        if( ma1 > 0.77f ) {
            ma1 = 0.77f;
        }

        return saveData.CriticalChanceMage + ma1;
    }
    
    /// <summary>
    /// Applies 5% per MiracleItemLV[14] level with no cap. For example, 200 at level 4 gives 240.
    /// </summary>
    public static float GetPlayerHpMax(){//体力最大値
        return saveData.PlayerHpMax * ( 1.0f + ( 0.05f * saveData.MiracleItemLV[14] ) );
    }
    
    /// <summary>
    /// Same 5% rule using MiracleItemLVMage14, which is miracleNo 3.
    /// </summary>
    public static float GetPlayerMageHpMax(){//体力最大値 魔
        return saveData.PlayerMageHpMax * ( 1.0f + ( 0.05f * saveData.MiracleItemLVMage14 ) );
    }

    /// <summary>
    /// The war-song bonus of 5 per WarSongLV is added only while WarSongStatus is 1, and it is
    /// added before the 5%-per-level MiracleItemLV[17] multiplier, so the multiplier scales it too.
    /// For example, Str 100, WarSongLV 3 and miracle level 2 give 115 × 1.1 = 126.5.
    /// </summary>
    public static float GetPlayerStr(){//腕力（鞭のあれとか計算する処理の記入も含めて）
        if( saveData.WarSongStatus == 1 ) {
            return ( saveData.PlayerStr + ( 5.0f * saveData.WarSongLV ) ) * ( 1.0f + ( saveData.MiracleItemLV[17] * 0.05f ) );
        } else {
            return saveData.PlayerStr * ( 1.0f + ( saveData.MiracleItemLV[17] * 0.05f ) );
        }
    }

    /// <summary>
    /// Only the 5% miracle multiplier from MiracleItemLVMage15 (miracleNo 4) applies here; there is
    /// no war-song term.
    /// </summary>
    public static float GetPlayerMageStr() {//腕力 魔
        return saveData.PlayerMageStr * ( 1.0f + ( saveData.MiracleItemLVMage15 * 0.05f ) );
    }

    /// <summary>
    /// Adds up to the base before the war-song bonus and the multiplier, so the multiplier also
    /// scales up. For example, Str 100, up 20, no war song and miracle level 2 give 120 × 1.1 =
    /// 132.
    /// </summary>
    public static float GetPlayerStr2(float up){//腕力（鞭のあれとか計算する処理の記入も含めて） upは魔剣の分值とかを足すのに使う
        float n = saveData.PlayerStr + up;
        if( saveData.WarSongStatus == 1 ) {
            return ( n + ( 5.0f * saveData.WarSongLV ) ) * ( 1.0f + ( saveData.MiracleItemLV[17] * 0.05f ) );
        } else {
            return n * ( 1.0f + ( saveData.MiracleItemLV[17] * 0.05f ) );
        }
    }

    /// <summary>
    /// The base plus up is scaled by the MiracleItemLVMage15 multiplier alone.
    /// </summary>
    public static float GetPlayerMageStr2(float up) {//腕力（鞭のあれとか計算する処理の記入も含めて） upは魔剣の分值とかを足すのに使う　 魔
        float n = saveData.PlayerMageStr + up;
        return n * ( 1.0f + ( saveData.MiracleItemLVMage15 * 0.05f ) );
    }

    /// <summary>
    /// 5% per MiracleItemLV[0] level, with no cap.
    /// </summary>
    public static float GetPlayerCha() {//防御力

        return saveData.PlayerCha * ( 1.0f + ( saveData.MiracleItemLV[0] * 0.05f ) );
    }

    /// <summary>
    /// 5% per MiracleItemLVMage11 level (miracleNo 0), with no cap.
    /// </summary>
    public static float GetPlayerMageCha() {//防御力

        return saveData.PlayerMageCha * ( 1.0f + ( saveData.MiracleItemLVMage11 * 0.05f ) );
    }
    
    /// <summary>
    /// The miracle bonus is 0.05 per MiracleItemLV[7] level, capped at 1.33, so the multiplier
    /// never exceeds 2.33: level 26 gives 2.3 and level 27 hits the cap. The base stat itself is
    /// not limited. For example, Spd 120 at level 30 gives 120 × 2.33 = 279.6.
    /// </summary>
    public static float GetPlayerSpd(){//速さ上限300までが常識だが、

        float ma1 = saveData.MiracleItemLV[7] * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }
        
        return saveData.PlayerSpd * ( 1.0f + ma1 );
    }
    
    /// <summary>
    /// Only the raw stat is limited to 300, before the same capped multiplier is applied, so the
    /// result can still reach 300 × 2.33 = 699.
    /// </summary>
    public static float GetPlayerSpd300(){//速さ上限300

        float spd;

        if( saveData.PlayerSpd > 300 ) {
            spd = 300;
        } else {
            spd = saveData.PlayerSpd;
        }

        float ma1 = saveData.MiracleItemLV[7] * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }

        return spd * ( 1.0f + ma1 );
    }
    
    /// <summary>
    /// Adds up to the base with no 300 limit, then applies the same capped miracle multiplier.
    /// </summary>
    public static float GetPlayerSpd2(float up){//速さ（鞭のあれとか計算する処理の記入も含めて） upは速さ泥棒/珠玉の指輪の分値とかを足すのに使う

        float n = saveData.PlayerSpd + up;

        float ma1 = saveData.MiracleItemLV[7] * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }

        return n * ( 1.0f + ma1 );
    }
    
    /// <summary>
    /// The mage variants below use MiracleItemLVMage12 (miracleNo 1) with the same 1.33 cap and the
    /// same 300 rule as their counterparts.
    /// </summary>
    public static float GetPlayerMageSpd() {//速さ上限300までが常識だが、 魔

        float ma1 = saveData.MiracleItemLVMage12 * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }

        return saveData.PlayerMageSpd * ( 1.0f + ma1 );
    }

    public static float GetPlayerMageSpd300() {//速さ上限300 魔

        float spd;

        if( saveData.PlayerMageSpd > 300 ) {
            spd = 300;
        } else {
            spd = saveData.PlayerMageSpd;
        }

        float ma1 = saveData.MiracleItemLVMage12 * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }

        return spd * ( 1.0f + ma1 );
    }

    public static float GetPlayerMageSpd2(float up) {//速さ（鞭のあれとか計算する処理の記入も含めて） upは速さ泥棒/珠玉の指輪の分値とかを足すのに使う 魔

        float n = saveData.PlayerMageSpd + up;

        float ma1 = saveData.MiracleItemLVMage12 * 0.05f;
        if( ma1 > 1.33f ) {
            ma1 = 1.33f;
        }

        return n * ( 1.0f + ma1 );
    }

    /// <summary>
    /// Freezes gameplay by pausing the three pausers, the effect controller and both aura particle
    /// systems; Time.timeScale and the back flags are not touched. The effect controller is looked
    /// up by name on every call, and GameObject.Find only finds active objects. For the mage whose
    /// HiddenArtStatus is not 1, the sprite alpha is also set to 1.0, and Resume has no matching
    /// step.
    /// </summary>
    public static void Pause(){
        
        Pauser.Pause();

        PauserMage.Pause();
        PauserFireBall.Pause();

        GameObject.Find( "EffectController" ).GetComponent<EffectController>().Pause();
        GameMgr._auraOrange.GetComponent<ParticleSystem>().Pause();
        GameMgr._auraPurple.GetComponent<ParticleSystem>().Pause();

        if( saveData.PlayerSelect == 1 && saveData.HiddenArtStatus != 1 ) {
            GameMgr._playerMageController.ChangeAlphaHiddenArt( 1.0f );
        }
    }

    /// <summary>
    /// Restarts the same pausers, the effect controller and both auras that Pause stopped, calling
    /// Play on the effects and particle systems.
    /// </summary>
    public static void Resume(){

        Pauser.Resume();

        PauserMage.Resume();
        PauserFireBall.Resume();

        GameObject.Find( "EffectController" ).GetComponent<EffectController>().Play();
        GameMgr._auraOrange.GetComponent<ParticleSystem>().Play();
        GameMgr._auraPurple.GetComponent<ParticleSystem>().Play();
    }
    
    /// <summary>
    /// Every platform branch yields the same path, Application.persistentDataPath followed by
    /// "/screenshots/".
    /// </summary>
    public static string ScreenShotFolder //スクリーンショットを保存する場所
    {
        get {
            string folder = string.Empty;
            switch (Application.platform) {
            case RuntimePlatform.Android:
                folder = Application.persistentDataPath + "/screenshots/";
                break;
            case RuntimePlatform.IPhonePlayer:
                folder = Application.persistentDataPath + "/screenshots/";
                break;
            default:
                folder = Application.persistentDataPath + "/screenshots/";
                break;
            }
            return folder;            
        }
    }
    
    public static void CaptureScreenShot()//画面上のスクリーンショットボタンで撮影したスクリーンショットを保存する処理
    {
        ScreenShotErrorFlag = false;//エラーでないことにしておく

        // In the .NET format "hh" is the 12-hour clock with no AM/PM marker, so only the
        // milliseconds part separates a morning capture from an evening one taken at the same
        // clock time.
        ScreenShotFileName = "screenshot" + System.DateTime.Now.ToString("yyyyMMddhhmmssfff") + ".png";//ファイル名を作る
        try {
            DirectoryUtils.SafeCreateDirectory(ScreenShotFolder);//指定したフォルダが無ければ作る
            // The pattern screenshot*.png matches the names this method builds, so earlier
            // captures with that prefix are the files passed to DeleteDirectoryFiles.
            DirectoryUtils.DeleteDirectoryFiles(ScreenShotFolder, "screenshot*.png");//ファイル名に*を使って検索して削除する「ScreenShot*.png」は全部のファイル名「*」
            Application.CaptureScreenshot("screenshots/" + ScreenShotFileName);
        } catch {
            ScreenShotErrorFlag = true;//エラーがあったことにしておく
        }
    }

    /// <summary>
    /// Shows the panel by moving it to its local origin instead of changing its active state.
    /// GameObject.Find only returns active objects, so both calls find the panel only while it
    /// stays active.
    /// </summary>
    public static void TomeiPanelOn(){//透明パネルのオン/オフ処理 オン
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Hides the panel by moving it to x = 10000 in local space; it stays active, so TomeiPanelOn
    /// can still find it by name.
    /// </summary>
    public static void TomeiPanelOff(){//透明パネルのオン/オフ処理 オフ
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
    }
    
    /// <summary>
    /// Activates the object first and then moves it to the local origin, the reverse order of
    /// BackHide.
    /// </summary>
    public static void BackShow(GameObject backObj){//戻り時　見せる
        backObj.SetActive( true );
        backObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
    }
    
    //先にSetActiveを先にしちゃって位置が戻る時が見えちゃうのを見えなくするために位置変更から先にやるようにした
    public static void BackHide(GameObject backObj){//戻り時　隠す
        backObj.transform.localPosition = new Vector3( 10000f, 0f, 0f );
        backObj.SetActive( false );
    }


    /// <summary>
    /// Maps miracleNo 0 to 24 onto the field names suffixed 11 through 55: tens digit n / 5 + 1,
    /// units digit n % 5 + 1. For example, 7 gives 23 and 13 gives 34. Through this mapping,
    /// AddCoin reads miracleNo 7, XPMageup reads 2 and GetCriticalChanceMage reads 6. Any other
    /// number returns 0.
    /// </summary>
    public static float GetMiracleItemLVMage( int miracleNo ) {

        switch( miracleNo ) {
            case 0:

                return saveData.MiracleItemLVMage11;

            case 1:

                return saveData.MiracleItemLVMage12;

            case 2:

                return saveData.MiracleItemLVMage13;

            case 3:

                return saveData.MiracleItemLVMage14;

            case 4:

                return saveData.MiracleItemLVMage15;

            case 5:

                return saveData.MiracleItemLVMage21;

            case 6:

                return saveData.MiracleItemLVMage22;

            case 7:

                return saveData.MiracleItemLVMage23;

            case 8:

                return saveData.MiracleItemLVMage24;

            case 9:

                return saveData.MiracleItemLVMage25;

            case 10:

                return saveData.MiracleItemLVMage31;

            case 11:

                return saveData.MiracleItemLVMage32;

            case 12:

                return saveData.MiracleItemLVMage33;

            case 13:

                return saveData.MiracleItemLVMage34;

            case 14:

                return saveData.MiracleItemLVMage35;

            case 15:

                return saveData.MiracleItemLVMage41;

            case 16:

                return saveData.MiracleItemLVMage42;

            case 17:

                return saveData.MiracleItemLVMage43;

            case 18:

                return saveData.MiracleItemLVMage44;

            case 19:

                return saveData.MiracleItemLVMage45;

            case 20:

                return saveData.MiracleItemLVMage51;

            case 21:

                return saveData.MiracleItemLVMage52;

            case 22:

                return saveData.MiracleItemLVMage53;

            case 23:

                return saveData.MiracleItemLVMage54;

            case 24:

                return saveData.MiracleItemLVMage55;

            default:

                return 0;
        }
    }

    /// <summary>
    /// Uses the same 0 to 24 mapping as GetMiracleItemLVMage and adds addLv with no cap. A negative
    /// addLv lowers the level, and a number outside 0 to 24 changes nothing and reports nothing.
    /// </summary>
    public static void AddMiracleItemLVMage( int miracleNo, float addLv ) {

        switch( miracleNo ) {
            case 0:

                saveData.MiracleItemLVMage11 += addLv;
                break;
            case 1:

                saveData.MiracleItemLVMage12 += addLv;
                break;
            case 2:

                saveData.MiracleItemLVMage13 += addLv;
                break;
            case 3:

                saveData.MiracleItemLVMage14 += addLv;
                break;
            case 4:

                saveData.MiracleItemLVMage15 += addLv;
                break;
            case 5:

                saveData.MiracleItemLVMage21 += addLv;
                break;
            case 6:

                saveData.MiracleItemLVMage22 += addLv;
                break;
            case 7:

                saveData.MiracleItemLVMage23 += addLv;
                break;
            case 8:

                saveData.MiracleItemLVMage24 += addLv;
                break;
            case 9:

                saveData.MiracleItemLVMage25 += addLv;
                break;
            case 10:

                saveData.MiracleItemLVMage31 += addLv;
                break;
            case 11:

                saveData.MiracleItemLVMage32 += addLv;
                break;
            case 12:

                saveData.MiracleItemLVMage33 += addLv;
                break;
            case 13:

                saveData.MiracleItemLVMage34 += addLv;
                break;
            case 14:

                saveData.MiracleItemLVMage35 += addLv;
                break;
            case 15:

                saveData.MiracleItemLVMage41 += addLv;
                break;
            case 16:

                saveData.MiracleItemLVMage42 += addLv;
                break;
            case 17:

                saveData.MiracleItemLVMage43 += addLv;
                break;
            case 18:

                saveData.MiracleItemLVMage44 += addLv;
                break;
            case 19:

                saveData.MiracleItemLVMage45 += addLv;
                break;
            case 20:

                saveData.MiracleItemLVMage51 += addLv;
                break;
            case 21:

                saveData.MiracleItemLVMage52 += addLv;
                break;
            case 22:

                saveData.MiracleItemLVMage53 += addLv;
                break;
            case 23:

                saveData.MiracleItemLVMage54 += addLv;
                break;
            case 24:

                saveData.MiracleItemLVMage55 += addLv;
                break;
            default:

                break;
        }
    }

    #endregion
    
    

}
