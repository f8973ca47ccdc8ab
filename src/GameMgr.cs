/*
 * Runs the main play scene from one MonoBehaviour. Awake picks the starting phase and resumes from
 * a saved continue point when it lies ahead. Start builds the object pools and sets up the HUD,
 * skill buttons and characters from Global.saveData. Update and FixedUpdate then drive two state
 * machines, the static _state and the private _stateDemo. Update covers the opening demo, the wave
 * countdown, the Escape quit dialog, tap zoom and the end-screen timers, while FixedUpdate runs
 * the game-over, ending, character-swap and teleport sequences, drains pending rewards, cycles the
 * overlay colour and spawns boxes and monsters. Tweens, fades and coroutines pass control back by
 * writing the next _state value from their completion callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

using BraneDex.MessageBox;

public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// Phases of play, read by both Update and FixedUpdate. Paired names such as GameoverFadeOut
    /// and GameoverFadeOuting split a step into a one-shot phase and a waiting phase. The one-shot
    /// phase starts a fade, tween or coroutine and immediately moves to its waiting twin. The
    /// waiting twin has no work of its own and only ends when a completion callback writes the next
    /// value. Without the twin, FixedUpdate would restart the same fade or tween on every fixed
    /// step, so a new phase needs both halves.
    /// </summary>
    public enum eState
    {
        /// <summary>
        /// Set by Awake when the save's DemoFlag is true. completeScrollUp leaves it for Wait once
        /// the demo or its skip button finishes.
        /// </summary>
        Demo,
        /// <summary>
        /// Initial value and the phase after the demo. Update counts _tWait down here while
        /// UpdateMain already handles the pointer, then starts the first wave and switches to Main.
        /// </summary>
        Wait,
        /// <summary>
        /// Normal play. In this phase FixedUpdate checks for game over, rolls for treasure boxes
        /// and monster sets, and Update accepts the Escape dialog.
        /// </summary>
        Main,
        GameoverFly,
        GameoverFlying,
        GameoverFadeOut,
        GameoverFadeOuting,
        GameoverWait,
        GameoverWaiting,
        GameoverReview,
        GameoverContinue,
        GameoverFadeIn,
        GameoverFadeIning,
        Gameover,
        GameoverButton,
        StageClear,
        StageClearButton,
        Congratulations,
        CongratulationsButton,
        CongratulationsGoCastle,
        CongratulationsGoingCastle,
        CongratulationsFadeOut,
        CongratulationsFadeOuting,
        CongratulationsWait,
        CongratulationsWaiting,
        CongratulationsFadeIn,
        CongratulationsFadeIning,
        MakeFriendMage,
        MakingFriendMage,
        ChangeToBrave,
        ChangingToBrave,
        ChangeToMage,
        ChangingToMage,
        TeleportFadeOut,
        TeleportFadeOuting,
        TeleportWait,
        TeleportWaiting,
        TeleportFadeIn,
        TeleportFadeIning,
        Loading,
    }

    /// <summary>
    /// Steps of the opening demo, advanced only by Update while _state is Demo. Each step without
    /// "Wait" starts something and moves straight to its Wait twin, so the work is not repeated
    /// every frame. A coroutine or tween callback then sets the following step; for example,
    /// GoPrincessHikingWait turns PrincessHikingWait into SatanFly after one second.
    /// </summary>
    public enum eStateDemo
    {
        PrincessHiking,
        PrincessHikingWait,
        SatanFly,
        SatanFlyWait,
        Suprise,
        SupriseWait,
        HelpMe,
        HelpMeWait,
        ScrollUp,
        ScrollUpWait,
    }

    /// <summary>
    /// Seconds each timed phase waits before its next step. The matching _tWait fields start from
    /// these values and are decremented with Time.deltaTime, which follows Time.timeScale.
    /// </summary>
    private const float TIMER_WAIT = 1f;
    private const float TIMER_WAIT_GAMEOVER = 1f;
    private const float TIMER_WAIT_STAGE_CLEAR = 1f;
    /// <summary>
    /// The ending runs for 14 seconds unless OnClickSkip forces the timer below zero.
    /// Congratulations() reloads _tWaitCongratulations from this value each time it starts.
    /// </summary>
    private const float TIMER_WAIT_CONGRATULATIONS = 14f;

    /// <summary>
    /// Static, so other scripts can read and change the phase directly. Awake overwrites it at
    /// scene start, because a static value outlives a scene reload and would otherwise carry a
    /// finished run's phase, such as GameoverButton, into the new scene.
    /// </summary>
    public static GameMgr.eState _state = GameMgr.eState.Wait;
    /// <summary>
    /// Defaults to PrincessHiking, the first demo step. It is only read while _state is Demo.
    /// </summary>
    private GameMgr.eStateDemo _stateDemo;


    /// <summary>
    /// What the pointer selection and the result screens are doing. ChangeSelMode records the new
    /// value in _selMode, except that a request for Upgrade is dropped while any of the six
    /// end-screen modes is current.
    /// </summary>
    public enum eSelMode
    {
        None,
        None2,
        Buy,
        Upgrade,
        Gameover,
        GameoverButton,
        StageClear,
        StageClearButton,
        Congratulations,
        CongratulationsButton
    }

    /// <summary>
    /// One countdown per timed phase. Each is decremented only while its phase is current and is
    /// compared against zero, so a negative value ends the phase on the next Update.
    /// </summary>
    private float _tWait = TIMER_WAIT;
    private float _tWaitGameover = TIMER_WAIT_GAMEOVER;
    private float _tWaitStageClear = TIMER_WAIT_STAGE_CLEAR;
    private float _tWaitCongratulations = TIMER_WAIT_CONGRATULATIONS;

    /// <summary>
    /// Static and reset in Awake. _gui.Update receives _selMode and _selTower every frame that is
    /// not paused, and ExecUpgrade acts on _selTower.
    /// </summary>
    public static GameMgr.eSelMode _selMode;
    /// <summary>
    /// The tower under the cursor while hovering, or the cursor's SelObj after a press.
    /// GoToUpgradeMode reads this field again after its delay, so a later frame's value decides
    /// whether the switch happens.
    /// </summary>
    private GameObject _selObj;
    public static Tower _selTower;
    private Cursor _cursor;
    private Layer2D _lCollision;
    private Gui _gui;
    private WaveStart _waveStart;
    /// <summary>
    /// Tap-zoom target. _toCameraCount counts the six fixed steps of the move, and zero means no
    /// zoom is running, which is the guard every zoom request checks.
    /// </summary>
    private float _toCameraSize;
    private float _toCameraX;
    private float _toCameraY;
    private int _toCameraCount = 0;
    /// <summary>
    /// Start of the current zoom. FixedUpdate copies the target here when a zoom ends, so the next
    /// zoom starts from where this one finished.
    /// </summary>
    private float _fromCameraSize;
    private float _fromCameraX;
    private float _fromCameraY;
    /// <summary>
    /// Handles found by name in Start. They are static so other scripts reach the characters
    /// through GameMgr. _player is the PlayerSelect 0 character and _playerMage the PlayerSelect 1
    /// character; the unused one is parked at x -10000 instead of being disabled.
    /// </summary>
    public static GameObject _player;
    public static PlayerController _playerController;
    /// <summary>
    /// Skill visuals. Start switches them on from a saved status of 1, so an effect that was
    /// running before a reload is visible again, and the skill handlers switch them on when fired.
    /// </summary>
    public static GameObject _auraOrange;
    public static GameObject _auraPurple;
    public static GameObject _playerSonic;
    public static GameObject _playerMage;
    public static PlayerMageController _playerMageController;
    public static GameObject _auraBlue;
    /// <summary>
    /// Controllers for the demo figures and the ending scene. Start looks them up once, and the
    /// demo, Congratulations and FixedUpdate reuse the references.
    /// </summary>
    public static PrincessDemoController _princessDemoController;
    public static PrincessController _princessController;
    public static RouyaMageController _rouyaMageController;
    public static RouyaLController _rouyaLController;
    public static RouyaRController _rouyaRController;

    /// <summary>
    /// Fixed-step counters for the four reward drains in FixedUpdate. Each wraps to 0 at 60, which
    /// keeps the every-4 and every-12 checks in phase because 60 is a multiple of both.
    /// </summary>
    private int _plusCoinCount = 0;
    private int _plusDiaCount = 0;
    private int _plusHpCount = 0;
    private int _plusWeaponCount = 0;
    /// <summary>
    /// Full-screen overlay whose colour follows saveData.ColorPanelTime. backBlue is looked up when
    /// a teleport starts and reused by the teleport fade callbacks.
    /// </summary>
    private GameObject _colorPanel;
    private GameObject backBlue;

    /// <summary>
    /// Position of the outgoing character, copied to the incoming one during a character swap so
    /// the new character appears where the old one stood.
    /// </summary>
    private float lPositionX;
    private float lPositionY;
    private float lPositionZ;

    /// <summary>
    /// Root objects of the menu windows. The Go... coroutines activate one, fill it in, and move it
    /// to the origin after Global.BUTTON_TIME to show it; the game-over coroutines do the same for
    /// _backReview and _backContinue.
    /// </summary>
    public static GameObject _backMenu;
    public static GameObject _backOption;
    public static GameObject _backCredits;
    public static GameObject _backShop;
    public static GameObject _backSkill;
    public static GameObject _backSkillMage;
    public static GameObject _backMiracle;
    public static GameObject _backMiracleMage;
    public static GameObject _backHero;
    public static GameObject _backTreasureBox;
    public static GameObject _backThankYou;
    public static GameObject _backThankYouMage;
    public static GameObject _backReview;
    public static GameObject _backContinue;

    /// <summary>
    /// Runs before any Start in the scene, so Global and the save are settled before other scripts
    /// read them. It picks the starting phase, clears the static selection, resumes from the saved
    /// continue point when it is ahead, initialises Global and writes the save file.
    /// </summary>
    private void Awake()
    {
        // The demo plays while DemoFlag is set. tomeiPanel moves to the origin and the camera
        // starts 2.5 units lower; the ScrollUp step later tweens the camera back to y 0.
        if (Global.saveData.DemoFlag == true)
        {
            _state = GameMgr.eState.Demo;
            GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
            _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            Camera.main.transform.position = new Vector3(0f, -2.5f, -10f);
        }
        else
        {
            _state = GameMgr.eState.Wait;
        }

        // Static fields survive a scene reload, so the selection from the previous scene is
        // cleared here before Start and the first Update use it.
        _selMode = GameMgr.eSelMode.None;
        _selTower = null;

        // Jumps forward to the saved continue point only when it lies ahead. ContinueStage is
        // stored one higher than the Stage it resumes, so ContinueStage 0 never triggers. For
        // example, ContinueStage 3 and ContinueLevel 2 with Level 2 and Stage 0 set Stage 2; with
        // Level 3 nothing changes, because both the lower-level and the same-level tests fail.
        if ((Global.saveData.ContinueStage > 0 && Global.Level < Global.saveData.ContinueLevel)
            || (Global.saveData.ContinueStage > 0 && Global.Stage < Global.saveData.ContinueStage - 1 &&
                Global.Level == Global.saveData.ContinueLevel))
    {
			Global.Stage = Global.saveData.ContinueStage - 1;
			Global.Level = Global.saveData.ContinueLevel;
		}

        // Init is called only after Stage and Level are final, and the save then records the state
        // Awake has settled on.
        Global.Init();
        FileController<SaveData>.save(Global.saveData);

        // The camera starts at Global.CameraSize centred on 0,0, which becomes the start point of
        // the first tap zoom. The four reward counters restart so their drain pattern begins on a
        // fresh cycle.
        _fromCameraSize = Global.CameraSize;
        _fromCameraX = 0f;
        _fromCameraY = 0f;
        _toCameraCount = 0;

        _plusCoinCount = 0;
        _plusDiaCount = 0;
        _plusHpCount = 0;
        _plusWeaponCount = 0;
    }

    private void OnEnable()
    {

    }

    /// <summary>
    /// Wires the scene for the selected character and the saved skill state. The order matters:
    /// pools exist before anything can spawn, _cursor and _gui exist before the first Update reads
    /// them, and ChangeSelMode runs only after _gui has been created.
    /// </summary>
    private void Start()
    {
        // Time.timeScale is global and survives a scene change, so play restarts at normal speed
        // whatever the previous scene left.
        Time.timeScale = 1f;

        // PlayerSelect 0 uses bgm_main and any other value uses bgm_mainMage. The same choice is
        // repeated when the ending finishes, when a game over restores the music and when the
        // character is swapped.
        if (Global.saveData.PlayerSelect == 0)
        {
            Global.BgmMain = "bgm_main";
        }
        else
        {
            Global.BgmMain = "bgm_mainMage";
        }

        Singleton<SoundPlayer>.instance.playBGM("se_fall", 10f);
        Singleton<SoundPlayer>.instance.playBGM("se_skillBomb", 10f);
        Singleton<SoundPlayer>.instance.playBGM("se_skillBerserkerShot", 10f);
        Singleton<SoundPlayer>.instance.playBGM("se_skillWarSong", 10f);
        if (Global.saveData.DemoFlag == true)
        {
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 10f);
            Singleton<SoundPlayer>.instance.playBGM("se_kyaaa", 10f);
            Singleton<SoundPlayer>.instance.playBGM("se_satanVoice", 10f);
        }

        // Both skip buttons start parked at x 10000. GoButtonSkipDemoDisp and GoButtonSkipDisp
        // later move them to x 0 when they are needed, and the click handlers park them again.
        GameObject _buttonSkip = GameObject.Find("ButtonSkip");
        _buttonSkip.transform.localPosition = new Vector3(10000f, -400f, 0f);

        GameObject _buttonSkipDemo = GameObject.Find("ButtonSkipDemo");
        _buttonSkipDemo.transform.localPosition = new Vector3(10000f, -400f, 0f);

        // During the demo the menu, shop, skill, miracle, hero and normal-speed buttons are
        // disabled. completeScrollUp enables the same six when the demo ends.
        if (Global.saveData.DemoFlag == true)
        {
            Singleton<SoundPlayer>.instance.stopBGM(0.000001f);
            GameObject _buttonMenu = GameObject.Find("ButtonMenu");
            _buttonMenu.GetComponent<ButtonObj>().Enabled = false;
            GameObject _buttonShop = GameObject.Find("ButtonShop");
            _buttonShop.GetComponent<ButtonObj>().Enabled = false;
            GameObject _buttonSkill = GameObject.Find("ButtonSkill");
            _buttonSkill.GetComponent<ButtonObj>().Enabled = false;
            GameObject _buttonMiracle = GameObject.Find("ButtonMiracle");
            _buttonMiracle.GetComponent<ButtonObj>().Enabled = false;
            GameObject _buttonHero = GameObject.Find("ButtonHero");
            _buttonHero.GetComponent<ButtonObj>().Enabled = false;
            GameObject _buttonNormalSpeed = GameObject.Find("ButtonNormalSpeed");
            _buttonNormalSpeed.GetComponent<ButtonObj>().Enabled = false;
            // The string form of StartCoroutine is used here, so renaming GoButtonSkipDemoDisp
            // also requires changing this literal.
            StartCoroutine("GoButtonSkipDemoDisp");
        }
        else
        {
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
            GameObject _buttonMenu = GameObject.Find("ButtonMenu");
            _buttonMenu.GetComponent<ButtonObj>().Enabled = true;
            GameObject _buttonShop = GameObject.Find("ButtonShop");
            _buttonShop.GetComponent<ButtonObj>().Enabled = true;
            GameObject _buttonSkill = GameObject.Find("ButtonSkill");
            _buttonSkill.GetComponent<ButtonObj>().Enabled = true;
            GameObject _buttonMiracle = GameObject.Find("ButtonMiracle");
            _buttonMiracle.GetComponent<ButtonObj>().Enabled = true;
            GameObject _buttonHero = GameObject.Find("ButtonHero");
            _buttonHero.GetComponent<ButtonObj>().Enabled = true;
            GameObject _buttonNormalSpeed = GameObject.Find("ButtonNormalSpeed");
            _buttonNormalSpeed.GetComponent<ButtonObj>().Enabled = true;
        }

        // Pools are created per run with fixed capacities. The monster and boss arrays are filled
        // at indexes 1 to 40, which are the indexes the spawn tables in FixedUpdate pass, and
        // treasure boxes use indexes 0 to 2, of which FixedUpdate spawns into 2.
        Enemy.parent = new TokenMgr<Enemy>("Enemy", 1);

        for (int i = 1; i <= 40; i++)
        {
            EnemyMonster.parent[i] = new TokenMgr<EnemyMonster>("EnemyMonster", 5);
            EnemyMonsterA.parent[i] = new TokenMgr<EnemyMonsterA>("EnemyMonsterA", 5);
            EnemyMonsterB.parent[i] = new TokenMgr<EnemyMonsterB>("EnemyMonsterB", 5);
        }

        for (int i = 1; i <= 40; i++)
        {
            BossMonster.parent[i] = new TokenMgr<BossMonster>("BossMonster", 1);
        }

        for (int i = 0; i <= 2; i++)
        {
            TreasureBox.parent[i] = new TokenMgr<TreasureBox>("TreasureBox", 1);
        }

        // Capacities: 16 bomb shots, of which OnClickSkillBomb fires 8 at a time; 16 sword shots;
        // 48 fireballs and coin shots; and 64 particles.
        Shot.parent = new TokenMgr<Shot>("Shot", 4 * 4);
        ShotBoss.parent = new TokenMgr<ShotBoss>("ShotBoss", 2 * 2);
        ShotSword.parent = new TokenMgr<ShotSword>("ShotSword", 4 * 4);
        ShotFireBall.parent = new TokenMgr<ShotFireBall>("L_Rose_fire", 16 * 3);
        ShotCoin.parent = new TokenMgr<ShotCoin>("ShotCoin", 16 * 3);
        Particle.parent = new TokenMgr<Particle>("Particle", 64);
        Tower.parent = new TokenMgr<Tower>("Tower", 1);

        // Level % 5 picks a tint panel. Remainders 2, 3, 4 and 0 move colorPanel2 to colorPanel5
        // to the origin, and remainder 1 (Level 1, 6, 11 and so on) shows none.
        if (Global.Level % 5 == 2)
        {
            GameObject _colorPanel2 = GameObject.Find("colorPanel2");
            _colorPanel2.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if (Global.Level % 5 == 3)
        {
            GameObject _colorPanel3 = GameObject.Find("colorPanel3");
            _colorPanel3.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if (Global.Level % 5 == 4)
        {
            GameObject _colorPanel4 = GameObject.Find("colorPanel4");
            _colorPanel4.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if (Global.Level % 5 == 0)
        {
            GameObject _colorPanel5 = GameObject.Find("colorPanel5");
            _colorPanel5.transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        // _cursor and _gui are used every Update, so they are created here before the first frame.
        _cursor = GameObject.Find("Cursor").GetComponent<Cursor>();
        _gui = new Gui();

        // Shows the strength icon of the selected character. GoToChangeBrave and GoToChangeMage
        // switch the same two images.
        if (Global.saveData.PlayerSelect == 0)
        {
            MyCanvas.SetActive("ImageStr", true);
            MyCanvas.SetActive("ImageStrMage", false);
        }
        else
        {
            MyCanvas.SetActive("ImageStr", false);
            MyCanvas.SetActive("ImageStrMage", true);
        }

        // ButtonFastSpeed starts hidden. The speed handlers swap it with ButtonNormalSpeed on each
        // press.
        MyCanvas.SetActive("ButtonFastSpeed", false);

        //スキル
        GameObject _buttonSkillBomb = GameObject.Find("ButtonSkillBomb");
        // The twelve skill buttons share one pattern. Level 0 shows SkillMgr's locked sprite and
        // disables the button. Otherwise, status 0 enables it, status 1 shows the effect countdown
        // text, status 2 shows the cooldown text, and any other status only disables it. Status
        // comes from the save, so an effect or cooldown that was running before a reload is shown
        // again.
        _buttonSkillBomb.GetComponent<ButtonObj>().SetSeClick("se_skillBomb");
        if (Global.saveData.BombLV == 0)
        {
            GameObject _ImageSkillBomb = GameObject.Find("ButtonSkillBomb");
            _ImageSkillBomb.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;
            MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = false;
        }
        else
        {
            if (Global.saveData.BombStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = false;
                if (Global.saveData.BombStatus == 1)
                {
                    GameObject _textSkillBombEffectSec = GameObject.Find("ButtonSkillBomb").transform.Find("TextBombEffectSec").gameObject;
                    _textSkillBombEffectSec.SetActive(true);
                }
                else if (Global.saveData.BombStatus == 2)
                {
                    GameObject _textSkillBombCoolDownSec = GameObject.Find("ButtonSkillBomb").transform.Find("TextBombCoolDownSec").gameObject;
                    _textSkillBombCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillDash = GameObject.Find("ButtonSkillDash");
        _buttonSkillDash.GetComponent<ButtonObj>().SetSeClick("se_skillDash");
        if (Global.saveData.DashLV == 0)
        {
            GameObject _ImageSkillDash = GameObject.Find("ButtonSkillDash");
            _ImageSkillDash.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = false;
        }
        else
        {
            if (Global.saveData.DashStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = false;
                if (Global.saveData.DashStatus == 1)
                {
                    GameObject _textSkillDashEffectSec = GameObject.Find("ButtonSkillDash").transform.Find("TextDashEffectSec").gameObject;
                    _textSkillDashEffectSec.SetActive(true);
                }
                else if (Global.saveData.DashStatus == 2)
                {
                    GameObject _textSkillDashCoolDownSec = GameObject.Find("ButtonSkillDash").transform.Find("TextDashCoolDownSec").gameObject;
                    _textSkillDashCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
        _buttonSkillCriticalAttack.GetComponent<ButtonObj>().SetSeClick("se_skillCriticalAttack");
        if (Global.saveData.CriticalAttackLV == 0)
        {
            GameObject _ImageSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
            _ImageSkillCriticalAttack.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;
            MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = false;
        }
        else
        {
            if (Global.saveData.CriticalAttackStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = false;
                if (Global.saveData.CriticalAttackStatus == 1)
                {
                    GameObject _textSkillCriticalAttackEffectSec = GameObject.Find("ButtonSkillCriticalAttack").transform.Find("TextCriticalAttackEffectSec").gameObject;
                    _textSkillCriticalAttackEffectSec.SetActive(true);
                }
                else if (Global.saveData.CriticalAttackStatus == 2)
                {
                    GameObject _textSkillCriticalAttackCoolDownSec = GameObject.Find("ButtonSkillCriticalAttack").transform.Find("TextCriticalAttackCoolDownSec").gameObject;
                    _textSkillCriticalAttackCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
        _buttonSkillBerserkerShot.GetComponent<ButtonObj>().SetSeClick("se_skillBerserkerShot");
        if (Global.saveData.BerserkerShotLV == 0)
        {
            GameObject _ImageSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
            _ImageSkillBerserkerShot.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = false;
        }
        else
        {
            if (Global.saveData.BerserkerShotStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = false;
                if (Global.saveData.BerserkerShotStatus == 1)
                {
                    GameObject _textSkillBerserkerShotEffectSec = GameObject.Find("ButtonSkillBerserkerShot").transform.Find("TextBerserkerShotEffectSec").gameObject;
                    _textSkillBerserkerShotEffectSec.SetActive(true);
                }
                else if (Global.saveData.BerserkerShotStatus == 2)
                {
                    GameObject _textSkillBerserkerShotCoolDownSec = GameObject.Find("ButtonSkillBerserkerShot").transform.Find("TextBerserkerShotCoolDownSec").gameObject;
                    _textSkillBerserkerShotCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillWarSong = GameObject.Find("ButtonSkillWarSong");
        _buttonSkillWarSong.GetComponent<ButtonObj>().SetSeClick("se_skillWarSong");
        if (Global.saveData.WarSongLV == 0)
        {
            GameObject _ImageSkillWarSong = GameObject.Find("ButtonSkillWarSong");
            _ImageSkillWarSong.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = false;
        }
        else
        {
            if (Global.saveData.WarSongStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = false;
                if (Global.saveData.WarSongStatus == 1)
                {
                    GameObject _textSkillWarSongEffectSec = GameObject.Find("ButtonSkillWarSong").transform.Find("TextWarSongEffectSec").gameObject;
                    _textSkillWarSongEffectSec.SetActive(true);
                }
                else if (Global.saveData.WarSongStatus == 2)
                {
                    GameObject _textSkillWarSongCoolDownSec = GameObject.Find("ButtonSkillWarSong").transform.Find("TextWarSongCoolDownSec").gameObject;
                    _textSkillWarSongCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillTransform = GameObject.Find("ButtonSkillTransform");
        _buttonSkillTransform.GetComponent<ButtonObj>().SetSeClick("se_skillTransform");
        if (Global.saveData.TransformLV == 0)
        {
            GameObject _ImageSkillTransform = GameObject.Find("ButtonSkillTransform");
            _ImageSkillTransform.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = false;
        }
        else
        {
            if (Global.saveData.TransformStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = false;
                if (Global.saveData.TransformStatus == 1)
                {
                    GameObject _textSkillTransformEffectSec = GameObject.Find("ButtonSkillTransform").transform.Find("TextTransformEffectSec").gameObject;
                    _textSkillTransformEffectSec.SetActive(true);
                }
                else if (Global.saveData.TransformStatus == 2)
                {
                    GameObject _textSkillTransformCoolDownSec = GameObject.Find("ButtonSkillTransform").transform.Find("TextTransformCoolDownSec").gameObject;
                    _textSkillTransformCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillFireBall = GameObject.Find("ButtonSkillFireBall");
        // The fireball button gets no click sound because GoFireBallShot plays se_skillFireBall
        // for every ball it launches.
        _buttonSkillFireBall.GetComponent<ButtonObj>().OffSeClick();
        if (Global.saveData.FireBallLV == 0)
        {
            GameObject _ImageSkillFireBall = GameObject.Find("ButtonSkillFireBall");
            _ImageSkillFireBall.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = false;
        }
        else
        {
            if (Global.saveData.FireBallStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = false;
                if (Global.saveData.FireBallStatus == 1)
                {
                    GameObject _textSkillFireBallEffectSec = GameObject.Find("ButtonSkillFireBall").transform.Find("TextFireBallEffectSec").gameObject;
                    _textSkillFireBallEffectSec.SetActive(true);
                }
                else if (Global.saveData.FireBallStatus == 2)
                {
                    GameObject _textSkillFireBallCoolDownSec = GameObject.Find("ButtonSkillFireBall").transform.Find("TextFireBallCoolDownSec").gameObject;
                    _textSkillFireBallCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillAvatar = GameObject.Find("ButtonSkillAvatar");
        _buttonSkillAvatar.GetComponent<ButtonObj>().SetSeClick("se_skillAvatar");
        if (Global.saveData.AvatarLV == 0)
        {
            GameObject _ImageSkillAvatar = GameObject.Find("ButtonSkillAvatar");
            _ImageSkillAvatar.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = false;
        }
        else
        {
            if (Global.saveData.AvatarStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = false;
                if (Global.saveData.AvatarStatus == 1)
                {
                    GameObject _textSkillAvatarEffectSec = GameObject.Find("ButtonSkillAvatar").transform.Find("TextAvatarEffectSec").gameObject;
                    _textSkillAvatarEffectSec.SetActive(true);
                }
                else if (Global.saveData.AvatarStatus == 2)
                {
                    GameObject _textSkillAvatarCoolDownSec = GameObject.Find("ButtonSkillAvatar").transform.Find("TextAvatarCoolDownSec").gameObject;
                    _textSkillAvatarCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
        _buttonSkillHiddenArt.GetComponent<ButtonObj>().SetSeClick("se_skillHiddenArt");
        if (Global.saveData.HiddenArtLV == 0)
        {
            GameObject _ImageSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
            _ImageSkillHiddenArt.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = false;
        }
        else
        {
            if (Global.saveData.HiddenArtStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = false;
                if (Global.saveData.HiddenArtStatus == 1)
                {
                    GameObject _textSkillHiddenArtEffectSec = GameObject.Find("ButtonSkillHiddenArt").transform.Find("TextHiddenArtEffectSec").gameObject;
                    _textSkillHiddenArtEffectSec.SetActive(true);
                }
                else if (Global.saveData.HiddenArtStatus == 2)
                {
                    GameObject _textSkillHiddenArtCoolDownSec = GameObject.Find("ButtonSkillHiddenArt").transform.Find("TextHiddenArtCoolDownSec").gameObject;
                    _textSkillHiddenArtCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
        _buttonSkillCoinMissile.GetComponent<ButtonObj>().SetSeClick("se_skillCoinMissile");
        if (Global.saveData.CoinMissileLV == 0)
        {
            GameObject _ImageSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
            _ImageSkillCoinMissile.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = false;
        }
        else
        {
            if (Global.saveData.CoinMissileStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = false;
                if (Global.saveData.CoinMissileStatus == 1)
                {
                    GameObject _textSkillCoinMissileEffectSec = GameObject.Find("ButtonSkillCoinMissile").transform.Find("TextCoinMissileEffectSec").gameObject;
                    _textSkillCoinMissileEffectSec.SetActive(true);
                }
                else if (Global.saveData.CoinMissileStatus == 2)
                {
                    GameObject _textSkillCoinMissileCoolDownSec = GameObject.Find("ButtonSkillCoinMissile").transform.Find("TextCoinMissileCoolDownSec").gameObject;
                    _textSkillCoinMissileCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillTeleport = GameObject.Find("ButtonSkillTeleport");
        _buttonSkillTeleport.GetComponent<ButtonObj>().SetSeClick("se_skillTeleport");
        if (Global.saveData.TeleportLV == 0)
        {
            GameObject _ImageSkillTeleport = GameObject.Find("ButtonSkillTeleport");
            _ImageSkillTeleport.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = false;
        }
        else
        {
            if (Global.saveData.TeleportStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = false;
                if (Global.saveData.TeleportStatus == 1)
                {
                    GameObject _textSkillTeleportEffectSec = GameObject.Find("ButtonSkillTeleport").transform.Find("TextTeleportEffectSec").gameObject;
                    _textSkillTeleportEffectSec.SetActive(true);
                }
                else if (Global.saveData.TeleportStatus == 2)
                {
                    GameObject _textSkillTeleportCoolDownSec = GameObject.Find("ButtonSkillTeleport").transform.Find("TextTeleportCoolDownSec").gameObject;
                    _textSkillTeleportCoolDownSec.SetActive(true);
                }
            }
        }

        GameObject _buttonSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
        _buttonSkillStealDiamonds.GetComponent<ButtonObj>().SetSeClick("se_skillStealDiamonds");
        if (Global.saveData.StealDiamondsLV == 0)
        {
            GameObject _ImageSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
            _ImageSkillStealDiamonds.GetComponent<Image>().sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprLocked;

            MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = false;
        }
        else
        {
            if (Global.saveData.StealDiamondsStatus == 0)
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = true;
            }
            else
            {
                MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = false;
                if (Global.saveData.StealDiamondsStatus == 1)
                {
                    GameObject _textSkillStealDiamondsEffectSec = GameObject.Find("ButtonSkillStealDiamonds").transform.Find("TextStealDiamondsEffectSec").gameObject;
                    _textSkillStealDiamondsEffectSec.SetActive(true);
                }
                else if (Global.saveData.StealDiamondsStatus == 2)
                {
                    GameObject _textSkillStealDiamondsCoolDownSec = GameObject.Find("ButtonSkillStealDiamonds").transform.Find("TextStealDiamondsCoolDownSec").gameObject;
                    _textSkillStealDiamondsCoolDownSec.SetActive(true);
                }
            }
        }

        // Only the selected character's six skills are laid out, at x -300 to 300 in steps of 120
        // along y -503; the other six move to x -10000. GoToChangeBrave and GoToChangeMage repeat
        // this layout on a swap, so the positions must be changed in all three places.
        if (Global.saveData.PlayerSelect == 0)
        {
            GameObject _ImageSkillBomb = GameObject.Find("ButtonSkillBomb");
            _ImageSkillBomb.transform.localPosition = new Vector3(-300f, -503f, 0f);
            GameObject _ImageSkillDash = GameObject.Find("ButtonSkillDash");
            _ImageSkillDash.transform.localPosition = new Vector3(-180f, -503f, 0f);
            GameObject _ImageSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
            _ImageSkillCriticalAttack.transform.localPosition = new Vector3(-60f, -503f, 0f);
            GameObject _ImageSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
            _ImageSkillBerserkerShot.transform.localPosition = new Vector3(60f, -503f, 0f);
            GameObject _ImageSkillWarSong = GameObject.Find("ButtonSkillWarSong");
            _ImageSkillWarSong.transform.localPosition = new Vector3(180f, -503f, 0f);
            GameObject _ImageSkillTransform = GameObject.Find("ButtonSkillTransform");
            _ImageSkillTransform.transform.localPosition = new Vector3(300f, -503f, 0f);

            GameObject _ImageSkillFireBall = GameObject.Find("ButtonSkillFireBall");
            _ImageSkillFireBall.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillAvatar = GameObject.Find("ButtonSkillAvatar");
            _ImageSkillAvatar.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
            _ImageSkillHiddenArt.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
            _ImageSkillCoinMissile.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
            _ImageSkillStealDiamonds.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillTeleport = GameObject.Find("ButtonSkillTeleport");
            _ImageSkillTeleport.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        }
        else
        {
            GameObject _ImageSkillBomb = GameObject.Find("ButtonSkillBomb");
            _ImageSkillBomb.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillDash = GameObject.Find("ButtonSkillDash");
            _ImageSkillDash.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
            _ImageSkillCriticalAttack.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
            _ImageSkillBerserkerShot.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillWarSong = GameObject.Find("ButtonSkillWarSong");
            _ImageSkillWarSong.transform.localPosition = new Vector3(-10000f, -503f, 0f);
            GameObject _ImageSkillTransform = GameObject.Find("ButtonSkillTransform");
            _ImageSkillTransform.transform.localPosition = new Vector3(-10000f, -503f, 0f);

            GameObject _ImageSkillFireBall = GameObject.Find("ButtonSkillFireBall");
            _ImageSkillFireBall.transform.localPosition = new Vector3(-300f, -503f, 0f);
            GameObject _ImageSkillAvatar = GameObject.Find("ButtonSkillAvatar");
            _ImageSkillAvatar.transform.localPosition = new Vector3(-180f, -503f, 0f);
            GameObject _ImageSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
            _ImageSkillHiddenArt.transform.localPosition = new Vector3(-60f, -503f, 0f);
            GameObject _ImageSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
            _ImageSkillCoinMissile.transform.localPosition = new Vector3(60f, -503f, 0f);
            GameObject _ImageSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
            _ImageSkillStealDiamonds.transform.localPosition = new Vector3(180f, -503f, 0f);
            GameObject _ImageSkillTeleport = GameObject.Find("ButtonSkillTeleport");
            _ImageSkillTeleport.transform.localPosition = new Vector3(300f, -503f, 0f);
        }

        // The wave banner; Update and the ending fade-in call Begin on it with "START !".
        _waveStart = MyCanvas.Find<WaveStart>("TextWaveStart");

        _player = GameObject.Find("Player");
        _playerController = _player.GetComponent<PlayerController>();

        // Each aura or effect object is shown only when its skill's saved status is 1, matching
        // what the skill handlers switch on when fired.
        _auraOrange = GameObject.Find("PlayerAuraOrange");
        if (Global.saveData.CriticalAttackStatus == 1)
        {
            _auraOrange.SetActive(true);
        }
        else
        {
            _auraOrange.SetActive(false);
        }

        _auraPurple = GameObject.Find("PlayerAuraPurple");
        if (Global.saveData.TransformStatus == 1)
        {
            _auraPurple.SetActive(true);
        }
        else
        {
            _auraPurple.SetActive(false);
        }

        _playerSonic = GameObject.Find("PlayerSonic");
        if (Global.saveData.DashStatus == 1)
        {
            _playerSonic.SetActive(true);
        }
        else
        {
            _playerSonic.SetActive(false);
        }

        _playerMage = GameObject.Find("PlayerMage");
        _playerMageController = _playerMage.GetComponent<PlayerMageController>();

        _auraBlue = GameObject.Find("PlayerMageAuraBlue");
        if (Global.saveData.StealDiamondsStatus == 1)
        {
            _auraBlue.SetActive(true);
        }
        else
        {
            _auraBlue.SetActive(false);
        }

        // Only values 0 and 1 are handled. The unused character moves to x -10000 and keeps its y,
        // and Global._playerObject points at the active one.
        if (Global.saveData.PlayerSelect == 0)
        {
            _playerMage.transform.position = new Vector3(-10000f, _playerMage.transform.position.y, 0f);
            Global._playerObject = _player;
        }
        else if (Global.saveData.PlayerSelect == 1)
        {
            _player.transform.position = new Vector3(-10000f, _player.transform.position.y, 0f);
            Global._playerObject = _playerMage;
        }

        // The demo princess starts with its surprise and help poses hidden, and the Suprise and
        // HelpMe steps reveal them in turn. Outside the demo both demo figures are deactivated, so
        // GameObject.Find returns null for them later, which the demo code checks for.
        _princessDemoController = GameObject.Find("PrincessDemo").GetComponent<PrincessDemoController>();
        _princessDemoController.gameObject.transform.Find("supriseDemo").gameObject.SetActive(false);
        _princessDemoController.gameObject.transform.Find("helpMeDemo").gameObject.SetActive(false);
        if (Global.saveData.DemoFlag == false)
        { 
            _princessDemoController.SetActive(false);
            GameObject _satanDemo = GameObject.Find("SatanDemo");
            _satanDemo.SetActive(false);
        }

        // The ending figures start inactive with their thankYou children hidden. completeOpenRouya
        // later swaps helpMe for thankYou.
        _princessController = GameObject.Find("Princess").GetComponent<PrincessController>();
        _princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
        _princessController.SetActive(false);

        _rouyaMageController = GameObject.Find("RouyaMage").GetComponent<RouyaMageController>();
        _rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(false);
        _rouyaMageController.SetActive(false);

        // The two rouya pieces start inactive. Congratulations rotates them open and the ending
        // reset deactivates them again.
        _rouyaLController = GameObject.Find("rouyaL").GetComponent<RouyaLController>();
        _rouyaLController.SetActive(false);

        _rouyaRController = GameObject.Find("rouyaR").GetComponent<RouyaRController>();
        _rouyaRController.SetActive(false);

        // Restores the overlay colour for the saved ColorPanelTime, so a reload continues the
        // cycle where it stopped. The formulas are the same as those in FixedUpdate.
        _colorPanel = GameObject.Find("colorPanel");
        int t = 5000;
        // t is one phase of 5000 fixed steps. Phase 1 fades (255,234,118) in from alpha 0 to
        // 60/255; at ColorPanelTime 2500 the alpha is 30/255. A value below 0 or above 25000
        // matches no branch and leaves the panel colour unchanged.
        if (0 <= Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t)
        {
            _colorPanel.GetComponent<Image>().color = new Color(255f / 255f, 234f / 255f, 118f / 255f, ((60f * (Global.saveData.ColorPanelTime / (float)t)) / 255f));
        }
        else if (t < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 2)
        {
            // Phase 2 lowers green from 234 to 132 at full overlay alpha. At 7500 it is 234 - 102
            // × 0.5 = 183.
            _colorPanel.GetComponent<Image>().color = new Color(255f / 255f, ((234f + (-102f * ((Global.saveData.ColorPanelTime - t) / (float)t))) / 255f), 118f / 255f, 60f / 255f);
        }
        else if (t * 2 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 3)
        {
            // Phase 3 moves red from 255 to 151, green from 132 to 118 and blue from 118 to 255,
            // so each channel ends where phase 4 begins.
            _colorPanel.GetComponent<Image>().color = new Color(((255f + (-104f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f), ((132f + (-14f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f), ((118f + 137f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f, 60f / 255f);
        }
        else if (t * 3 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 4)
        {
            // Phase 4 takes red from 151 to 118 and green from 118 to 255, with blue held at 255.
            _colorPanel.GetComponent<Image>().color = new Color(((151f + (-33f * ((Global.saveData.ColorPanelTime - t * 3) / (float)t))) / 255f), ((118f + 137f * ((Global.saveData.ColorPanelTime - t * 3) / (float)t))) / 255f, 255f / 255f, 60f / 255f);
        }
        else if (t * 4 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 5)
        {
            // Phase 5 fades (118,255,255) out from 60/255 to 0. The wrap back to phase 1's
            // different colour therefore happens at zero alpha.
            _colorPanel.GetComponent<Image>().color = new Color(118f / 255f, 255f / 255f, 255f / 255f, ((60f + (-60f * ((Global.saveData.ColorPanelTime - t * 4) / (float)t))) / 255f));
        }

        // Resets the HUD into the idle selection mode. This call must follow the creation of _gui.
        ChangeSelMode(GameMgr.eSelMode.None);

        // Rewards still pending on Global from the previous scene restart their rain effects at
        // the saved Distance. FixedUpdate then drains them into the save.
        if (Global.PlusCoin > 0f)
        {
            GameObject _effectController = GameObject.Find("EffectController");
            _effectController.GetComponent<EffectController>().CoinRainStart(0f, Global.saveData.Distance);
        }
        if (Global.PlusDia > 0f)
        {
            GameObject _effectController = GameObject.Find("EffectController");
            _effectController.GetComponent<EffectController>().DiaEffectStart(0f, Global.saveData.Distance);
        }
        if (Global.PlusHp > 0f)
        {
            GameObject _effectController = GameObject.Find("EffectController");
            _effectController.GetComponent<EffectController>().HpRainStart(0f, Global.saveData.Distance);
            Singleton<SoundPlayer>.instance.playSE("se_hpPlus");
        }
        if (Global.PlusWeapon > 0f)
        {
            GameObject _effectController = GameObject.Find("EffectController");
            _effectController.GetComponent<EffectController>().WeaponRainStart(0f, Global.saveData.Distance);
        }
    }

    /// <summary>
    /// Unity passes true when the app goes to the background. The save is written then, because a
    /// backgrounded mobile app can be closed without any further callback.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            FileController<SaveData>.save(Global.saveData);
        }
    }

    // Update is called once per frame
    private void Update()
    {

        // The part above the PauseFlag check runs every frame, even while paused: sound, play
        // time, the continue timers and the Escape dialog. Everything after that check is frame
        // logic that stops while paused.
        Singleton<SoundPlayer>.instance.update();

        // Play time and the continue timers only advance outside the demo. While dash is active
        // the recorded Time grows more slowly. The factor is 1 - 0.9 × DashLV / 1e8, with DashLV
        // capped at 1e8, so DashLV 5e7 gives 0.55 and the cap gives 0.1; small levels give a
        // factor close to 1.
        if (_state != GameMgr.eState.Demo)
        {
            // Both continue timers go negative once their 300-second hold has passed.
            // ChangeSelMode and the game-over choice in FixedUpdate treat a negative value as
            // permission for another continue offer.
            Global.ContinueTime -= Time.deltaTime;
            Global.ContinueTime2 -= Time.deltaTime;

            if (Global.saveData.DashStatus == 1)
            {
                float _dashLv = Global.saveData.DashLV;
                if (1e+08f < _dashLv)
                {
                    _dashLv = 1e+08f;
                }
                Global.saveData.Time = Global.saveData.Time + Time.deltaTime * (1f - (0.9f * _dashLv / 1e+08f));
            }
            else
            {
                Global.saveData.Time = Global.saveData.Time + Time.deltaTime;
            }
        }

        // MsgBoxBackCount is set to 10 whenever the Escape dialog opens or closes. It blocks
        // another toggle for ten frames, so one press cannot both open and close the box.
        if (Global.MsgBoxBackCount > 0)
        {
            Global.MsgBoxBackCount--;
        }

        // Escape is accepted only in Main and only while no other window has its back flag set, so
        // an open shop, skill or result window keeps its own back handling.
        if (Global.MsgBoxBackCount == 0 && _state == GameMgr.eState.Main && Input.GetKeyDown(KeyCode.Escape) == true && Global.MenuBackFlag == false &&
            Global.TreasureBoxBackFlag == false &&
            Global.ShopBackFlag == false &&
            Global.SkillBackFlag == false &&
            Global.MiracleBackFlag == false &&
            Global.HeroBackFlag == false &&
            Global.ThankYouBackFlag == false &&
            Global.ThankYouMageBackFlag == false &&
            Global.ReviewBackFlag == false &&
            Global.ContinueBackFlag == false)
        {
            // A second press closes the box and resumes. When AdfuriFlag is set the box itself is
            // left alone, but the menu button is re-enabled either way.
            if (Global.MsgBoxBackFlag == true)
            {
                Global.MsgBoxBackFlag = false;
                Global.MsgBoxBackCount = 10;
                Global.Resume();

                if (Global.AdfuriFlag == false)
                {
                    MsgBox.Close();
                    GameObject _backMsgBox = GameObject.Find("backMsgBox");
                    _backMsgBox.transform.localPosition = new Vector3(10000f, 0f, 0f);
                }

                ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonMenu");
                _buttonObj.Enabled = true;

            }
            else
            {
                // A first press pauses and shows the yes/no box, and MsgBoxMethod receives the
                // answer. AdfuriFlag is cleared just before the check, so the dialog branch runs
                // here.
                Global.Pause();
                Global.MsgBoxBackFlag = true;
                Global.MsgBoxBackCount = 10;
                Global.AdfuriFlag = false;

                if (Global.AdfuriFlag == false)
                {
                    Global.TomeiPanelOff();
                    GameObject _backMsgBox = GameObject.Find("backMsgBox");
                    _backMsgBox.transform.localPosition = new Vector3(0f, 0f, 0f);

                    MsgBox.Show(1,
                                "SAVE AND EXIT GAME?",
                                "QUIT",
                                MsgBoxButtons.YES_NO,
                                MsgBoxStyle.Question,
                                MsgBoxMethod,
                                true);
                }
            }
        }
        if (Global.PauseFlag)
        {
            return;
        }

        // The GUI receives the current selection every frame that is not paused.
        _gui.Update(_selMode, _selTower);

        if (_state == eState.Demo)
        {
            // PrincessHiking starts a one-second coroutine and moves at once to its Wait step, so
            // the coroutine is started only once.
            if (_stateDemo == eStateDemo.PrincessHiking)
            {
                StartCoroutine(GoPrincessHikingWait());
                _stateDemo = eStateDemo.PrincessHikingWait;
            }
            else if (_stateDemo == eStateDemo.SatanFly)
            {
                // SatanDemo drops 2 units over 2 seconds, and completeSatanFly then sets Suprise.
                // If the object has already been deactivated, Find returns null and the step jumps
                // straight to Suprise.
                GameObject _satanDemo = GameObject.Find("SatanDemo");
                if (_satanDemo != null)
                {
                    iTween.MoveTo(_satanDemo, iTween.Hash("position", new Vector3(_satanDemo.transform.position.x, _satanDemo.transform.position.y - 2f, _satanDemo.transform.position.z),
                        "time", 2f, "oncomplete", "completeSatanFly", "oncompletetarget", gameObject, "easeType", "easeOutCubic"));
                    _stateDemo = eStateDemo.SatanFlyWait;
                }
                else
                {
                    _stateDemo = eStateDemo.Suprise;
                }
            }
            else if (_stateDemo == eStateDemo.Suprise)
            {
                // Swaps the princess from hikingDemo to supriseDemo with the voice sound.
                // GoSupriseWait sets HelpMe one second later.
                Singleton<SoundPlayer>.instance.playSE("se_satanVoice");

                _princessDemoController.gameObject.transform.Find("hikingDemo").gameObject.SetActive(false);
                _princessDemoController.gameObject.transform.Find("supriseDemo").gameObject.SetActive(true);

                _stateDemo = eStateDemo.SupriseWait;
                StartCoroutine(GoSupriseWait());
            }
            else if (_stateDemo == eStateDemo.HelpMe)
            {
                // Both figures rise 4 units over 2 seconds. Only the princess tween's callback,
                // completeHelpMe, moves on to ScrollUp. If either figure is missing, the tweens
                // are not waited on and the next frame goes straight to ScrollUp.
                Singleton<SoundPlayer>.instance.playSE("se_kyaaa");

                _princessDemoController.gameObject.transform.Find("supriseDemo").gameObject.SetActive(false);
                _princessDemoController.gameObject.transform.Find("helpMeDemo").gameObject.SetActive(true);

                GameObject _satanDemo = GameObject.Find("SatanDemo");
                if (_satanDemo != null)
                {
                    iTween.MoveTo(_satanDemo, iTween.Hash("position", new Vector3(_satanDemo.transform.position.x, _satanDemo.transform.position.y + 4f, _satanDemo.transform.position.z),
                              "time", 2f, "oncomplete", "completeHelpMeSatan", "oncompletetarget", gameObject, "easeType", "easeInCubic"));
                }
                GameObject _princessDemo = GameObject.Find("PrincessDemo");
                if (_princessDemo != null)
                {
                    iTween.MoveTo(_princessDemo, iTween.Hash("position", new Vector3(_princessDemo.transform.position.x, _princessDemo.transform.position.y + 4f, _princessDemo.transform.position.z),
                              "time", 2f, "oncomplete", "completeHelpMe", "oncompletetarget", gameObject, "easeType", "easeInCubic"));
                }
                if (_satanDemo != null && _princessDemo != null)
                {
                    _stateDemo = eStateDemo.HelpMeWait;
                }
                else
                {
                    _stateDemo = eStateDemo.ScrollUp;
                }
            }
            else if (_stateDemo == eStateDemo.ScrollUp)
            {
                // Brings the camera from the demo's y -2.5 back to y 0 in one second, with
                // completeScrollUp as the exit. The skip-demo button is parked 0.3 seconds in.
                iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(Camera.main.gameObject.transform.position.x, 0f, Camera.main.gameObject.transform.position.z),
                                      "time", 1f, "oncomplete", "completeScrollUp", "oncompletetarget", gameObject, "easeType", "linear"));

                StartCoroutine(GoButtonSkipDemoHide());

                _stateDemo = eStateDemo.ScrollUpWait;
            }
        }
        else if (GameMgr._state == GameMgr.eState.Wait)
        {
            // UpdateMain runs during the countdown, so the player can already hover, tap and zoom.
            // After TIMER_WAIT (1 second) the first wave starts and the phase becomes Main.
            _tWait -= Time.deltaTime;

            UpdateMain();

            if (_tWait < 0f)
            {
                Global.NextWave();

                _waveStart.Begin("START !");

                GameMgr._state = GameMgr.eState.Main;
            }
        }
        else if (GameMgr._state == GameMgr.eState.Main)
        {
            UpdateMain();
        }
        else if (GameMgr._state == GameMgr.eState.Gameover)
        {
            // After one second the phase becomes GameoverButton together with the matching
            // selection mode. Because the phase changes, this happens only once.
            _tWaitGameover -= Time.deltaTime;

            if (_tWaitGameover < 0f)
            {
                GameMgr._state = GameMgr.eState.GameoverButton;
                ChangeSelMode(GameMgr.eSelMode.GameoverButton);
            }

            // While this screen is up, a zoom toward size 2.4 at 0,0 is started whenever none is
            // running, which holds the view zoomed out.
            if (_toCameraCount == 0 && Global.saveData.TapZoomFlag == true)
            {
                _toCameraCount = 6;
                _toCameraSize = 2.4f;
                _toCameraX = 0f;
                _toCameraY = 0f;
            }
        }
        else if (GameMgr._state == GameMgr.eState.GameoverButton)
        {
        }
        else if (GameMgr._state == GameMgr.eState.StageClear)
        {
            // Same one-second hold before the stage-clear buttons; the StageClearButton phase then
            // waits with no per-frame work.
            _tWaitStageClear -= Time.deltaTime;

            if (_tWaitStageClear < 0f)
            {
                GameMgr._state = GameMgr.eState.StageClearButton;
                ChangeSelMode(GameMgr.eSelMode.StageClearButton);
            }
        }
        else if (GameMgr._state == GameMgr.eState.StageClearButton)
        {
        }
        else if (GameMgr._state == GameMgr.eState.Congratulations)
        {
            // When the 14 seconds run out, or the skip button sets the timer to -1, everything
            // Congratulations() changed is undone: the main track returns, the text and effects
            // stop, the skip button is parked, the speed is restored and the buttons and
            // tomeiPanel are released.
            _tWaitCongratulations -= Time.deltaTime;

            if (_tWaitCongratulations < 0f)
            {
                GameMgr._state = GameMgr.eState.Main;
                if (Global.saveData.PlayerSelect == 0)
                {
                    Global.BgmMain = "bgm_main";
                }
                else
                {
                    Global.BgmMain = "bgm_mainMage";
                }
                Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
                MyCanvas.SetActive("TextCongratulations", false);

                GameObject _effectController = GameObject.Find("EffectController");
                _effectController.GetComponent<EffectController>().GameWinStop();
                GameObject _buttonSkip = GameObject.Find("ButtonSkip");
                _buttonSkip.transform.localPosition = new Vector3(10000f, -400f, 0f);

                // SaveTimeScale was captured by Congratulations(). The speed button re-enabled
                // here is chosen by the same "above 1" test used there when it was disabled.
                Time.timeScale = Global.SaveTimeScale;
                if (1f < Global.SaveTimeScale)
                {
                    MyCanvas.Find<ButtonObj>("ButtonFastSpeed").Enabled = true;
                }
                else
                {
                    MyCanvas.Find<ButtonObj>("ButtonNormalSpeed").Enabled = true;
                }
                MyCanvas.Find<ButtonObj>("ButtonMenu").Enabled = true;
                MyCanvas.Find<ButtonObj>("ButtonShop").Enabled = true;
                MyCanvas.Find<ButtonObj>("ButtonSkill").Enabled = true;
                MyCanvas.Find<ButtonObj>("ButtonMiracle").Enabled = true;
                MyCanvas.Find<ButtonObj>("ButtonHero").Enabled = true;
                GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
                _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
            }

            // As on the game-over screen, the view is held at the default zoom for the whole
            // ending.
            if (_toCameraCount == 0 && Global.saveData.TapZoomFlag == true)
            {
                _toCameraCount = 6;
                _toCameraSize = 2.4f;
                _toCameraX = 0f;
                _toCameraY = 0f;
            }
        }
        else if (GameMgr._state == GameMgr.eState.CongratulationsButton)
        {
        }
    }

    /// <summary>
    /// Demo delay: holds the hiking pose for one second before the SatanFly step.
    /// </summary>
    private IEnumerator GoPrincessHikingWait()
    {
        yield return new WaitForSeconds(1f);

        _stateDemo = eStateDemo.SatanFly;
    }

    /// <summary>
    /// Tween callback named in the SatanFly hash; iTween calls it by this exact name. It stops the
    /// move tween and hands over to Suprise.
    /// </summary>
    public void completeSatanFly()
    {
        GameObject _satanDemo = GameObject.Find("SatanDemo");
        if (_satanDemo != null)
        {
            iTween.Stop(_satanDemo, "move");
        }
        _stateDemo = eStateDemo.Suprise;
    }
    /// <summary>
    /// Demo delay: shows the surprise pose for one second before the HelpMe step.
    /// </summary>
    private IEnumerator GoSupriseWait()
    {
        yield return new WaitForSeconds(1f);

        _stateDemo = eStateDemo.HelpMe;
    }
    /// <summary>
    /// Only stops SatanDemo's tween. The demo advances from completeHelpMe on the princess tween.
    /// </summary>
    public void completeHelpMeSatan()
    {
        GameObject _satanDemo = GameObject.Find("SatanDemo");
        if (_satanDemo != null)
        {
            iTween.Stop(_satanDemo, "move");
        }
    }
    /// <summary>
    /// Hides both demo figures and moves to ScrollUp. SatanDemo must still be active here; the
    /// HelpMe step only waits for this callback when it has found both figures.
    /// </summary>
    public void completeHelpMe()
    {
        GameObject _princessDemo = GameObject.Find("PrincessDemo");
        if (_princessDemo != null)
        {
            iTween.Stop(_princessDemo, "move");
        }

        _princessDemoController.gameObject.SetActive(false);
        GameObject _satanDemo = GameObject.Find("SatanDemo");
        _satanDemo.SetActive(false);

        _stateDemo = eStateDemo.ScrollUp;
    }
    /// <summary>
    /// Parks the skip-demo button 0.3 seconds after the camera starts scrolling up.
    /// </summary>
    private IEnumerator GoButtonSkipDemoHide()
    {
        yield return new WaitForSeconds(0.3f);

        GameObject _buttonSkipDemo = GameObject.Find("ButtonSkipDemo");
        _buttonSkipDemo.transform.localPosition = new Vector3(10000f, -400f, 0f);
    }
    /// <summary>
    /// Ends the demo. DemoFlag is cleared in the save so later runs start in Wait; tomeiPanel moves
    /// away, the main track starts and the six buttons disabled in Start are enabled. This is
    /// reached from ScrollUp and from the skip button's faster camera move.
    /// </summary>
    public void completeScrollUp()
    {
        iTween.Stop(Camera.main.gameObject, "move");
        Global.saveData.DemoFlag = false;

        GameMgr._state = GameMgr.eState.Wait;
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
        Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
        GameObject _buttonMenu = GameObject.Find("ButtonMenu");
        _buttonMenu.GetComponent<ButtonObj>().Enabled = true;
        GameObject _buttonShop = GameObject.Find("ButtonShop");
        _buttonShop.GetComponent<ButtonObj>().Enabled = true;
        GameObject _buttonSkill = GameObject.Find("ButtonSkill");
        _buttonSkill.GetComponent<ButtonObj>().Enabled = true;
        GameObject _buttonMiracle = GameObject.Find("ButtonMiracle");
        _buttonMiracle.GetComponent<ButtonObj>().Enabled = true;
        GameObject _buttonHero = GameObject.Find("ButtonHero");
        _buttonHero.GetComponent<ButtonObj>().Enabled = true;
        GameObject _buttonNormalSpeed = GameObject.Find("ButtonNormalSpeed");
        _buttonNormalSpeed.GetComponent<ButtonObj>().Enabled = true;
        
    }

    /// <summary>
    /// Starts the ending celebration: tomeiPanel moves on, the music changes, the phase becomes
    /// Congratulations with a fresh 14-second timer, the speed and menu buttons lock, the view
    /// zooms out, the win effect plays and the rouya pieces open. Update undoes all of this when
    /// the timer ends.
    /// </summary>
    public void Congratulations()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Singleton<SoundPlayer>.instance.playBGM("bgm_congratulations", 0.2f);
        GameMgr._state = GameMgr.eState.Congratulations;

        _tWaitCongratulations = TIMER_WAIT_CONGRATULATIONS;
        MyCanvas.SetActive("TextCongratulations", true);

        // The current speed is stored for Update to restore, and play runs at normal speed during
        // the ending. Only the speed button that matches the stored speed (ButtonFastSpeed when it
        // is above 1) is disabled.
        Global.SaveTimeScale = Time.timeScale;
        Time.timeScale = 1f;
        if (1f < Global.SaveTimeScale)
        {
            MyCanvas.Find<ButtonObj>("ButtonFastSpeed").Enabled = false;
        }
        else
        {
            MyCanvas.Find<ButtonObj>("ButtonNormalSpeed").Enabled = false;
        }
        MyCanvas.Find<ButtonObj>("ButtonMenu").Enabled = false;
        MyCanvas.Find<ButtonObj>("ButtonShop").Enabled = false;
        MyCanvas.Find<ButtonObj>("ButtonSkill").Enabled = false;
        MyCanvas.Find<ButtonObj>("ButtonMiracle").Enabled = false;
        MyCanvas.Find<ButtonObj>("ButtonHero").Enabled = false;

        // Forces the view back to size 2.4 at 0,0 unless a zoom is already running.
        if (_toCameraCount == 0 && Global.saveData.TapZoomFlag == true)
        {
            _toCameraCount = 6;
            _toCameraSize = 2.4f;
            _toCameraX = 0f;
            _toCameraY = 0f;
        }

        GameObject _effectController = GameObject.Find("EffectController");
        _effectController.GetComponent<EffectController>().GameWin(0f, Global.saveData.Distance);

        // The left piece turns to 90 degrees in 1.8 seconds and the right piece to -90 degrees in
        // 2 seconds. Only the slower right tween has a callback, so completeOpenRouya runs after
        // both have finished.
        iTween.RotateTo(_rouyaLController.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 90f),
                "time", 1.8f, "easeType", "easeInExpo"));
        iTween.RotateTo(_rouyaRController.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, -90f),
                "time", 2f, "oncomplete", "completeOpenRouya", "oncompletetarget", gameObject, "easeType", "easeInExpo"));

        // The skip button appears 0.6 seconds into the ending.
        StartCoroutine(GoButtonSkipDisp());
    }

    /// <summary>
    /// Shows the ending skip button by moving it to x 0.
    /// </summary>
    private IEnumerator GoButtonSkipDisp()
    {
        yield return new WaitForSeconds(0.6f);

        GameObject _buttonSkip = GameObject.Find("ButtonSkip");
        _buttonSkip.transform.localPosition = new Vector3(0f, -400f, 0f);
    }

    /// <summary>
    /// Shows the demo skip button 0.6 seconds after Start; Start launches it by name.
    /// </summary>
    private IEnumerator GoButtonSkipDemoDisp()
    {
        yield return new WaitForSeconds(0.6f);

        GameObject _buttonSkipDemo = GameObject.Find("ButtonSkipDemo");
        _buttonSkipDemo.transform.localPosition = new Vector3(0f, -400f, 0f);
    }

    /// <summary>
    /// Writes the final angles to both controllers so they hold the open position, swaps helpMe for
    /// thankYou on both ending figures, and sets RouyaMage's speed to 1.
    /// </summary>
    public void completeOpenRouya()
    {
        iTween.Stop(_rouyaLController.gameObject, "move");
        iTween.Stop(_rouyaRController.gameObject, "move");

        _rouyaLController.Angle = 90f;
        _rouyaRController.Angle = -90f;

        _princessController.gameObject.transform.Find("helpMe").gameObject.SetActive(false);
        _princessController.gameObject.transform.Find("thankYou").gameObject.SetActive(true);

        _rouyaMageController.gameObject.transform.Find("helpMe").gameObject.SetActive(false);
        _rouyaMageController.gameObject.transform.Find("thankYou").gameObject.SetActive(true);
        _rouyaMageController.SetSpeed(1f);
    }

    //広告閉じる関連
    void AdfurikunIntersAdCustomClose(int index)
	{
		// Only index 0 is handled. The music fades, and the game saves and quits through the same
		// coroutine that YES in the Escape box uses.
		if (index == 0)
		{
            Singleton<SoundPlayer>.instance.stopBGM(0.4f);
            StartCoroutine(GoToSaveExit());
		}
	}

	/// <summary>
	/// For index 0 the loading3 indicator is hidden, and after the button delay play resumes with
	/// the menu button enabled.
	/// </summary>
	void AdfurikunIntersAdClose(int index)
	{
		if (index == 0)
		{
			GameObject.Find("loading3").GetComponent<connecting>().hide();
			Debug.LogWarning("AdfurikunIntersAdClose ");
			StartCoroutine(GoToCloseAdfuri());
		}
	}

	/// <summary>
	/// Index 0 also goes to save and quit when nothing was displayed, matching the custom-close
	/// path.
	/// </summary>
	void AdfurikunIntersAdNotDisplayed(int index)
	{
		if (index == 0)
		{
            Singleton<SoundPlayer>.instance.stopBGM(0.4f);
            StartCoroutine(GoToSaveExit());
		}
	}

	/// <summary>
	/// Pointer logic for Wait and Main. Hovering picks the tower under the cursor, a held button
	/// updates the cursor, and a fresh press may start a tap zoom and then chooses the selection
	/// mode.
	/// </summary>
	private void UpdateMain()
    {
        // NameToLayer returns a layer index, and shifting 1 by it builds the one-layer mask that
        // OverlapPoint expects.
        int layerIndex = 1 << LayerMask.NameToLayer("Tower");
        Collider2D c2d = Physics2D.OverlapPoint(_cursor.GetPosition(), layerIndex);
        _selObj = null;
        if (c2d != null)
        {
            _selObj = c2d.gameObject;
        }

        if (_selObj != null)
        {
            _selTower = _selObj.GetComponent<Tower>();
        }
        else
        {
            _selTower = null;
        }

        // Hovering a tower schedules a switch to Upgrade after 0.5 seconds. A new coroutine starts
        // on every frame this holds, and each one checks again before switching.
        if (_selObj != null && _selMode != eSelMode.Upgrade)
        {
            StartCoroutine(GoToUpgradeMode());
        }

        bool b;
        // While the button is held the cursor follows the pointer. With dash active and no press,
        // the cursor is pinned 1 unit above the player.
        if (Input.GetMouseButton(0))
        {
            b = _cursor.Proc(_lCollision);
        }
        else if (Global.saveData.DashStatus == 1)
        {
            b = true;
            _cursor.SetPos(_playerController.X, _playerController.Y + 1f);
        }

        // The rest runs only on the frame the button goes down.
        if (!Input.GetMouseButtonDown(0)) { return; }

        b = _cursor.Proc(_lCollision);

        // A press starts a six-step zoom if none is running. A valid hit at size 2.4 zooms to 1.2,
        // centred on the cursor and clamped to a quarter of the world width and height each way;
        // anything else returns to 2.4 at 0,0. For a world 4 units wide, a tap at x 1.7 centres at
        // 1.0. The exact 2.4f test can match because FixedUpdate's last step assigns the target
        // directly.
        if (_toCameraCount == 0 && Global.saveData.TapZoomFlag == true)
        {
            _toCameraCount = 6;
            if (b == true)
            {
                if (Global.CameraSize == 2.4f)
                {
                    _toCameraSize = 1.2f;
                    float _X = _cursor.X;
                    if (_X > Field.GetWorldWidth() / 4)
                    {
                        _X = Field.GetWorldWidth() / 4;
                    }
                    if (_X < -(Field.GetWorldWidth() / 4))
                    {
                        _X = -(Field.GetWorldWidth() / 4);
                    }
                    float _Y = _cursor.Y;
                    if (_Y > Field.GetWorldHeight() / 4)
                    {
                        _Y = Field.GetWorldHeight() / 4;
                    }
                    if (_Y < -(Field.GetWorldHeight() / 4))
                    {
                        _Y = -(Field.GetWorldHeight() / 4);
                    }
                    _toCameraX = _X;
                    _toCameraY = _Y;
                }
                else
                {
                    _toCameraSize = 2.4f;
                    _toCameraX = 0f;
                    _toCameraY = 0f;
                }
            }
            else
            {
                _toCameraSize = 2.4f;
                _toCameraX = 0f;
                _toCameraY = 0f;
            }
        }

        // Selection by priority: a tower under the cursor opens Upgrade, an empty, placeable and
        // visible spot opens Buy, and anything else sets None2, which only records the mode.
        _selObj = _cursor.SelObj;
        if (_selObj != null)
        {
            _selTower = _selObj.GetComponent<Tower>();
            ChangeSelMode(eSelMode.Upgrade);
        }
        else if (_cursor.SelObj == null && _cursor.Placeable && _cursor.Visible)
        {
            ChangeSelMode(eSelMode.Buy);
        }
        else
        {
            ChangeSelMode(eSelMode.None2);
        }
    }

    /// <summary>
    /// Fixed-step work that stops while paused: the overlay cycle, zoom steps, reward drains, the
    /// timed phase machine and random spawns. FixedUpdate runs more often per real second when
    /// Time.timeScale is raised, so all of these speed up with the game speed.
    /// </summary>
    private void FixedUpdate()
    {
        if (Global.PauseFlag)
        {
            return;
        }

        // ColorPanelTime counts fixed steps through five phases of 5000 and wraps to 0 at 25000.
        // It lives in the save, so the cycle resumes after a reload. The branches below repeat
        // Start's formulas.
        int t = 5000;
        Global.saveData.ColorPanelTime++;
        if (Global.saveData.ColorPanelTime >= t * 5)
        {
            Global.saveData.ColorPanelTime = 0;
        }

        if (0 <= Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t)
        {
            _colorPanel.GetComponent<Image>().color = new Color(255f / 255f, 234f / 255f, 118f / 255f, ((60f * (Global.saveData.ColorPanelTime / (float)t)) / 255f));
        }
        else if (t < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 2)
        {
            _colorPanel.GetComponent<Image>().color = new Color(255f / 255f, ((234f + (-102f * ((Global.saveData.ColorPanelTime - t) / (float)t))) / 255f), 118f / 255f, 60f / 255f);
        }
        else if (t * 2 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 3)
        {
            _colorPanel.GetComponent<Image>().color = new Color(((255f + (-104f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f), ((132f + (-14f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f), ((118f + 137f * ((Global.saveData.ColorPanelTime - t * 2) / (float)t))) / 255f, 60f / 255f);
        }
        else if (t * 3 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 4)
        {
            _colorPanel.GetComponent<Image>().color = new Color(((151f + (-33f * ((Global.saveData.ColorPanelTime - t * 3) / (float)t))) / 255f), ((118f + 137f * ((Global.saveData.ColorPanelTime - t * 3) / (float)t))) / 255f, 255f / 255f, 60f / 255f);
        }
        else if (t * 4 < Global.saveData.ColorPanelTime && Global.saveData.ColorPanelTime <= t * 5)
        {
            _colorPanel.GetComponent<Image>().color = new Color(118f / 255f, 255f / 255f, 255f / 255f, ((60f + (-60f * ((Global.saveData.ColorPanelTime - t * 4) / (float)t))) / 255f));
        }

        // Each step moves one sixth of the way from the start to the target. Going from 2.4 to 1.2
        // gives 2.2, 2.0, 1.8, 1.6 and 1.4; the sixth step sets 1.2 exactly and makes it the start
        // of the next zoom.
        if (_toCameraCount > 0)
        {
            _toCameraCount--;

            if (_toCameraCount == 0)
            {
                Global.CameraSize = _toCameraSize;
                Camera.main.transform.position = new Vector3(_toCameraX, _toCameraY, -10f);

                _fromCameraSize = _toCameraSize;
                _fromCameraX = _toCameraX;
                _fromCameraY = _toCameraY;
            }
            else
            {
                Global.CameraSize = _fromCameraSize + ((_toCameraSize - _fromCameraSize) / 6) * (6 - _toCameraCount);
                Camera.main.transform.position = new Vector3(_fromCameraX + ((_toCameraX - _fromCameraX) / 6) * (6 - _toCameraCount),
                                                             _fromCameraY + ((_toCameraY - _fromCameraY) / 6) * (6 - _toCameraCount), -10f);
            }
        }

        // While coins are pending, CoinScale grows by 0.02 per step and drops back to 1 once it
        // has passed 1.2401, giving a 14-step pulse that peaks near 1.26. With nothing pending it
        // stays at 1.
        _plusCoinCount++;
        if (Global.PlusCoin > 0f && Global.CoinScale < 1.2401f)
        {
            Global.CoinScale += 0.02f;
        }
        else
        {
            Global.CoinScale = 1f;
        }

        // Every fourth step, PlusCoinDec moves from the pending pool into the wallet, or the whole
        // remainder once that is smaller, and the wallet is rounded when the pool empties. With
        // 100 pending and a step of 30 the pool goes 70, 40, 10, then 0. The sound plays on every
        // twelfth step.
        if (_plusCoinCount % 4 == 0)
        {
            if (Global.PlusCoin > 0f)
            {
                if (Global.PlusCoin < Global.PlusCoinDec)
                {
                    Global.AddCoin2(Global.PlusCoin);
                    Global.PlusCoin = 0f;
                    Global.saveData.Coin = Mathf.Round(Global.saveData.Coin);
                }
                else
                {
                    Global.AddCoin2(Global.PlusCoinDec);
                    Global.PlusCoin = Global.PlusCoin - Global.PlusCoinDec;
                    if (Global.PlusCoin <= 0f)
                    {
                        Global.PlusCoin = 0f;
                        Global.saveData.Coin = Mathf.Round(Global.saveData.Coin);
                    }
                }

                if (_plusCoinCount % 12 == 0)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_coinPlus");
                }
            }

            // The wrap sits inside the every-fourth-step block, which still catches it because 60
            // is a multiple of 4.
            if (_plusCoinCount % 60 == 0)
            {
                _plusCoinCount = 0;
            }
        }

        // Same drain for diamonds. CongratulationsFadeIn sets PlusDiaDec to a fifteenth of the
        // amount, so that pool empties in about fifteen transfers, or 60 fixed steps.
        _plusDiaCount++;
        if (Global.PlusDia > 0f && Global.DiaScale < 1.2401f)
        {
            Global.DiaScale += 0.02f;
        }
        else
        {
            Global.DiaScale = 1f;
        }

        if (_plusDiaCount % 4 == 0)
        {
            if (Global.PlusDia > 0f)
            {
                if (Global.PlusDia < Global.PlusDiaDec)
                {
                    Global.AddDia(Global.PlusDia);
                    Global.PlusDia = 0f;
                    Global.saveData.Dia = Mathf.Round(Global.saveData.Dia);
                }
                else
                {
                    Global.AddDia(Global.PlusDiaDec);
                    Global.PlusDia = Global.PlusDia - Global.PlusDiaDec;
                    if (Global.PlusDia <= 0f)
                    {
                        Global.PlusDia = 0f;
                        Global.saveData.Dia = Mathf.Round(Global.saveData.Dia);
                    }
                }

                if (_plusDiaCount % 12 == 0)
                {
                    Singleton<SoundPlayer>.instance.playSE("se_diaPlus");
                }
            }

            if (_plusDiaCount % 60 == 0)
            {
                _plusDiaCount = 0;
            }
        }

        // Same drain for HP. Pending HP raises the current and the maximum HP of the selected
        // character by the same amount, and both are rounded when the pool empties.
        _plusHpCount++;
        if (Global.PlusHp > 0f && Global.HpScale < 1.2401f)
        {
            Global.HpScale += 0.02f;
        }
        else
        {
            Global.HpScale = 1f;
        }

        if (_plusHpCount % 4 == 0)
        {
            if (Global.PlusHp > 0f)
            {
                if (Global.PlusHp < Global.PlusHpDec)
                {
                    if (Global.saveData.PlayerSelect == 0)
                    {
                        Global.saveData.PlayerHp += Global.PlusHp;
                        Global.saveData.PlayerHpMax += Global.PlusHp;
                        Global.PlusHp = 0f;
                        Global.saveData.PlayerHp = Mathf.Round(Global.saveData.PlayerHp);
                        Global.saveData.PlayerHpMax = Mathf.Round(Global.saveData.PlayerHpMax);
                    }
                    else
                    {
                        Global.saveData.PlayerMageHp += Global.PlusHp;
                        Global.saveData.PlayerMageHpMax += Global.PlusHp;
                        Global.PlusHp = 0f;
                        Global.saveData.PlayerMageHp = Mathf.Round(Global.saveData.PlayerMageHp);
                        Global.saveData.PlayerMageHpMax = Mathf.Round(Global.saveData.PlayerMageHpMax);
                    }

                }
                else
                {
                    if (Global.saveData.PlayerSelect == 0)
                    {
                        Global.saveData.PlayerHp += Global.PlusHpDec;
                        Global.saveData.PlayerHpMax += Global.PlusHpDec;
                        Global.PlusHp = Global.PlusHp - Global.PlusHpDec;
                        if (Global.PlusHp <= 0f)
                        {
                            Global.PlusHp = 0f;
                            Global.saveData.PlayerHp = Mathf.Round(Global.saveData.PlayerHp);
                            Global.saveData.PlayerHpMax = Mathf.Round(Global.saveData.PlayerHpMax);
                        }
                    }
                    else
                    {
                        Global.saveData.PlayerMageHp += Global.PlusHpDec;
                        Global.saveData.PlayerMageHpMax += Global.PlusHpDec;
                        Global.PlusHp = Global.PlusHp - Global.PlusHpDec;
                        if (Global.PlusHp <= 0f)
                        {
                            Global.PlusHp = 0f;
                            Global.saveData.PlayerMageHp = Mathf.Round(Global.saveData.PlayerMageHp);
                            Global.saveData.PlayerMageHpMax = Mathf.Round(Global.saveData.PlayerMageHpMax);
                        }
                    }
                }
            }

            if (_plusHpCount % 60 == 0)
            {
                _plusHpCount = 0;
            }
        }

        // Same drain for the weapon bonus. It is added to the selected character's strength, and
        // each character has its own sound.
        _plusWeaponCount++;
        if (Global.PlusWeapon > 0f && Global.WeaponScale < 1.2401f)
        {
            Global.WeaponScale += 0.02f;
        }
        else
        {
            Global.WeaponScale = 1f;
        }

        if (_plusWeaponCount % 4 == 0)
        {
            if (Global.PlusWeapon > 0f)
            {
                if (Global.saveData.PlayerSelect == 0)
                {
                    if (Global.PlusWeapon < Global.PlusWeaponDec)
                    {
                        Global.saveData.PlayerStr += Global.PlusWeapon;
                        Global.PlusWeapon = 0f;
                        Global.saveData.PlayerStr = Mathf.Round(Global.saveData.PlayerStr);
                    }
                    else
                    {
                        Global.saveData.PlayerStr += Global.PlusWeaponDec;
                        Global.PlusWeapon = Global.PlusWeapon - Global.PlusWeaponDec;
                        if (Global.PlusWeapon <= 0f)
                        {
                            Global.PlusWeapon = 0f;
                            Global.saveData.PlayerStr = Mathf.Round(Global.saveData.PlayerStr);
                        }
                    }

                    if (_plusWeaponCount % 12 == 0)
                    {
                        Singleton<SoundPlayer>.instance.playSE("se_weaponPlus");
                    }
                }
                else
                {
                    if (Global.PlusWeapon < Global.PlusWeaponDec)
                    {
                        Global.saveData.PlayerMageStr += Global.PlusWeapon;
                        Global.PlusWeapon = 0f;
                        Global.saveData.PlayerMageStr = Mathf.Round(Global.saveData.PlayerMageStr);
                    }
                    else
                    {
                        Global.saveData.PlayerMageStr += Global.PlusWeaponDec;
                        Global.PlusWeapon = Global.PlusWeapon - Global.PlusWeaponDec;
                        if (Global.PlusWeapon <= 0f)
                        {
                            Global.PlusWeapon = 0f;
                            Global.saveData.PlayerMageStr = Mathf.Round(Global.saveData.PlayerMageStr);
                        }
                    }

                    if (_plusWeaponCount % 12 == 0)
                    {
                        Singleton<SoundPlayer>.instance.playSE("se_weaponMagePlus");
                    }
                }
            }

            if (_plusWeaponCount % 60 == 0)
            {
                _plusWeaponCount = 0;
            }
        }

        // Game over is detected here. In Main, when the selected character's HP is at or below 0,
        // GameoverFly starts, the cursor is parked at x 10000 and tomeiPanel moves on.
        if (GameMgr._state == GameMgr.eState.Main)
        {
            if ((Global.saveData.PlayerSelect == 0 && Global.saveData.PlayerHp <= 0f)
                || (Global.saveData.PlayerSelect == 1 && Global.saveData.PlayerMageHp <= 0f))
            {
                GameMgr._state = GameMgr.eState.GameoverFly;

                Token _upgradeCursor = GameObject.Find("Cursor").GetComponent<Cursor>();
                _upgradeCursor.X = 10000f;
                GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
                _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
        }
        else if (GameMgr._state == GameMgr.eState.GameoverFly)
        {
            // Runs once. It saves the run's distance and time for the result windows and the
            // continue point, then picks a pattern. Random.Range(1, 6) gives 1 to 5. Values 1 to 3
            // with a network and ContinueTime2 negative give pattern 1 (the continue window, 60%
            // when eligible); 4 with a network gives pattern 2 (ReviewWindow, 20%, after a
            // screenshot); everything else gives pattern 3.
            GameMgr._state = GameMgr.eState.GameoverFlying;
            Global.saveData.DistanceRec = Global.saveData.Distance;
            Global.saveData.TimeRec = Global.saveData.Time;
            Global.saveData.DistanceContinue = Global.saveData.Distance;
            Global.saveData.MapNoContinue = Global.saveData.MapNo;
            bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
            int gameOverPat1 = UnityEngine.Random.Range(1, 6);
            if ((gameOverPat1 == 1 || gameOverPat1 == 2 || gameOverPat1 == 3) && reachable == true && Global.ContinueTime2 < 0f)
            {
                Global.GameOverPat = 1;
            }
            else if (gameOverPat1 == 4 && reachable == true)
            {
                Global.GameOverPat = 2;
                Global.CaptureScreenShot();
            }
            else
            {
                Global.GameOverPat = 3;
            }

            // The fall sound plays and Fly is called only on the selected character's controller.
            Singleton<SoundPlayer>.instance.stopBGM(0.4f);
            Singleton<SoundPlayer>.instance.playSE("se_fall");

            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.Fly();
            }
            else if (Global.saveData.PlayerSelect == 1)
            {
                _playerMageController.Fly();
            }
        }
        else if (GameMgr._state == GameMgr.eState.GameoverFadeOut)
        {
            // A one-second fade to black whose callback moves to GameoverWait.
            GameMgr._state = GameMgr.eState.GameoverFadeOuting;
            ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
            fadeManager.FadeOut(1f, Color.black, () =>
            {
                Debug.Log("fade out completed.");
                GameMgr._state = GameMgr.eState.GameoverWait;
            });
        }
        else if (GameMgr._state == GameMgr.eState.GameoverWait)
        {
            // Runs once behind the black screen. It resets the character's angle and, for
            // PlayerSelect 1, restores opacity unless hidden art is active. It then rolls the
            // distance back, restores HP and repositions everything before choosing what to show.
            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.AngleReset();
            }
            else if (Global.saveData.PlayerSelect == 1)
            {
                _playerMageController.AngleReset();
                if (Global.saveData.HiddenArtStatus != 1)
                {
                    _playerMageController.ChangeAlphaHiddenArt(1f);
                }
            }

            // The rollback is j - 2 units: 98 normally, or 4998 once MonsterStr has overflowed to
            // positive infinity. MapNo drops each time the distance passes below 153.6 × (MapNo -
            // 1) + 14.8. From Distance 330 on MapNo 3, the 98 steps end at 232; MapNo 3's line at
            // 322 is crossed, so MapNo becomes 2, whose line at 168.4 is not.
            int i, j;
            if (float.IsPositiveInfinity(Global.MonsterStr) == true)
            {
                j = 5000;
            }
            else
            {
                j = 100;
            }
            for (i = 1; i <= j - 2; i++)
            {
                Global.saveData.Distance--;
                //カウントダウンしても不動点より下へはいけない
                if (Global.saveData.Distance < -8f)
                {
                    Global.saveData.Distance = -8f;
                }
                if (Global.saveData.Distance < 153.6f * (Global.saveData.MapNo - 1) + 19.2f - 4.4f
                && Global.saveData.MapNo > 1)
                {
                    Global.saveData.MapNo--;
                }
            }
            // The selected character is placed 0.3 below the new Distance with half of its maximum
            // HP. The other character stays at x -10000 at the same height and is raised to at
            // least half HP.
            Transform tfPlayer;
            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.iTweenStop();
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(tfPlayer.position.x, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                Global.saveData.PlayerHp = Global.GetPlayerHpMax() / 2f;
                if (Global.saveData.PlayerMageHp < Global.GetPlayerMageHpMax() / 2f)
                {
                    Global.saveData.PlayerMageHp = Global.GetPlayerMageHpMax() / 2f;
                }
            }
            else
            {
                _playerMageController.iTweenStop();
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(tfPlayer.position.x, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                Global.saveData.PlayerMageHp = Global.GetPlayerMageHpMax() / 2f;
                if (Global.saveData.PlayerHp < Global.GetPlayerHpMax() / 2f)
                {
                    Global.saveData.PlayerHp = Global.GetPlayerHpMax() / 2f;
                }
            }
            // The background moves to the start of the current map, at 153.6 units per map.
            GameObject _back = GameObject.Find("back");
            _back.transform.position = new Vector3(0f, 153.6f * (Global.saveData.MapNo - 1), 0f);

            GameMgr._state = GameMgr.eState.GameoverWaiting;
            // Pattern 1 opens the continue window and pattern 2 opens ReviewWindow, both of which
            // pause the game. Pattern 3 waits one second on black and then fades back in. Patterns
            // 2 and 3 restore the character's main track unless the boss track is playing.
            if (Global.GameOverPat == 1)
            {
                Global.ContinueTime2 = 300f; //連続してコンテニュー広告が出ないよう
                StartCoroutine(ContinueWindow());
            }
            else if (Global.GameOverPat == 2)
            {
                if (Global.BgmMain != "bgm_boss")
                {
                    if (Global.saveData.PlayerSelect == 0)
                    {
                        Global.BgmMain = "bgm_main";
                    }
                    else
                    {
                        Global.BgmMain = "bgm_mainMage";
                    }
                }
                StartCoroutine(ReviewWindow());
            }
            else
            {
                if (Global.BgmMain != "bgm_boss")
                {
                    if (Global.saveData.PlayerSelect == 0)
                    {
                        Global.BgmMain = "bgm_main";
                    }
                    else
                    {
                        Global.BgmMain = "bgm_mainMage";
                    }
                }
                ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
                fadeManager.Wait(1f, Color.black, () =>
                {
                    Debug.Log("wait completed.");
                    GameMgr._state = GameMgr.eState.GameoverFadeIn;
                });

                FileController<SaveData>.save(Global.saveData);
            }
        }
        else if (GameMgr._state == GameMgr.eState.GameoverFadeIn)
        {
            // Runs once: it hides loading3, restarts the music, removes the black panel and fades
            // in over one second, with a zero-length FadeOut call first. The fade-in callback
            // moves tomeiPanel away and returns to Main.
            GameObject.Find("loading3").GetComponent<connecting>().hide();
            GameMgr._state = GameMgr.eState.GameoverFadeIning;
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
            ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
            fadeManager.FadeOut(0f, Color.black, () =>
            {
            });
            GameObject _blackPanel = GameObject.Find("blackPanel");
            _blackPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
            fadeManager.FadeIn(1f, Color.black, () =>
            {
                Debug.Log("fade in completed.");
                GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
                _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
                GameMgr._state = GameMgr.eState.Main;
            });
        }
        else if (GameMgr._state == GameMgr.eState.CongratulationsGoCastle)
        {
            // Runs once: it parks the cursor, moves tomeiPanel on, fades the music, sends the
            // selected character and the princess toward the castle, and stops the diamond effect.
            Token _upgradeCursor = GameObject.Find("Cursor").GetComponent<Cursor>();
            _upgradeCursor.X = 10000f;
            GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
            _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);

            GameMgr._state = GameMgr.eState.CongratulationsGoingCastle;
            Singleton<SoundPlayer>.instance.stopBGM(0.4f);
            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.GoCastle();
            }
            else if (Global.saveData.PlayerSelect == 1)
            {
                _playerMageController.GoCastle();
            }
            _princessController.GoCastle();

            GameObject _effectController = GameObject.Find("EffectController");
            _effectController.GetComponent<EffectController>().DiaEffectStop();
        }
        else if (GameMgr._state == GameMgr.eState.CongratulationsFadeOut)
        {
            // A one-second fade to black whose callback moves to CongratulationsWait.
            GameMgr._state = GameMgr.eState.CongratulationsFadeOuting;
            ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
            fadeManager.FadeOut(1f, Color.black, () =>
            {
                Debug.Log("fade out completed.");
                GameMgr._state = GameMgr.eState.CongratulationsWait;
            });
        }
        else if (GameMgr._state == GameMgr.eState.CongratulationsWait)
        {
            // Starts a fresh run from Distance 0 and MapNo 1. Both characters go to y -0.3, with
            // the selected one at x -0.17; the ending figures are deactivated, both characters get
            // full HP and Time is cleared. After one second on black the fade-in starts, and the
            // save is written while the screen is still dark.
            Global.saveData.Distance = 0f;
            Global.saveData.MapNo = 1;
            Transform tfPlayer;
            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.iTweenStop();
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-0.17f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
            }
            else
            {
                _playerMageController.iTweenStop();
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-0.17f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
            }
            _princessController.SetActive(false);
            _rouyaLController.SetActive(false);
            _rouyaRController.SetActive(false);
            GameObject _back = GameObject.Find("back");
            _back.transform.position = new Vector3(0f, 153.6f * (Global.saveData.MapNo - 1), 0f);

            Global.saveData.PlayerHp = Global.GetPlayerHpMax();
            Global.saveData.PlayerMageHp = Global.GetPlayerMageHpMax();
            Global.saveData.Time = 0f;
            GameMgr._state = GameMgr.eState.CongratulationsWaiting;
            ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
            fadeManager.Wait(1f, Color.black, () =>
            {
                Debug.Log("wait completed.");
                GameMgr._state = GameMgr.eState.CongratulationsFadeIn;
            });
            FileController<SaveData>.save(Global.saveData);
        }
        else if (GameMgr._state == GameMgr.eState.CongratulationsFadeIn)
        {
            // Time is cleared again here. When the fade-in ends, the diamonds stored in
            // saveData.PlusDia become the pending pool and drain in fifteen equal parts. The save
            // field is zeroed so they are granted only once. Then a new wave banner starts and
            // play returns to Main.
            GameObject.Find("loading3").GetComponent<connecting>().hide();
            Global.saveData.Time = 0f;
            GameMgr._state = GameMgr.eState.CongratulationsFadeIning;
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
            ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
            fadeManager.FadeOut(0f, Color.black, () =>
            {
            });
            GameObject _blackPanel = GameObject.Find("blackPanel");
            _blackPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
            fadeManager.FadeIn(1f, Color.black, () =>
            {
                Debug.Log("fade in completed.");
                GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
                _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
                Global.PlusDia = Global.saveData.PlusDia;
                Global.saveData.PlusDia = 0f;
                Global.PlusDiaDec = Global.PlusDia / 15f;
                if (Global.PlusDia > 0f)
                {
                    GameObject _effectController = GameObject.Find("EffectController");
                    _effectController.GetComponent<EffectController>().DiaEffectStart(0f, Global.saveData.Distance);
                }

                _waveStart.Begin("START !");
                GameMgr._state = GameMgr.eState.Main;
            });
        }
        else if (GameMgr._state == GameMgr.eState.MakeFriendMage)
        {
            // Runs once: it parks the cursor, stops the PlayerSelect 0 character's tweens, moves
            // tomeiPanel on and hands the scene to RouyaMage's MakingFriend.
            Token _upgradeCursor = GameObject.Find("Cursor").GetComponent<Cursor>();
            _upgradeCursor.X = 10000f;
            _playerController.iTweenStop();
            GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
            _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);

            GameMgr._state = GameMgr.eState.MakingFriendMage;

            _rouyaMageController.MakingFriend();
        }
        else if (GameMgr._state == GameMgr.eState.ChangeToBrave)
        {
            // Swaps run in a coroutine, and the -ing phase stops this branch from starting a
            // second one on the next step.
            GameMgr._state = GameMgr.eState.ChangingToBrave;
            StartCoroutine(GoToChangeBrave());
        }
        else if (GameMgr._state == GameMgr.eState.ChangeToMage)
        {
            GameMgr._state = GameMgr.eState.ChangingToMage;
            StartCoroutine(GoToChangeMage());
        }
        else if (GameMgr._state == GameMgr.eState.TeleportFadeOut)
        {
            // Runs once. backTeleportBlue is placed at the mage's height, and a value tween from 0
            // to 1 over one second drives its alpha through ChangeAlphaTeleport.
            // completeTeleportFadeOut then sets TeleportWait.
            GameMgr._state = GameMgr.eState.TeleportFadeOuting;

            backBlue = GameObject.Find("backTeleportBlue");
            backBlue.transform.position = new Vector3(0f, _playerMageController.Y, 0f);
            iTween.Stop(backBlue, "value");
            iTween.ValueTo(backBlue, iTween.Hash("from", 0f, "to", 1f,
                "time", 1f, "oncomplete", "completeTeleportFadeOut", "oncompletetarget", gameObject, "onupdate", "ChangeAlphaTeleport", "onupdatetarget", gameObject));
        }
        else if (GameMgr._state == GameMgr.eState.TeleportFadeOuting)
        {
            // During the fade, on each step one of backTeleport0 to backTeleport26 is picked at
            // random (Range(0, 27) excludes 27) and moved to the camera height.
            GameObject _backTeleport = GameObject.Find("backTeleport" + UnityEngine.Random.Range(0, 27));
            _backTeleport.transform.position = new Vector3(0f, Camera.main.transform.position.y, 0f);
        }
        else if (GameMgr._state == GameMgr.eState.TeleportWait)
        {
            // The jump size is TeleportLV truncated and capped at 1500, raised 5% per level of
            // MiracleItemLVMage52, and capped at 3000. TeleportLV 200 with item level 4 gives
            // round(200 × 1.2) = 240 units.
            int i, j;
            if (Global.saveData.TeleportLV < 1500)
            {
                j = (int)Global.saveData.TeleportLV;
            }
            else
            {
                j = 1500;
            }
            j = Mathf.RoundToInt(j * (1f + 0.05f * Global.saveData.MiracleItemLVMage52));
            if (j > 3000)
            {
                j = 3000;
            }

            // Distance advances one unit at a time, so MapNo can step up each time the distance
            // passes 153.6 × MapNo + 17.2.
            for (i = 1; i <= j; i++)
            {
                Global.saveData.Distance++;
                if (Global.saveData.Distance > 153.6f * Global.saveData.MapNo + 19.2f - 2f)
                {
                    Global.saveData.MapNo++;
                }
            }
            Transform tfPlayer;
            if (Global.saveData.PlayerSelect == 0)
            {
                _playerController.iTweenStop();
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(tfPlayer.position.x, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
            }
            else
            {
                _playerMageController.iTweenStop();
                tfPlayer = _playerMage.GetComponent<Transform>();
                tfPlayer.position = new Vector3(tfPlayer.position.x, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
                tfPlayer = _player.GetComponent<Transform>();
                tfPlayer.position = new Vector3(-10000f, Global.saveData.Distance - 0.3f, tfPlayer.position.z);
            }
            GameObject _back = GameObject.Find("back");
            _back.transform.position = new Vector3(0f, 153.6f * (Global.saveData.MapNo - 1), 0f);

            // The camera jumps by the same j so the view follows. All 27 panels and the blue sheet
            // move to the new height before the save and the one-second wait.
            float _value = (Camera.main.transform.position.y + j);

            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, _value, -10f);
            backBlue.transform.position = new Vector3(0f, _playerMageController.Y, 0f);
            for (int h = 0; h < 27; h++)
            {
                GameObject _backTeleport = GameObject.Find("backTeleport" + h);
                _backTeleport.transform.position = new Vector3(0f, Camera.main.transform.position.y, 0f);
            }

            GameMgr._state = GameMgr.eState.TeleportWaiting;
            FileController<SaveData>.save(Global.saveData);
            StartCoroutine(GoTeleportWaiting());
        }
        else if (GameMgr._state == GameMgr.eState.TeleportFadeIn)
        {
            // Runs once: the blue sheet's alpha tweens from 1 back to 0 over one second, ending in
            // completeTeleportFadeIn.
            GameMgr._state = GameMgr.eState.TeleportFadeIning;
            iTween.Stop(backBlue, "value");
            iTween.ValueTo(backBlue, iTween.Hash("from", 1f, "to", 0f,
              "time", 1f, "oncomplete", "completeTeleportFadeIn", "oncompletetarget", gameObject, "onupdate", "ChangeAlphaTeleport", "onupdatetarget", gameObject));
        }
        else if (GameMgr._state == GameMgr.eState.TeleportFadeIning)
        {
            // During the fade-in, random panels move back out to x 10000, and
            // completeTeleportFadeIn clears any that remain.
            GameObject _backTeleport = GameObject.Find("backTeleport" + UnityEngine.Random.Range(0, 27));
            _backTeleport.transform.position = new Vector3(10000f, Camera.main.transform.position.y, 0f);
        }

        float _playerY, _boxChanceRate;
        // The box odds use MiracleItemLV[13] for PlayerSelect 0 and MiracleItemLVMage25 for the
        // other character.
        if (Global.saveData.PlayerSelect == 0)
        {
            _playerY = _playerController.Y;
            _boxChanceRate = 1f - 0.04f * Global.saveData.MiracleItemLV[13];
        }
        else
        {
            _playerY = _playerMageController.Y;
            _boxChanceRate = 1f - 0.04f * Global.saveData.MiracleItemLVMage25;
        }

        // The treasure box chance is 1 in (int)(3600 * _boxChanceRate) per tick. _boxChanceRate
        // drops 4% per miracle level and has a floor of 0.017, so the odds never go above about 1
        // in 61. At item level 0 the odds are 1 in 3600.
        if (_boxChanceRate < 0.017f)
        {
            _boxChanceRate = 0.017f;
        }

        // A box appears only in Main, at a random x within ±1.3 and 3.6 units above the player.
        if (UnityEngine.Random.Range(0, (int)(60 * (60 * _boxChanceRate) * (1f))) == 0 && GameMgr._state == GameMgr.eState.Main)
        {
            TreasureBox.Add(2, UnityEngine.Random.Range(-1.3f, 1.3f), _playerY + 3.6f);
        }

        // Three independent 1-in-90 rolls per fixed step, one for each monster set. Each
        // successful roll adds all 40 monsters of its set and one boss again. The three sets share
        // x positions and differ in y by 76.8, and their bosses sit at 70, 146.8 and 223.6.
        int th = 90;
        if (UnityEngine.Random.Range(0, th) == 0 && GameMgr._state == GameMgr.eState.Main)
        {
            Transform tfPlayer;
            GameObject ga;
            if (Global.saveData.PlayerSelect == 0)
            {
                ga = _player;
            }
            else
            {
                ga = _playerMage;
            }
            tfPlayer = ga.GetComponent<Transform>();
            // The boss variant depends on which 230.4-unit band the player is in, repeating every
            // ten bands. A player at y 500 is in band 2, so i is 2 and the bosses used are 9, 10
            // and 11. Because i stays within 0 to 9, the highest index, 39, fits the 1 to 40
            // pools.
            float _mapNoF = tfPlayer.position.y / 230.40001f;
            int _mapNo;
            _mapNo = (int)(_mapNoF);
            int i = _mapNo % 10;

            EnemyMonster.Add(1, -1.1f, 2.6f);
            EnemyMonster.Add(2, 0.8213583f, 5.758384f);
            EnemyMonster.Add(3, 0.6701258f, 8.95001f);
            EnemyMonster.Add(4, 0.1821132f, 12.52226f);
            EnemyMonster.Add(5, -0.2200543f, 15.15709f);
            EnemyMonster.Add(6, 0.1849196f, 17.18204f);
            EnemyMonster.Add(7, -0.08021382f, 18.90786f);
            EnemyMonster.Add(8, 0.4408616f, 20.57078f);
            EnemyMonster.Add(9, -0.6889866f, 22.50976f);
            EnemyMonster.Add(10, 0.04986257f, 24.38687f);
            EnemyMonster.Add(11, -0.0302392f, 25.77778f);
            EnemyMonster.Add(12, 0.6331102f, 27.19258f);
            EnemyMonster.Add(13, 0.1358346f, 29.86501f);
            EnemyMonster.Add(14, -1.147367f, 30.87283f);
            EnemyMonster.Add(15, 1.058982f, 32.86154f);
            EnemyMonster.Add(16, -0.7445244f, 34.65002f);
            EnemyMonster.Add(17, -0.7579127f, 37.87949f);
            EnemyMonster.Add(18, 1.354877f, 41.27475f);
            EnemyMonster.Add(19, 0.1078566f, 43.6754f);
            EnemyMonster.Add(20, 1.255998f, 45.7243f);
            EnemyMonster.Add(21, -0.1572831f, 50.32585f);
            EnemyMonster.Add(22, -0.7627456f, 52.92673f);
            EnemyMonster.Add(23, -1.186075f, 55.54456f);
            EnemyMonster.Add(24, 0.9226863f, 57.67891f);
            EnemyMonster.Add(25, -0.2398076f, 59.73233f);
            EnemyMonster.Add(26, 0.9532831f, 61.27328f);
            EnemyMonster.Add(27, -0.1022945f, 62.52762f);
            EnemyMonster.Add(28, 0.6714021f, 63.92756f);
            EnemyMonster.Add(29, -0.3304203f, 66.18781f);
            EnemyMonster.Add(30, -0.2522728f, 68.48041f);
            EnemyMonster.Add(31, 0.6011507f, 69.82735f);
            BossMonster.Add(1 + i * 4, 0f, 70f);
            EnemyMonster.Add(32, -0.5720228f, 71.05765f);
            EnemyMonster.Add(33, 0.2409291f, 72.64051f);
            EnemyMonster.Add(34, 0.1548599f, 74.25833f);
            EnemyMonster.Add(35, 0.4613684f, 77.55066f);
            EnemyMonster.Add(36, 1.034868f, 80.38953f);
            EnemyMonster.Add(37, 1.063192f, 82.8777f);
            EnemyMonster.Add(38, 0.1375829f, 85.54884f);
            EnemyMonster.Add(39, 0.2108297f, 87.63298f);
            EnemyMonster.Add(40, -0.1594283f, 90.97227f);

        }

        if (UnityEngine.Random.Range(0, th) == 0 && GameMgr._state == GameMgr.eState.Main)
        {
            Transform tfPlayer;
            GameObject ga;
            if (Global.saveData.PlayerSelect == 0)
            {
                ga = _player;
            }
            else
            {
                ga = _playerMage;
            }
            tfPlayer = ga.GetComponent<Transform>();
            float _mapNoF = tfPlayer.position.y / 230.40001f;
            int _mapNo;
            _mapNo = (int)(_mapNoF);
            int i = _mapNo % 10;

            // Set A uses the first set's x values with every y raised by 76.8; its boss index is
            // offset by 2 instead of 1.
            EnemyMonsterA.Add(1, -1.1f, 79.4f);
            EnemyMonsterA.Add(2, 0.8213583f, 82.55839f);
            EnemyMonsterA.Add(3, 0.6701258f, 85.750015f);
            EnemyMonsterA.Add(4, 0.1821132f, 89.32226f);
            EnemyMonsterA.Add(5, -0.2200543f, 91.95709f);
            EnemyMonsterA.Add(6, 0.1849196f, 93.98204f);
            EnemyMonsterA.Add(7, -0.08021382f, 95.70786f);
            EnemyMonsterA.Add(8, 0.4408616f, 97.37078f);
            EnemyMonsterA.Add(9, -0.6889866f, 99.30976f);
            EnemyMonsterA.Add(10, 0.04986257f, 101.186874f);
            EnemyMonsterA.Add(11, -0.0302392f, 102.57778f);
            EnemyMonsterA.Add(12, 0.6331102f, 103.992584f);
            EnemyMonsterA.Add(13, 0.1358346f, 106.66501f);
            EnemyMonsterA.Add(14, -1.147367f, 107.67283f);
            EnemyMonsterA.Add(15, 1.058982f, 109.661545f);
            EnemyMonsterA.Add(16, -0.7445244f, 111.45002f);
            EnemyMonsterA.Add(17, -0.7579127f, 114.67949f);
            EnemyMonsterA.Add(18, 1.354877f, 118.07475f);
            EnemyMonsterA.Add(19, 0.1078566f, 120.4754f);
            EnemyMonsterA.Add(20, 1.255998f, 122.5243f);
            EnemyMonsterA.Add(21, -0.1572831f, 127.125854f);
            EnemyMonsterA.Add(22, -0.7627456f, 129.72673f);
            EnemyMonsterA.Add(23, -1.186075f, 132.34456f);
            EnemyMonsterA.Add(24, 0.9226863f, 134.47891f);
            EnemyMonsterA.Add(25, -0.2398076f, 136.53233f);
            EnemyMonsterA.Add(26, 0.9532831f, 138.07329f);
            EnemyMonsterA.Add(27, -0.1022945f, 139.32762f);
            EnemyMonsterA.Add(28, 0.6714021f, 140.72755f);
            EnemyMonsterA.Add(29, -0.3304203f, 142.98781f);
            EnemyMonsterA.Add(30, -0.2522728f, 145.28041f);
            EnemyMonsterA.Add(31, 0.6011507f, 146.62735f);
            BossMonster.Add(2 + i * 4, 0f, 146.8f);
            EnemyMonsterA.Add(32, -0.5720228f, 147.85765f);
            EnemyMonsterA.Add(33, 0.2409291f, 149.4405f);
            EnemyMonsterA.Add(34, 0.1548599f, 151.05833f);
            EnemyMonsterA.Add(35, 0.4613684f, 154.35066f);
            EnemyMonsterA.Add(36, 1.034868f, 157.18953f);
            EnemyMonsterA.Add(37, 1.063192f, 159.6777f);
            EnemyMonsterA.Add(38, 0.1375829f, 162.34885f);
            EnemyMonsterA.Add(39, 0.2108297f, 164.43298f);
            EnemyMonsterA.Add(40, -0.1594283f, 167.77226f);
        }

        if (UnityEngine.Random.Range(0, th) == 0 && GameMgr._state == GameMgr.eState.Main)
        {
            Transform tfPlayer;
            GameObject ga;
            if (Global.saveData.PlayerSelect == 0)
            {
                ga = _player;
            }
            else
            {
                ga = _playerMage;
            }
            tfPlayer = ga.GetComponent<Transform>();
            float _mapNoF = tfPlayer.position.y / 230.40001f;
            int _mapNo;
            _mapNo = (int)(_mapNoF);
            int i = _mapNo % 10;

            // Set B uses the same x values with every y raised by 153.6; its boss index is offset
            // by 3.
            EnemyMonsterB.Add(1, -1.1f, 156.2f);
            EnemyMonsterB.Add(2, 0.8213583f, 159.35838f);
            EnemyMonsterB.Add(3, 0.6701258f, 162.55002f);
            EnemyMonsterB.Add(4, 0.1821132f, 166.12227f);
            EnemyMonsterB.Add(5, -0.2200543f, 168.7571f);
            EnemyMonsterB.Add(6, 0.1849196f, 170.78204f);
            EnemyMonsterB.Add(7, -0.08021382f, 172.50786f);
            EnemyMonsterB.Add(8, 0.4408616f, 174.17078f);
            EnemyMonsterB.Add(9, -0.6889866f, 176.10976f);
            EnemyMonsterB.Add(10, 0.04986257f, 177.98688f);
            EnemyMonsterB.Add(11, -0.0302392f, 179.37778f);
            EnemyMonsterB.Add(12, 0.6331102f, 180.79259f);
            EnemyMonsterB.Add(13, 0.1358346f, 183.46501f);
            EnemyMonsterB.Add(14, -1.147367f, 184.47284f);
            EnemyMonsterB.Add(15, 1.058982f, 186.46155f);
            EnemyMonsterB.Add(16, -0.7445244f, 188.25003f);
            EnemyMonsterB.Add(17, -0.7579127f, 191.47949f);
            EnemyMonsterB.Add(18, 1.354877f, 194.87476f);
            EnemyMonsterB.Add(19, 0.1078566f, 197.2754f);
            EnemyMonsterB.Add(20, 1.255998f, 199.32431f);
            EnemyMonsterB.Add(21, -0.1572831f, 203.92586f);
            EnemyMonsterB.Add(22, -0.7627456f, 206.52673f);
            EnemyMonsterB.Add(23, -1.186075f, 209.14456f);
            EnemyMonsterB.Add(24, 0.9226863f, 211.27892f);
            EnemyMonsterB.Add(25, -0.2398076f, 213.33234f);
            EnemyMonsterB.Add(26, 0.9532831f, 214.87329f);
            EnemyMonsterB.Add(27, -0.1022945f, 216.12762f);
            EnemyMonsterB.Add(28, 0.6714021f, 217.52756f);
            EnemyMonsterB.Add(29, -0.3304203f, 219.78781f);
            EnemyMonsterB.Add(30, -0.2522728f, 222.08041f);
            EnemyMonsterB.Add(31, 0.6011507f, 223.42735f);
            BossMonster.Add(3 + i * 4, 0f, 223.6f);
            EnemyMonsterB.Add(32, -0.5720228f, 224.65765f);
            EnemyMonsterB.Add(33, 0.2409291f, 226.24051f);
            EnemyMonsterB.Add(34, 0.1548599f, 227.85834f);
            EnemyMonsterB.Add(35, 0.4613684f, 231.15067f);
            EnemyMonsterB.Add(36, 1.034868f, 233.98953f);
            EnemyMonsterB.Add(37, 1.063192f, 236.4777f);
            EnemyMonsterB.Add(38, 0.1375829f, 239.14885f);
            EnemyMonsterB.Add(39, 0.2108297f, 241.23299f);
            EnemyMonsterB.Add(40, -0.1594283f, 244.57227f);
        }

    }

    /// <summary>
    /// onupdate target for both teleport tweens. iTween passes the current tween value, which is
    /// used as the alpha of the fixed colour (68, 132, 242).
    /// </summary>
    public void ChangeAlphaTeleport(float alpha)
    {
        backBlue.GetComponent<SpriteRenderer>().color = new Color(68f / 255f, 132f / 255f, 242f / 255f, alpha);
    }

    /// <summary>
    /// oncomplete target of the teleport fade-out; the next FixedUpdate performs the jump.
    /// </summary>
    public void completeTeleportFadeOut()
    {
        GameMgr._state = GameMgr.eState.TeleportWait;
    }

    /// <summary>
    /// Holds the screen for one second after the jump before the fade-in starts.
    /// </summary>
    private IEnumerator GoTeleportWaiting()
    {
        yield return new WaitForSeconds(1f);
        GameMgr._state = GameMgr.eState.TeleportFadeIn;
    }

    /// <summary>
    /// Moves all 27 panels and the blue sheet off to x 10000, releases tomeiPanel through Global
    /// and returns to Main.
    /// </summary>
    public void completeTeleportFadeIn()
    {
        for (int h = 0; h < 27; h++)
        {
            GameObject _backTeleport = GameObject.Find("backTeleport" + h);
            _backTeleport.transform.position = new Vector3(10000f, Camera.main.transform.position.y, 0f);
        }
        backBlue.transform.position = new Vector3(10000f, _playerMageController.Y, 0f);
        Global.TomeiPanelOff();
        GameMgr._state = GameMgr.eState.Main;
    }
    /// <summary>
    /// Swaps to the PlayerSelect 0 character in place. After Global.BUTTON_TIME2 it copies the
    /// mage's walk direction and position to _player, parks the mage at x -10000, switches the HUD
    /// and skill layout, and returns to Main. The strength text turns green while war song is
    /// active, matching OnClickSkillWarSong.
    /// </summary>
    private IEnumerator GoToChangeBrave()
    {
        _playerMageController.iTweenStop();

        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        int _dir = _playerMage.GetComponent<PlayerMageController>().GetWalkDirection();

        lPositionX = _playerMage.transform.position.x;
        lPositionY = _playerMage.transform.position.y;
        lPositionZ = _playerMage.transform.position.z;

        _playerMage.transform.position = new Vector3(-10000f, _playerMage.transform.position.y, 0f);
        Global.saveData.PlayerSelect = 0;
        Global._playerObject = _player;

        _player.transform.position = new Vector3(lPositionX, lPositionY, lPositionZ);
        _player.GetComponent<PlayerController>().SetWalkDirection(_dir);

        MyCanvas.SetActive("ImageStr", true);
        MyCanvas.SetActive("ImageStrMage", false);
        if (Global.saveData.WarSongStatus == 1)
        {
            GameObject.Find("TextStr").GetComponent<Text>().color = new Color(0.302f, 0.992f, 0.471f);
        }
        else
        {
            GameObject.Find("TextStr").GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        }

        GameObject _ImageSkillBomb = GameObject.Find("ButtonSkillBomb");
        _ImageSkillBomb.transform.localPosition = new Vector3(-300f, -503f, 0f);
        GameObject _ImageSkillDash = GameObject.Find("ButtonSkillDash");
        _ImageSkillDash.transform.localPosition = new Vector3(-180f, -503f, 0f);
        GameObject _ImageSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
        _ImageSkillCriticalAttack.transform.localPosition = new Vector3(-60f, -503f, 0f);
        GameObject _ImageSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
        _ImageSkillBerserkerShot.transform.localPosition = new Vector3(60f, -503f, 0f);
        GameObject _ImageSkillWarSong = GameObject.Find("ButtonSkillWarSong");
        _ImageSkillWarSong.transform.localPosition = new Vector3(180f, -503f, 0f);
        GameObject _ImageSkillTransform = GameObject.Find("ButtonSkillTransform");
        _ImageSkillTransform.transform.localPosition = new Vector3(300f, -503f, 0f);

        GameObject _ImageSkillFireBall = GameObject.Find("ButtonSkillFireBall");
        _ImageSkillFireBall.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillAvatar = GameObject.Find("ButtonSkillAvatar");
        _ImageSkillAvatar.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
        _ImageSkillHiddenArt.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
        _ImageSkillCoinMissile.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
        _ImageSkillStealDiamonds.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillTeleport = GameObject.Find("ButtonSkillTeleport");
        _ImageSkillTeleport.transform.localPosition = new Vector3(-10000f, -503f, 0f);

        // The track changes only when the boss track is not playing, so a swap during a boss fight
        // keeps the boss music.
        if (Global.BgmMain != "bgm_boss")
        {
            Global.BgmMain = "bgm_main";
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
        }

        GameMgr._state = GameMgr.eState.Main;
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }
    /// <summary>
    /// Mirror of GoToChangeBrave for the PlayerSelect 1 character. The strength text is reset to
    /// white because only war song tints it.
    /// </summary>
    private IEnumerator GoToChangeMage()
    {
        _playerController.iTweenStop();

        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        int _dir = _player.GetComponent<PlayerController>().GetWalkDirection();

        lPositionX = _player.transform.position.x;
        lPositionY = _player.transform.position.y;
        lPositionZ = _player.transform.position.z;

        _player.transform.position = new Vector3(-10000f, _player.transform.position.y, 0f);
        Global.saveData.PlayerSelect = 1;
        Global._playerObject = _playerMage;

        _playerMage.transform.position = new Vector3(lPositionX, lPositionY, lPositionZ);
        _playerMage.GetComponent<PlayerMageController>().SetWalkDirection(_dir);

        MyCanvas.SetActive("ImageStr", false);
        MyCanvas.SetActive("ImageStrMage", true);
        GameObject.Find("TextStr").GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);

        GameObject _ImageSkillBomb = GameObject.Find("ButtonSkillBomb");
        _ImageSkillBomb.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillDash = GameObject.Find("ButtonSkillDash");
        _ImageSkillDash.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillCriticalAttack = GameObject.Find("ButtonSkillCriticalAttack");
        _ImageSkillCriticalAttack.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillBerserkerShot = GameObject.Find("ButtonSkillBerserkerShot");
        _ImageSkillBerserkerShot.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillWarSong = GameObject.Find("ButtonSkillWarSong");
        _ImageSkillWarSong.transform.localPosition = new Vector3(-10000f, -503f, 0f);
        GameObject _ImageSkillTransform = GameObject.Find("ButtonSkillTransform");
        _ImageSkillTransform.transform.localPosition = new Vector3(-10000f, -503f, 0f);

        GameObject _ImageSkillFireBall = GameObject.Find("ButtonSkillFireBall");
        _ImageSkillFireBall.transform.localPosition = new Vector3(-300f, -503f, 0f);
        GameObject _ImageSkillAvatar = GameObject.Find("ButtonSkillAvatar");
        _ImageSkillAvatar.transform.localPosition = new Vector3(-180f, -503f, 0f);
        GameObject _ImageSkillHiddenArt = GameObject.Find("ButtonSkillHiddenArt");
        _ImageSkillHiddenArt.transform.localPosition = new Vector3(-60f, -503f, 0f);
        GameObject _ImageSkillCoinMissile = GameObject.Find("ButtonSkillCoinMissile");
        _ImageSkillCoinMissile.transform.localPosition = new Vector3(60f, -503f, 0f);
        GameObject _ImageSkillStealDiamonds = GameObject.Find("ButtonSkillStealDiamonds");
        _ImageSkillStealDiamonds.transform.localPosition = new Vector3(180f, -503f, 0f);
        GameObject _ImageSkillTeleport = GameObject.Find("ButtonSkillTeleport");
        _ImageSkillTeleport.transform.localPosition = new Vector3(300f, -503f, 0f);

        if (Global.BgmMain != "bgm_boss")
        {
            Global.BgmMain = "bgm_mainMage";
            Singleton<SoundPlayer>.instance.playBGM(Global.BgmMain, 0.8f);
        }

        GameMgr._state = GameMgr.eState.Main;
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }
    /// <summary>
    /// Delayed switch to Upgrade. The condition is checked again after 0.5 seconds, so moving off
    /// the tower in the meantime cancels it.
    /// </summary>
    private IEnumerator GoToUpgradeMode()
    {
        yield return new WaitForSeconds(0.5f);
        if (_selObj != null && _selMode != eSelMode.Upgrade)
        {
            ChangeSelMode(eSelMode.Upgrade);
        }
    }
    /// <summary>
    /// Game-over pattern 2. It turns the black panel on and tomeiPanel off, saves, and after one
    /// second fills the window with the character's collapsed sprite and the recorded distance and
    /// time, then pauses and shows it. A DistanceRec of 123.6 is shown as DIST: 124km.
    /// </summary>
    private IEnumerator ReviewWindow()
    {
        GameObject _blackPanel = GameObject.Find("blackPanel");
        _blackPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
        ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
        fadeManager.FadeIn(0f, Color.black, () =>
        {
        });
        FileController<SaveData>.save(Global.saveData);
        _backReview.SetActive(true);
        yield return new WaitForSeconds(1f);

        if (Global.saveData.PlayerSelect == 0)
        {
            GameObject _ImageCollapsedBrave = GameObject.Find("ImageCollapsed");
            _ImageCollapsedBrave.GetComponent<Image>().sprite = GameObject.Find("ReviewMgr").GetComponent<ReviewMgr>().sprBrave;
        }
        else
        {
            GameObject _ImageCollapsedMage = GameObject.Find("ImageCollapsed");
            _ImageCollapsedMage.GetComponent<Image>().sprite = GameObject.Find("ReviewMgr").GetComponent<ReviewMgr>().sprMage;
        }

        GameObject _TextDist = GameObject.Find("TextDistReview");
        _TextDist.GetComponent<Text>().text = string.Format("DIST: {0}km", Mathf.Round(Global.saveData.DistanceRec));

        GameObject _TextTime = GameObject.Find("TextTimeReview");
        _TextTime.GetComponent<Text>().text = string.Format("TIME: {0}s", Mathf.Round(Global.saveData.TimeRec));

        GameMgr._state = GameMgr.eState.GameoverReview;
        Global.ReviewBackFlag = true;
        Global.Pause();
        _backReview.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
    /// <summary>
    /// Game-over pattern 1, filled the same way as ReviewWindow but with the continue window's own
    /// objects and ContinueBackFlag.
    /// </summary>
    private IEnumerator ContinueWindow()
    {
        GameObject _blackPanel = GameObject.Find("blackPanel");
        _blackPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
        ScreenFadeManager fadeManager = ScreenFadeManager.Instance;
        fadeManager.FadeIn(0f, Color.black, () =>
        {
        });
        FileController<SaveData>.save(Global.saveData);
        _backContinue.SetActive(true);
        yield return new WaitForSeconds(1f);

        if (Global.saveData.PlayerSelect == 0)
        {
            GameObject _ImageCollapsedBrave = GameObject.Find("ImageCollapsedContinue");
            _ImageCollapsedBrave.GetComponent<Image>().sprite = GameObject.Find("ContinueMgr").GetComponent<ContinueMgr>().sprBrave;
        }
        else
        {
            GameObject _ImageCollapsedMage = GameObject.Find("ImageCollapsedContinue");
            _ImageCollapsedMage.GetComponent<Image>().sprite = GameObject.Find("ContinueMgr").GetComponent<ContinueMgr>().sprMage;
        }

        GameObject _TextDist = GameObject.Find("TextDistContinue");
        _TextDist.GetComponent<Text>().text = string.Format("DIST: {0}km", Mathf.Round(Global.saveData.DistanceRec));

        GameObject _TextTime = GameObject.Find("TextTimeContinue");
        _TextTime.GetComponent<Text>().text = string.Format("TIME: {0}s", Mathf.Round(Global.saveData.TimeRec));

        GameMgr._state = GameMgr.eState.GameoverContinue;
        Global.ContinueBackFlag = true;
        Global.Pause();
        _backContinue.transform.localPosition = new Vector3(0f, 0f, 0f);
    }
    /// <summary>
    /// Fallback after ten seconds: it moves on to the fade-in only if the phase is still
    /// GameoverWaiting.
    /// </summary>
    private IEnumerator Interstitial10()
    {
        yield return new WaitForSeconds(10f);

        if (GameMgr._state == GameMgr.eState.GameoverWaiting)
        {
            GameMgr._state = GameMgr.eState.GameoverFadeIn;
        }
    }

    /// <summary>
    /// Same fallback for the ending, from CongratulationsWaiting to CongratulationsFadeIn.
    /// </summary>
    private IEnumerator Interstitial10_Congratulations()
    {
        yield return new WaitForSeconds(10f);

        if (GameMgr._state == GameMgr.eState.CongratulationsWaiting)
        {
            GameMgr._state = GameMgr.eState.CongratulationsFadeIn;
        }
    }

    /// <summary>
    /// Static entry point. Any ending wait or fade-in phase continues to CongratulationsFadeIn, and
    /// every other phase is sent to GameoverFadeIn.
    /// </summary>
    public static void InterAdClosed()
    {
        if (GameMgr._state == GameMgr.eState.CongratulationsWait || GameMgr._state == GameMgr.eState.CongratulationsWaiting || GameMgr._state == GameMgr.eState.CongratulationsFadeIn)
        {
            GameMgr._state = GameMgr.eState.CongratulationsFadeIn;
        }
        else
        {
            GameMgr._state = GameMgr.eState.GameoverFadeIn;
        }
    }

    /// <summary>
    /// Callback for the Escape box (ID 1). YES_OK fades the music and saves and quits, and NO
    /// closes the box after the button delay. tomeiPanel moves on first, and GoToClose moves it
    /// away again.
    /// </summary>
    public void MsgBoxMethod(int id, DialogResult btn)
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Singleton<SoundPlayer>.instance.playSE("se_click");

        Debug.Log(("Message ID: " + id + " Button: " + btn));

        if (btn == DialogResult.YES_OK)
        {
            Singleton<SoundPlayer>.instance.stopBGM(0.4f);
            StartCoroutine(GoToSaveExit());
        }
        else if (btn == DialogResult.NO)
        {
            StartCoroutine(GoToClose());
        }
    }

    /// <summary>
    /// Closes the Escape box without an answer, through the same delayed path as NO.
    /// </summary>
    public void MsgBoxMethodClose()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        StartCoroutine(GoToClose());
    }

    /// <summary>
    /// The save is written after the loading indicator and the button delay. Application.Quit has
    /// no effect in the editor, so there the scene stays on the black panel.
    /// </summary>
    private IEnumerator GoToSaveExit()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvasCenter();
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        FileController<SaveData>.save(Global.saveData);
        print("data saved.");

        GameObject _blackPanel = GameObject.Find("blackPanel");
        _blackPanel.transform.localPosition = new Vector3(0f, 0f, 0f);

        Application.Quit();//End Game
    }

    /// <summary>
    /// After the button delay it closes the box, clears MsgBoxBackFlag, releases tomeiPanel,
    /// resumes, and re-enables the menu button that opening the dialog relied on.
    /// </summary>
    private IEnumerator GoToClose()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        MsgBox.Close();
        Global.MsgBoxBackFlag = false;
        GameObject _backMsgBox = GameObject.Find("backMsgBox");
        _backMsgBox.transform.localPosition = new Vector3(10000f, 0f, 0f);

        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
        Global.Resume();

        ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonMenu");
        _buttonObj.Enabled = true;
    }

    /// <summary>
    /// Like GoToClose, but it leaves the message box itself alone.
    /// </summary>
    private IEnumerator GoToCloseAdfuri()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        Global.MsgBoxBackFlag = false;

        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
        Global.Resume();

        ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonMenu");
        _buttonObj.Enabled = true;
    }

    private bool IsWaveClear()
    {
        return false;
    }

    /// <summary>
    /// Opens the shop. tomeiPanel moves on and ShopBackFlag is set, which also blocks the Escape
    /// dialog, and the game pauses. Holding 100 coins or more clears the shop tutorial flag.
    /// </summary>
    public void OnClickShop()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Global.ShopBackFlag = true;
        Global.Pause();
        if (Global.saveData.Coin >= 100)
        {
            Global.saveData.TutorialFlagShop = false;
        }
        StartCoroutine(GoToShop());
    }

    /// <summary>
    /// Activates the shop window and waits one frame so its children exist. It then prices the
    /// three purchases and sets their labels and buttons, and after the button delay shows the
    /// window and releases tomeiPanel.
    /// </summary>
    private IEnumerator GoToShop()
    {
        _backShop.SetActive(true);

        yield return new WaitForEndOfFrame();

        //コイン
        float _levelPow = Global.GetLevelPow();

        // The price divides by charisma as a percentage, with charisma capped at 400. With level
        // power 8 and charisma 200, a potion costs round(800 / 2) = 400 coins; at the cap it is a
        // quarter of level power × 100.
        float _cha;
        if (Global.saveData.PlayerSelect == 0)
        {
            _cha = Global.GetPlayerCha();
        }
        else
        {
            _cha = Global.GetPlayerMageCha();
        }
        if (_cha > 400f)
        {
            _cha = 400f;
        }

        float _hpPotionCoin = _levelPow * 100f;
        _hpPotionCoin = Mathf.Round(_hpPotionCoin / (_cha / 100f));
        float _rate;
        // At level power 4096 and above, when the wallet holds over 100 times the price, the price
        // and the effect are multiplied by rate = ceil(coins / 100 / price). One purchase then
        // costs about 1% of the wallet or more: price 4000 with 1,000,000 coins gives rate 3 and a
        // price of 12000. ShopMgr receives the same rate.
        if (4096f <= _levelPow && Global.saveData.Coin / _hpPotionCoin > 100f)
        {
            _rate = Mathf.Ceil(Global.saveData.Coin / 100f / _hpPotionCoin);
            _hpPotionCoin = _hpPotionCoin * _rate;
        }
        else
        {
            _rate = 1f;
        }
        GameObject.Find("ShopMgr").GetComponent<ShopMgr>().rate = _rate;

        TextObj _txtHpPotionCoin = GameObject.Find("TextHpPotionCoin").GetComponent<TextObj>();
        _txtHpPotionCoin.SetLabelFormat("{0}c", _hpPotionCoin);
        ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonBuyHpPotion");
        // The 0.5 margin accepts a wallet that falls short of the price only through rounding.
        if (Global.saveData.Coin < _hpPotionCoin - 0.5f)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_buy");
        }
        TextObj _txtHpPotionEffect = GameObject.Find("TextHpPotionEffect").GetComponent<TextObj>();
        // Preview: the current maximum HP, then (stored max + level power × 5 × rate) raised 5%
        // per level of the character's HP miracle item.
        if (Global.saveData.PlayerSelect == 0)
        {
            _txtHpPotionEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerHpMax()),
                                                                  Mathf.Round((Global.saveData.PlayerHpMax + _levelPow * 5f * _rate) * (1f + 0.05f * Global.saveData.MiracleItemLV[14])));
        }
        else
        {
            _txtHpPotionEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageHpMax()),
Mathf.Round((Global.saveData.PlayerMageHpMax + _levelPow * 5f * _rate) * (1f + 0.05f * Global.saveData.MiracleItemLVMage14)));
        }

        //武器
        float _weaponCoin = _levelPow * 100f;
        // The weapon and shoes are priced exactly like the potion, including the bulk rate, so all
        // three buttons share one price.
        _weaponCoin = Mathf.Round(_weaponCoin / (_cha / 100f));
        _weaponCoin = _weaponCoin * _rate;

        TextObj _txtWeaponCoin = GameObject.Find("TextWeaponCoin").GetComponent<TextObj>();
        _txtWeaponCoin.SetLabelFormat("{0}c", _weaponCoin);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonBuyWeapon");
        if (Global.saveData.Coin < _weaponCoin - 0.5f)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_buy");
        }
        TextObj _txtWeaponEffect = GameObject.Find("TextWeaponEffect").GetComponent<TextObj>();
        if (Global.saveData.PlayerSelect == 0)
        {
            MyCanvas.Find<Image>("ImageWeaponShop").sprite = GameObject.Find("ShopMgr").GetComponent<ShopMgr>().sprBraveStr;
            _txtWeaponEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerStr()),
                                                                Mathf.Round(Global.GetPlayerStr2(_levelPow * 5f * _rate)));
        }
        else
        {
            MyCanvas.Find<Image>("ImageWeaponShop").sprite = GameObject.Find("ShopMgr").GetComponent<ShopMgr>().sprMageStr;
            _txtWeaponEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageStr()),
                                                                Mathf.Round(Global.GetPlayerMageStr2(_levelPow * 5f * _rate)));
        }

        //速度
        float _shoesCoin = _levelPow * 100f;
        _shoesCoin = Mathf.Round(_shoesCoin / (_cha / 100f));
        _shoesCoin = _shoesCoin * _rate;

        TextObj _txtShoesCoin = GameObject.Find("TextShoesCoin").GetComponent<TextObj>();
        _txtShoesCoin.SetLabelFormat("{0}c", _shoesCoin);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonBuyShoes");
        if (Global.saveData.Coin < _shoesCoin - 0.5f)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_buy");
        }
        TextObj _txtShoesEffect = GameObject.Find("TextShoesEffect").GetComponent<TextObj>();
        if (Global.saveData.PlayerSelect == 0)
        {
            // Speeds of 10,000,000 or more are shown in the 0.##E+0 format, for example 12,345,678
            // as 1.23E+7.
            if (Global.GetPlayerSpd2(_levelPow * 5f * _rate) >= 10000000f)
            {
                _txtShoesEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerSpd()).ToString("0.##E+0"), Mathf.Round(Global.GetPlayerSpd2(_levelPow * 5f * _rate)).ToString("0.##E+0"));
            }
            else
            {
                _txtShoesEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerSpd()), Mathf.Round(Global.GetPlayerSpd2(_levelPow * 5f * _rate)));
            }
        }
        else
        {
            if (Global.GetPlayerMageSpd2(_levelPow * 5f * _rate) >= 10000000f)
            {
                _txtShoesEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageSpd()).ToString("0.##E+0"), Mathf.Round(Global.GetPlayerMageSpd2(_levelPow * 5f * _rate)).ToString("0.##E+0"));
            }
            else
            {
                _txtShoesEffect.SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageSpd()), Mathf.Round(Global.GetPlayerMageSpd2(_levelPow * 5f * _rate)));
            }
        }

        // The window is moved on-screen only after the button delay.
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        _backShop.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Opens the skill page of the selected character after pausing. Holding 100 XP or more clears
    /// the skill tutorial flag.
    /// </summary>
    public void OnClickSkill()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Global.SkillBackFlag = true;
        Global.Pause();
        if (Global.saveData.XP >= 100)
        {
            Global.saveData.TutorialFlagSkill = false;
        }

        if (Global.saveData.PlayerSelect == 0)
        {
            StartCoroutine(GoToSkill());
        }
        else
        {
            StartCoroutine(GoToSkillMage());
        }
    }

    /// <summary>
    /// Activates the skill window, waits one frame, prices all six skills and sets their buttons,
    /// then shows the window after the button delay.
    /// </summary>
    private IEnumerator GoToSkill()
    {
        _backSkill.SetActive(true);

        yield return new WaitForEndOfFrame();

        //XP
        float _levelPow = Global.GetLevelPow();

        // The XP price per unit of level power starts at 100 and drops by 4 per level of
        // MiracleItemLV[8], with a floor of 23. The floor is reached at item level 20; level 19
        // still gives 24.
        int _xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (_xpRate < 23)
        {
            _xpRate = 23;
        }

        float _bombXp = _levelPow * _xpRate;
        float _rate;
        // Same bulk rate as the shop, based on XP. Every skill on this page costs the same, and
        // each preview adds level power × rate levels.
        if (4096f <= _levelPow && Global.saveData.XP / _bombXp > 100f)
        {
            _rate = Mathf.Ceil(Global.saveData.XP / 100f / _bombXp);
            _bombXp = _bombXp * _rate;
        }
        else
        {
            _rate = 1f;
        }
        GameObject.Find("SkillMgr").GetComponent<SkillMgr>().rate = _rate;

        TextObj _txtBombXp = GameObject.Find("TextBombXp").GetComponent<TextObj>();
        _txtBombXp.SetLabelFormat("{0}xp", _bombXp);
        ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockBomb");
        // An unlocked skill relabels its button "LEVEL  UP" and shows its own sprite instead of
        // the locked one.
        if (Global.saveData.BombLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageBomb").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprBomb;
        }
        if (Global.saveData.XP < _bombXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtBombEffect = GameObject.Find("TextBombEffect").GetComponent<TextObj>();
        _txtBombEffect.SetLabelFormat("{0} >> {1}", Global.saveData.BombLV, Global.saveData.BombLV + _levelPow * _rate);

        float _dashXp = _levelPow * _xpRate * _rate;

        TextObj _txtDashXp = GameObject.Find("TextDashXp").GetComponent<TextObj>();
        _txtDashXp.SetLabelFormat("{0}xp", _dashXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockDash");
        if (Global.saveData.DashLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageDash").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprDash;
        }
        if (Global.saveData.XP < _dashXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtDashEffect = GameObject.Find("TextDashEffect").GetComponent<TextObj>();
        _txtDashEffect.SetLabelFormat("{0} >> {1}", Global.saveData.DashLV, Global.saveData.DashLV + _levelPow * _rate);

        float _criticalAttackXp = _levelPow * _xpRate * _rate;

        TextObj _txtCriticalAttackXp = GameObject.Find("TextCriticalAttackXp").GetComponent<TextObj>();
        _txtCriticalAttackXp.SetLabelFormat("{0}xp", _criticalAttackXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockCriticalAttack");
        if (Global.saveData.CriticalAttackLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageCriticalAttack").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprCriticalAttack;
        }
        if (Global.saveData.XP < _criticalAttackXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtCriticalAttackEffect = GameObject.Find("TextCriticalAttackEffect").GetComponent<TextObj>();
        _txtCriticalAttackEffect.SetLabelFormat("{0} >> {1}", Global.saveData.CriticalAttackLV, Global.saveData.CriticalAttackLV + _levelPow * _rate);

        float _berserkerShotXp = _levelPow * _xpRate * _rate;

        TextObj _txtBerserkerShotXp = GameObject.Find("TextBerserkerShotXp").GetComponent<TextObj>();
        _txtBerserkerShotXp.SetLabelFormat("{0}xp", _berserkerShotXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockBerserkerShot");
        if (Global.saveData.BerserkerShotLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageBerserkerShot").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprBerserkerShot;
        }
        if (Global.saveData.XP < _berserkerShotXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtBerserkerShotEffect = GameObject.Find("TextBerserkerShotEffect").GetComponent<TextObj>();
        _txtBerserkerShotEffect.SetLabelFormat("{0} >> {1}", Global.saveData.BerserkerShotLV, Global.saveData.BerserkerShotLV + _levelPow * _rate);

        float _warSongXp = _levelPow * _xpRate * _rate;

        TextObj _txtWarSongXp = GameObject.Find("TextWarSongXp").GetComponent<TextObj>();
        _txtWarSongXp.SetLabelFormat("{0}xp", _warSongXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockWarSong");
        if (Global.saveData.WarSongLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageWarSong").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprWarSong;
        }
        if (Global.saveData.XP < _warSongXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtWarSongEffect = GameObject.Find("TextWarSongEffect").GetComponent<TextObj>();
        _txtWarSongEffect.SetLabelFormat("{0} >> {1}", Global.saveData.WarSongLV, Global.saveData.WarSongLV + _levelPow * _rate);

        float _transformXp = _levelPow * _xpRate * _rate;
        TextObj _txtTransformXp = GameObject.Find("TextTransformXp").GetComponent<TextObj>();
        _txtTransformXp.SetLabelFormat("{0}xp", _transformXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockTransform");
        if (Global.saveData.TransformLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageTransform").sprite = GameObject.Find("SkillMgr").GetComponent<SkillMgr>().sprTransform;
        }
        if (Global.saveData.XP < _transformXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtTransformEffect = GameObject.Find("TextTransformEffect").GetComponent<TextObj>();
        _txtTransformEffect.SetLabelFormat("{0} >> {1}", Global.saveData.TransformLV, Global.saveData.TransformLV + _levelPow * _rate);

        yield return new WaitForSeconds(Global.BUTTON_TIME);

        _backSkill.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Version of GoToSkill for PlayerSelect 1. It prices from XPMage, applies the discount from
    /// MiracleItemLVMage33 and reports the rate to SkillMageMgr.
    /// </summary>
    private IEnumerator GoToSkillMage()
    {
        _backSkillMage.SetActive(true);

        yield return new WaitForEndOfFrame();

        //XP
        float _levelPow = Global.GetLevelPow();

        int _xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
        if (_xpRate < 23)
        {
            _xpRate = 23;
        }

        float _FireBallXp = _levelPow * _xpRate;
        float _rate;
        if (4096f <= _levelPow && Global.saveData.XPMage / _FireBallXp > 100f)
        {
            _rate = Mathf.Ceil(Global.saveData.XPMage / 100f / _FireBallXp);
            _FireBallXp = _FireBallXp * _rate;
        }
        else
        {
            _rate = 1f;
        }
        GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().rate = _rate;

        TextObj _txtFireBallXp = GameObject.Find("TextFireBallXp").GetComponent<TextObj>();
        _txtFireBallXp.SetLabelFormat("{0}xp", _FireBallXp);
        ButtonObj _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockFireBall");
        if (Global.saveData.FireBallLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageFireBall").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprFireBall;
        }
        if (Global.saveData.XPMage < _FireBallXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtFireBallEffect = GameObject.Find("TextFireBallEffect").GetComponent<TextObj>();
        _txtFireBallEffect.SetLabelFormat("{0} >> {1}", Global.saveData.FireBallLV, Global.saveData.FireBallLV + _levelPow * _rate);

        float _AvatarXp = _levelPow * _xpRate * _rate;

        TextObj _txtAvatarXp = GameObject.Find("TextAvatarXp").GetComponent<TextObj>();
        _txtAvatarXp.SetLabelFormat("{0}xp", _AvatarXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockAvatar");
        if (Global.saveData.AvatarLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageAvatar").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprAvatar;
        }
        if (Global.saveData.XPMage < _AvatarXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtAvatarEffect = GameObject.Find("TextAvatarEffect").GetComponent<TextObj>();
        _txtAvatarEffect.SetLabelFormat("{0} >> {1}", Global.saveData.AvatarLV, Global.saveData.AvatarLV + _levelPow * _rate);

        float _HiddenArtXp = _levelPow * _xpRate * _rate;

        TextObj _txtHiddenArtXp = GameObject.Find("TextHiddenArtXp").GetComponent<TextObj>();
        _txtHiddenArtXp.SetLabelFormat("{0}xp", _HiddenArtXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockHiddenArt");
        if (Global.saveData.HiddenArtLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageHiddenArt").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprHiddenArt;
        }
        if (Global.saveData.XPMage < _HiddenArtXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtHiddenArtEffect = GameObject.Find("TextHiddenArtEffect").GetComponent<TextObj>();
        _txtHiddenArtEffect.SetLabelFormat("{0} >> {1}", Global.saveData.HiddenArtLV, Global.saveData.HiddenArtLV + _levelPow * _rate);

        float _CoinMissileXp = _levelPow * _xpRate * _rate;

        TextObj _txtCoinMissileXp = GameObject.Find("TextCoinMissileXp").GetComponent<TextObj>();
        _txtCoinMissileXp.SetLabelFormat("{0}xp", _CoinMissileXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockCoinMissile");
        if (Global.saveData.CoinMissileLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageCoinMissile").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprCoinMissile;
        }
        if (Global.saveData.XPMage < _CoinMissileXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtCoinMissileEffect = GameObject.Find("TextCoinMissileEffect").GetComponent<TextObj>();
        _txtCoinMissileEffect.SetLabelFormat("{0} >> {1}", Global.saveData.CoinMissileLV, Global.saveData.CoinMissileLV + _levelPow * _rate);

        float _TeleportXp = _levelPow * _xpRate * _rate;
        TextObj _txtTeleportXp = GameObject.Find("TextTeleportXp").GetComponent<TextObj>();
        _txtTeleportXp.SetLabelFormat("{0}xp", _TeleportXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockTeleport");
        if (Global.saveData.TeleportLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageTeleport").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprTeleport;
        }
        if (Global.saveData.XPMage < _TeleportXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtTeleportEffect = GameObject.Find("TextTeleportEffect").GetComponent<TextObj>();
        _txtTeleportEffect.SetLabelFormat("{0} >> {1}", Global.saveData.TeleportLV, Global.saveData.TeleportLV + _levelPow * _rate);

        float _StealDiamondsXp = _levelPow * _xpRate * _rate;
        TextObj _txtStealDiamondsXp = GameObject.Find("TextStealDiamondsXp").GetComponent<TextObj>();
        _txtStealDiamondsXp.SetLabelFormat("{0}xp", _StealDiamondsXp);
        _buttonObj = MyCanvas.Find<ButtonObj>("ButtonUnlockStealDiamonds");
        if (Global.saveData.StealDiamondsLV > 0)
        {
            _buttonObj.FormatLabel("LEVEL  UP");
            MyCanvas.Find<Image>("ImageStealDiamonds").sprite = GameObject.Find("SkillMageMgr").GetComponent<SkillMageMgr>().sprStealDiamonds;
        }
        if (Global.saveData.XPMage < _StealDiamondsXp)
        {
            _buttonObj.Enabled = false;
        }
        else
        {
            _buttonObj.Enabled = true;
            _buttonObj.SetSeClick("se_skillLvUp");
        }
        TextObj _txtStealDiamondsEffect = GameObject.Find("TextStealDiamondsEffect").GetComponent<TextObj>();
        _txtStealDiamondsEffect.SetLabelFormat("{0} >> {1}", Global.saveData.StealDiamondsLV, Global.saveData.StealDiamondsLV + _levelPow * _rate);

        yield return new WaitForSeconds(Global.BUTTON_TIME);

        _backSkillMage.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Opens the miracle page of the selected character after pausing. Holding any diamonds clears
    /// the miracle tutorial flag.
    /// </summary>
    public void OnClickMiracle()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Global.MiracleBackFlag = true;
        Global.Pause();
        if (Global.saveData.Dia > 0)
        {
            Global.saveData.TutorialFlagMiracle = false;
        }

        if (Global.saveData.PlayerSelect == 0)
        {
            StartCoroutine(GoToMiracle());
        }
        else
        {
            StartCoroutine(GoToMiracleMage());
        }
    }

    /// <summary>
    /// Level-up needs the selected item unlocked and at least 2^level diamonds, with 0.5 allowed
    /// for rounding; level 5 needs 32. Buying the next item needs 2^count diamonds while fewer than
    /// 25 are unlocked; with 10 unlocked it needs 1024.
    /// </summary>
    private IEnumerator GoToMiracle()
    {
        _backMiracle.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (Global.saveData.MiracleItemLV[MiracleMgr.selMiracleNo] == 0)
        {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
        }
        else if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[MiracleMgr.selMiracleNo])) - 0.5f)
        {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = true;
        }

        if (MiracleMgr.unlockedMiracleItemNum >= 25)
        {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
        }
        else if (Global.saveData.Dia < Mathf.Pow(2, MiracleMgr.unlockedMiracleItemNum))
        {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = true;
        }

        yield return new WaitForSeconds(Global.BUTTON_TIME);

        GameObject _backMiracle4 = GameObject.Find("backMiracle");
        _backMiracle4.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Same checks for the PlayerSelect 1 items, read through Global.GetMiracleItemLVMage.
    /// </summary>
    private IEnumerator GoToMiracleMage()
    {
        _backMiracleMage.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (Global.GetMiracleItemLVMage(MiracleMageMgr.selMiracleNo) == 0)
        {
            GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
        }
        else if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.GetMiracleItemLVMage(MiracleMageMgr.selMiracleNo))) - 0.5f)
        {
            GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonLevelUpMage").GetComponent<ButtonObj>().Enabled = true;
        }

        if (MiracleMageMgr.unlockedMiracleItemNum >= 25)
        {
            GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
        }
        else if (Global.saveData.Dia < Mathf.Pow(2, MiracleMageMgr.unlockedMiracleItemNum))
        {
            GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonBuyNextItemMage").GetComponent<ButtonObj>().Enabled = true;
        }

        yield return new WaitForSeconds(Global.BUTTON_TIME);

        GameObject _backMiracleMage2 = GameObject.Find("backMiracleMage");
        _backMiracleMage2.transform.localPosition = new Vector3(0f, 0f, 0f);
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Opens the hero window after pausing; HeroBackFlag blocks the Escape dialog meanwhile.
    /// </summary>
    public void OnClickHero()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Global.HeroBackFlag = true;

        Global.Pause();
        StartCoroutine(GoToHero());
    }

    /// <summary>
    /// Once LVMage is above 0 the mage portrait is made fully opaque. After HeroMgr opens its
    /// window, the hero tutorial flag is set in that case.
    /// </summary>
    private IEnumerator GoToHero()
    {
        _backHero.SetActive(true);

        yield return new WaitForEndOfFrame();

        if (Global.saveData.LVMage > 0)
        {
            GameObject.Find("ImageMageSex").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }

        GameObject.Find("HeroMgr").GetComponent<HeroMgr>().openWindow();

        yield return new WaitForEndOfFrame();
        if (Global.saveData.LVMage > 0)
        {
            Global.saveData.TutorialFlagHero = true;
        }
    }

    /// <summary>
    /// Skill handlers share one shape. Each sets status 1, stores the effect and cooldown end times
    /// in the save as wall-clock DateTime values so they survive a restart, shows the countdown
    /// text, and then applies the skill.
    /// </summary>
    public void OnClickSkillBomb()
    {
        Global.saveData.BombStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.BombEffectSec));
        Global.saveData.BombEffectEndTime = _now + _span;

        GameObject _textBombEffectSec = GameObject.Find("ButtonSkillBomb").transform.Find("TextBombEffectSec").gameObject;
        GameObject _textBombEffectSec2 = GameObject.Find("ButtonSkillBomb").transform.Find("TextBombEffectSec").transform.Find("TextBombEffectSec2").gameObject;
        // TimeSpan.ToString gives hh:mm:ss for spans under a day, and fields 1 and 2 form the
        // mm:ss label. 90 seconds shows 01:30, while 3700 seconds (01:01:40) shows 01:40.
        string[] _str = _span.ToString().Split(':');
        _textBombEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textBombEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textBombEffectSec.SetActive(true);

        // The cooldown shrinks 5% per level of MiracleItemLV[6] and stops at 0 from level 20. A
        // 60-second cooldown at level 4 becomes 48 seconds.
        int _coolDownSec = Mathf.RoundToInt(Global.saveData.BombCoolDownSec * (Global.saveData.MiracleItemLV[6] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.BombCoolDownEndTime = _now + _span;

        // Shot size grows with level, from 0.75 and 0.375 at level 1. The caps of 3 and 7.5 are
        // reached at levels 113.5 and 713.5.
        float _sizeBefore = 0.75f * (1f + ((Global.saveData.BombLV - 1f) * 2f) / 75f);
        if (_sizeBefore > 3f)
        {
            _sizeBefore = 3f;
        }
        float _sizeAfter = 0.375f * (1f + ((Global.saveData.BombLV - 1f) * 2f) / 75f);
        if (_sizeAfter > 7.5f)
        {
            _sizeAfter = 7.5f;
        }

        // Eight shots at 45-degree steps cover a full circle around the player. Damage is level ×
        // 5, raised 5% per level of MiracleItemLV[5].
        float str = Global.saveData.BombLV * 5f * (1f + 0.05f * Global.saveData.MiracleItemLV[5]);
        Shot.Add(_playerController.X, _playerController.Y, 0f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 45f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 90f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 135f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 180f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 225f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 270f, 5f, str, 3, _sizeBefore, _sizeAfter);
        Shot.Add(_playerController.X, _playerController.Y, 315f, 5f, str, 3, _sizeBefore, _sizeAfter);

    }

    /// <summary>
    /// The effect lasts 5% longer per level of MiracleItemLV[3]. The sonic visual is shown, and
    /// while DashStatus is 1 Update slows the play clock and UpdateMain pins the cursor to the
    /// player.
    /// </summary>
    public void OnClickSkillDash()
    {
        Global.saveData.DashStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.DashEffectSec * (Global.saveData.MiracleItemLV[3] * 0.05f + 1f)));
        Global.saveData.DashEffectEndTime = _now + _span;

        GameObject _textDashEffectSec = GameObject.Find("ButtonSkillDash").transform.Find("TextDashEffectSec").gameObject;
        GameObject _textDashEffectSec2 = GameObject.Find("ButtonSkillDash").transform.Find("TextDashEffectSec").transform.Find("TextDashEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textDashEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textDashEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textDashEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.DashCoolDownSec * (Global.saveData.MiracleItemLV[4] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.DashCoolDownEndTime = _now + _span;

        _playerSonic.SetActive(true);
    }

    /// <summary>
    /// The orange aura is shown at once. The effect lengthens with MiracleItemLV[21], and the
    /// cooldown shrinks with MiracleItemLV[15].
    /// </summary>
    public void OnClickSkillCriticalAttack()
    {
        Global.saveData.CriticalAttackStatus = 1;

        _auraOrange.SetActive(true);

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.CriticalAttackEffectSec * (Global.saveData.MiracleItemLV[21] * 0.05f + 1f)));
        Global.saveData.CriticalAttackEffectEndTime = _now + _span;

        GameObject _textCriticalAttackEffectSec = GameObject.Find("ButtonSkillCriticalAttack").transform.Find("TextCriticalAttackEffectSec").gameObject;
        GameObject _textCriticalAttackEffectSec2 = GameObject.Find("ButtonSkillCriticalAttack").transform.Find("TextCriticalAttackEffectSec").transform.Find("TextCriticalAttackEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textCriticalAttackEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textCriticalAttackEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textCriticalAttackEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.CriticalAttackCoolDownSec * (Global.saveData.MiracleItemLV[15] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.CriticalAttackCoolDownEndTime = _now + _span;
    }
    /// <summary>
    /// A sword shot straight up. The character steps up first, and the shot's speed depends on
    /// whether dash is active.
    /// </summary>
    public void OnClickSkillBerserkerShot()
    {
        Global.saveData.BerserkerShotStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.BerserkerShotEffectSec));
        Global.saveData.BerserkerShotEffectEndTime = _now + _span;

        GameObject _textBerserkerShotEffectSec = GameObject.Find("ButtonSkillBerserkerShot").transform.Find("TextBerserkerShotEffectSec").gameObject;
        GameObject _textBerserkerShotEffectSec2 = GameObject.Find("ButtonSkillBerserkerShot").transform.Find("TextBerserkerShotEffectSec").transform.Find("TextBerserkerShotEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textBerserkerShotEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textBerserkerShotEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textBerserkerShotEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.BerserkerShotCoolDownSec * (Global.saveData.MiracleItemLV[19] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.BerserkerShotCoolDownEndTime = _now + _span;

        _playerController.WalkUp();

        // Both sizes start at 1 on level 1 and reach their caps, 3 and 2.5, at level 51.
        float _sizeBefore = 1f * (1f + ((Global.saveData.BerserkerShotLV - 1f) * 2f) / 50f);
        if (_sizeBefore > 3f)
        {
            _sizeBefore = 3f;
        }
        float _sizeAfter = 1f * (1f + ((Global.saveData.BerserkerShotLV - 1f) * 1.5f) / 50f);
        if (_sizeAfter > 2.5f)
        {
            _sizeAfter = 2.5f;
        }

        // Shot speed is 5 plus a hundredth of a dash bonus that is capped at 1000, so at most 15.
        // With dash active, DashLV 25 and GetPlayerSpd300 at 100, the bonus is 100 × (1 + 25 × 4 /
        // 50) = 300 and the speed is 8.
        float str = Global.saveData.BerserkerShotLV * 20f * (1f + 0.05f * Global.saveData.MiracleItemLV[23]);
        float sp = 5f;
        float stDash;
        if (Global.saveData.DashStatus == 1)
        {
            float _dashLv = Global.saveData.DashLV;
            if (_dashLv > 50f)
            {
                _dashLv = 50f;
            }
            stDash = Global.GetPlayerSpd300() * (1f + _dashLv * 4f / 50f);
        }
        else
        {
            stDash = 0f;
        }
        if (stDash > 1000f)
        {
            stDash = 1000f;
        }
        sp = sp + stDash / 100f;

        ShotSword.Add(_playerController.X, _playerController.Y, 90f, sp, str, 3, _sizeBefore, _sizeAfter);

    }

    /// <summary>
    /// Grows the PlayerSelect 0 character by 5% per level over 0.1 and tints the strength text
    /// green. GoToChangeBrave reapplies the tint while the status is 1.
    /// </summary>
    public void OnClickSkillWarSong()
    {
        Global.saveData.WarSongStatus = 1;
        _playerController.sizeChange(Global.saveData.WarSongLV * 0.05f + 1f, 0.1f);
        GameObject.Find("TextStr").GetComponent<Text>().color = new Color(0.302f, 0.992f, 0.471f);

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.WarSongEffectSec * (Global.saveData.MiracleItemLV[22] * 0.05f + 1f)));
        Global.saveData.WarSongEffectEndTime = _now + _span;

        GameObject _textWarSongEffectSec = GameObject.Find("ButtonSkillWarSong").transform.Find("TextWarSongEffectSec").gameObject;
        GameObject _textWarSongEffectSec2 = GameObject.Find("ButtonSkillWarSong").transform.Find("TextWarSongEffectSec").transform.Find("TextWarSongEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textWarSongEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textWarSongEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textWarSongEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.WarSongCoolDownSec * (Global.saveData.MiracleItemLV[16] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.WarSongCoolDownEndTime = _now + _span;
    }

    /// <summary>
    /// Shows the purple aura. The effect lengthens with MiracleItemLV[20], and the cooldown shrinks
    /// with MiracleItemLV[18].
    /// </summary>
    public void OnClickSkillTransform()
    {
        Global.saveData.TransformStatus = 1;

        _auraPurple.SetActive(true);

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.TransformEffectSec * (Global.saveData.MiracleItemLV[20] * 0.05f + 1f)));
        Global.saveData.TransformEffectEndTime = _now + _span;

        GameObject _textTransformEffectSec = GameObject.Find("ButtonSkillTransform").transform.Find("TextTransformEffectSec").gameObject;
        GameObject _textTransformEffectSec2 = GameObject.Find("ButtonSkillTransform").transform.Find("TextTransformEffectSec").transform.Find("TextTransformEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textTransformEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textTransformEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textTransformEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.TransformCoolDownSec * (Global.saveData.MiracleItemLV[18] * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.TransformCoolDownEndTime = _now + _span;
    }

    /// <summary>
    /// The fireballs are launched by a coroutine so they can be spaced out. The cooldown is cut by
    /// MiracleItemLVMage35.
    /// </summary>
    public void OnClickSkillFireBall()
    {
        Global.saveData.FireBallStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.FireBallEffectSec));
        Global.saveData.FireBallEffectEndTime = _now + _span;

        GameObject _textFireBallEffectSec = GameObject.Find("ButtonSkillFireBall").transform.Find("TextFireBallEffectSec").gameObject;
        GameObject _textFireBallEffectSec2 = GameObject.Find("ButtonSkillFireBall").transform.Find("TextFireBallEffectSec").transform.Find("TextFireBallEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textFireBallEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textFireBallEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textFireBallEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.FireBallCoolDownSec * (Global.saveData.MiracleItemLVMage35 * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.FireBallCoolDownEndTime = _now + _span;

        _playerMageController.WalkUp();

        StartCoroutine(GoFireBallShot());
    }

    /// <summary>
    /// The number of balls is int(1 + 2 × (level - 1) / 1500), capped at 16: level 1 fires 1, level
    /// 751 fires 2 and level 11251 reaches 16. Range and scale use the same growth, capped at 3 and
    /// 2.5.
    /// </summary>
    private IEnumerator GoFireBallShot()
    {
        float _range = 1f * (1f + ((Global.saveData.FireBallLV - 1f) * 2f) / 1500f);
        if (_range > 3f)
        {
            _range = 3f;
        }
        float _scale = 1f * (1f + ((Global.saveData.FireBallLV - 1f) * 1.5f) / 1500f);
        if (_scale > 2.5f)
        {
            _scale = 2.5f;
        }

        float _pow = Global.saveData.FireBallLV * 2f * (1f + 0.05f * Global.saveData.MiracleItemLVMage34);
        float _kazuF = 1f * (1f + ((Global.saveData.FireBallLV - 1f) * 2f) / 1500f);
        if (_kazuF > 16f)
        {
            _kazuF = 16f;
        }
        int _kazu = (int)_kazuF;
        float _dir = 90f;
        float _dirRightUp = 90f;
        float _dirLeftUp = 90f;

        // The first ball goes straight up, and each later one is aimed within ±2 × (i + 1) degrees
        // of 90, so the spread widens. Balls take on the mage's vertical velocity, and active
        // avatars fire one each alongside. The loop waits 0.1 seconds between balls and holds
        // while the game is paused.
        for (int i = 0; i < _kazu; i++)
        {
            Singleton<SoundPlayer>.instance.playSE("se_skillFireBall");
            ShotFireBall.Add(_playerMageController.X, _playerMageController.Y, _dir, 5f + _playerMageController.RigidBody.velocity.y, _pow, 3, _range, _scale);
            _dir = 90f + UnityEngine.Random.Range(-2f*(i+1), 2f * (i + 1));
            if (Global.saveData.AvatarStatus == 1)
            {
                GameObject _avatarRightUp = _playerMage.transform.Find("AvatarMageRightUp").gameObject;
                GameObject _avatarLeftUp = _playerMage.transform.Find("AvatarMageLeftUp").gameObject;

                ShotFireBall.Add(_avatarRightUp.transform.position.x, _avatarRightUp.transform.position.y, _dirRightUp, 5f + _playerMageController.RigidBody.velocity.y, _pow, 3, _range, _scale);
                ShotFireBall.Add(_avatarLeftUp.transform.position.x, _avatarLeftUp.transform.position.y, _dirLeftUp, 5f + _playerMageController.RigidBody.velocity.y, _pow, 3, _range, _scale);
                _dirRightUp = 90f + UnityEngine.Random.Range(-2f * (i + 1), 2f * (i + 1));
                _dirLeftUp = 90f + UnityEngine.Random.Range(-2f * (i + 1), 2f * (i + 1));
            }
            yield return new WaitForSeconds(0.1f);
            while (Global.PauseFlag == true)
            {
                yield return new WaitForSeconds(0.02f);
            }
        }

    }

    /// <summary>
    /// The effect lengthens with MiracleItemLVMage41 and the cooldown shrinks with
    /// MiracleItemLVMage42. AvatarMageRateOn is then called on the mage controller.
    /// </summary>
    public void OnClickSkillAvatar()
    {
        Global.saveData.AvatarStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.AvatarEffectSec * (Global.saveData.MiracleItemLVMage41 * 0.05f + 1f)));
        Global.saveData.AvatarEffectEndTime = _now + _span;

        GameObject _textAvatarEffectSec = GameObject.Find("ButtonSkillAvatar").transform.Find("TextAvatarEffectSec").gameObject;
        GameObject _textAvatarEffectSec2 = GameObject.Find("ButtonSkillAvatar").transform.Find("TextAvatarEffectSec").transform.Find("TextAvatarEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textAvatarEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textAvatarEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textAvatarEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.AvatarCoolDownSec * (Global.saveData.MiracleItemLVMage42 * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.AvatarCoolDownEndTime = _now + _span;

        _playerMageController.AvatarMageRateOn();

    }

    /// <summary>
    /// The effect bonus is 5% per level of MiracleItemLVMage43, capped at 77%. The cooldown cut is
    /// 5% per level of MiracleItemLVMage44, capped at 87%, so the cooldown never drops below 13% of
    /// its base.
    /// </summary>
    public void OnClickSkillHiddenArt()
    {
        Global.saveData.HiddenArtStatus = 1;
        _playerMageController.HiddenArtOn();

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        float _HiddenArtEffectSec;
        if (Global.saveData.MiracleItemLVMage43 * 0.05f > 0.77f)
        {
            _HiddenArtEffectSec = 0.77f;
        }
        else
        {
            _HiddenArtEffectSec = Global.saveData.MiracleItemLVMage43 * 0.05f;
        }
        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.HiddenArtEffectSec * (_HiddenArtEffectSec + 1f)));
        Global.saveData.HiddenArtEffectEndTime = _now + _span;

        GameObject _textHiddenArtEffectSec = GameObject.Find("ButtonSkillHiddenArt").transform.Find("TextHiddenArtEffectSec").gameObject;
        GameObject _textHiddenArtEffectSec2 = GameObject.Find("ButtonSkillHiddenArt").transform.Find("TextHiddenArtEffectSec").transform.Find("TextHiddenArtEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textHiddenArtEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textHiddenArtEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textHiddenArtEffectSec.SetActive(true);

        float _x;
        if (Global.saveData.MiracleItemLVMage44 * -0.05f < -0.87f)
        {
            _x = -0.87f;
        }
        else
        {
            _x = Global.saveData.MiracleItemLVMage44 * -0.05f;
        }
        int _coolDownSec = Mathf.RoundToInt(Global.saveData.HiddenArtCoolDownSec * (_x + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.HiddenArtCoolDownEndTime = _now + _span;

    }

    /// <summary>
    /// Damage is the level plus the whole wallet, computed before any coins are spent. The shot
    /// then costs a fifth of the wallet, at least 1: with 1000 coins at level 10, damage is 1010
    /// and 200 coins are used. The later size grows with the wallet and reaches 2.5 at 300,000
    /// coins. With an empty wallet only the timers are set.
    /// </summary>
    public void OnClickSkillCoinMissile()
    {
        Global.saveData.CoinMissileStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.CoinMissileEffectSec));
        Global.saveData.CoinMissileEffectEndTime = _now + _span;

        GameObject _textCoinMissileEffectSec = GameObject.Find("ButtonSkillCoinMissile").transform.Find("TextCoinMissileEffectSec").gameObject;
        GameObject _textCoinMissileEffectSec2 = GameObject.Find("ButtonSkillCoinMissile").transform.Find("TextCoinMissileEffectSec").transform.Find("TextCoinMissileEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textCoinMissileEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textCoinMissileEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textCoinMissileEffectSec.SetActive(true);

        int _coolDownSec = Mathf.RoundToInt(Global.saveData.CoinMissileCoolDownSec * (Global.saveData.MiracleItemLVMage51 * -0.05f + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.CoinMissileCoolDownEndTime = _now + _span;

        _playerMageController.WalkUp();

        float _sizeBefore = 1f * (1f + ((Global.saveData.CoinMissileLV - 1f) * 2f) / 50f);
        if (_sizeBefore > 3f)
        {
            _sizeBefore = 3f;
        }
        float _sizeAfter = 1f * (1f + (Global.saveData.Coin) / 200000f);
        if (_sizeAfter > 2.5f)
        {
            _sizeAfter = 2.5f;
        }

        float _str2 = (Global.saveData.CoinMissileLV + Global.saveData.Coin) * 1f * (1f + 0.05f * Global.saveData.MiracleItemLVMage45);
        float _sp = 5f;

        if (Global.saveData.Coin > 0)
        {
            float _useCoin = Global.saveData.Coin / 5f;
            if (_useCoin < 1f)
            {
                _useCoin = 1f;
            }
            Global.UseCoin(_useCoin);
            ShotCoin.Add(_playerMageController.X, _playerMageController.Y, 90f, _sp, _str2, 3, _sizeBefore, _sizeAfter);

            if (Global.saveData.AvatarStatus == 1)
            {
                GameObject _avatarRightUp = _playerMage.transform.Find("AvatarMageRightUp").gameObject;
                GameObject _avatarLeftUp = _playerMage.transform.Find("AvatarMageLeftUp").gameObject;

                ShotCoin.Add(_avatarRightUp.transform.position.x, _avatarRightUp.transform.position.y, 90f, _sp, _str2, 3, _sizeBefore, _sizeAfter);
                ShotCoin.Add(_avatarLeftUp.transform.position.x, _avatarLeftUp.transform.position.y, 90f, _sp, _str2, 3, _sizeBefore, _sizeAfter);
            }
        }

    }

    /// <summary>
    /// Starts the teleport phases, which FixedUpdate continues from TeleportFadeOut. tomeiPanel is
    /// raised and the cursor parked first. The cooldown cut from MiracleItemLVMage53 is capped at
    /// 87%.
    /// </summary>
    public void OnClickSkillTeleport()
    {
        Global.TomeiPanelOn();

        Token upgradeCursor = GameObject.Find("Cursor").GetComponent<Cursor>();
        upgradeCursor.X = 10000f;

        GameMgr._state = GameMgr.eState.TeleportFadeOut;

        Global.saveData.TeleportStatus = 1;

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.TeleportEffectSec));
        Global.saveData.TeleportEffectEndTime = _now + _span;

        GameObject _textTeleportEffectSec = GameObject.Find("ButtonSkillTeleport").transform.Find("TextTeleportEffectSec").gameObject;
        GameObject _textTeleportEffectSec2 = GameObject.Find("ButtonSkillTeleport").transform.Find("TextTeleportEffectSec").transform.Find("TextTeleportEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textTeleportEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textTeleportEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textTeleportEffectSec.SetActive(true);

        int _coolDownSec;
        float _x;
        if (Global.saveData.MiracleItemLVMage53 * -0.05f < -0.87f)
        {
            _x = -0.87f;
        }
        else
        {
            _x = Global.saveData.MiracleItemLVMage53 * -0.05f;
        }
        _coolDownSec = Mathf.RoundToInt(Global.saveData.TeleportCoolDownSec * (_x + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.TeleportCoolDownEndTime = _now + _span;

    }

    /// <summary>
    /// Shows the blue aura. The effect bonus from MiracleItemLVMage54 is capped at 77%, and the
    /// cooldown cut from MiracleItemLVMage55 at 43%.
    /// </summary>
    public void OnClickSkillStealDiamonds()
    {
        Global.saveData.StealDiamondsStatus = 1;

        _auraBlue.SetActive(true);

        TimeSpan _span;
        DateTime _now = DateTime.Now;

        float _StealDiamondsEffectSec;
        if (Global.saveData.MiracleItemLVMage54 * 0.05f > 0.77f)
        {
            _StealDiamondsEffectSec = 0.77f;
        }
        else
        {
            _StealDiamondsEffectSec = Global.saveData.MiracleItemLVMage54 * 0.05f;
        }
        _span = new TimeSpan(0, 0, Mathf.RoundToInt(Global.saveData.StealDiamondsEffectSec * (_StealDiamondsEffectSec + 1f)));
        Global.saveData.StealDiamondsEffectEndTime = _now + _span;

        GameObject _textStealDiamondsEffectSec = GameObject.Find("ButtonSkillStealDiamonds").transform.Find("TextStealDiamondsEffectSec").gameObject;
        GameObject _textStealDiamondsEffectSec2 = GameObject.Find("ButtonSkillStealDiamonds").transform.Find("TextStealDiamondsEffectSec").transform.Find("TextStealDiamondsEffectSec2").gameObject;
        string[] _str = _span.ToString().Split(':');
        _textStealDiamondsEffectSec.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textStealDiamondsEffectSec2.GetComponent<Text>().text = _str[1] + ":" + _str[2];
        _textStealDiamondsEffectSec.SetActive(true);

        float _x;
        if (Global.saveData.MiracleItemLVMage55 * -0.05f < -0.43f)
        {
            _x = -0.43f;
        }
        else
        {
            _x = Global.saveData.MiracleItemLVMage55 * -0.05f;
        }
        int _coolDownSec = Mathf.RoundToInt(Global.saveData.StealDiamondsCoolDownSec * (_x + 1f));
        if (_coolDownSec < 0)
        {
            _coolDownSec = 0;
        }

        _span = new TimeSpan(0, 0, _coolDownSec);
        Global.saveData.StealDiamondsCoolDownEndTime = _now + _span;
    }

    public void OnClickSkip()
    {
        StartCoroutine(GoClickSkip());
    }

    /// <summary>
    /// Setting the timer to -1 lets the next Update end the ending exactly as the timeout would.
    /// The button is re-enabled while it is parked, ready for the next ending.
    /// </summary>
    private IEnumerator GoClickSkip()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        GameObject _buttonSkip = GameObject.Find("ButtonSkip");
        _buttonSkip.transform.localPosition = new Vector3(10000f, -400f, 0f);
        _buttonSkip.GetComponent<ButtonObj>().Enabled = true;

        _tWaitCongratulations = -1f;
    }

    public void OnClickSkipDemo()
    {
        StartCoroutine(GoClickSkipDemo());
    }

    /// <summary>
    /// Stops the demo tweens, hides both figures and runs a 0.2-second camera move ending in
    /// completeScrollUp, the same exit the demo uses when it runs to the end.
    /// </summary>
    private IEnumerator GoClickSkipDemo()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);

        GameObject _buttonSkipDemo = GameObject.Find("ButtonSkipDemo");
        _buttonSkipDemo.transform.localPosition = new Vector3(10000f, -400f, 0f);
        _buttonSkipDemo.GetComponent<ButtonObj>().Enabled = true;
        GameObject _satanDemo = GameObject.Find("SatanDemo");
        if (_satanDemo != null)
        {
            iTween.Stop(_satanDemo, "move");
            _satanDemo.SetActive(false);
        }
        GameObject _princessDemo = GameObject.Find("PrincessDemo");
        if (_princessDemo != null)
        {
            iTween.Stop(_princessDemo, "move");
        }

        _princessDemoController.gameObject.SetActive(false);
        iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", new Vector3(Camera.main.gameObject.transform.position.x, 0f, Camera.main.gameObject.transform.position.z),
            "time", 0.2f, "oncomplete", "completeScrollUp", "oncompletetarget", gameObject, "easeType", "linear"));

        _stateDemo = eStateDemo.ScrollUpWait;
    }

    /// <summary>
    /// Pays the production cost, places a tower at the cursor and selects it right away so the
    /// upgrade controls apply to it.
    /// </summary>
    public void OnClickBuy()
    {
        int _cost = Cost.TowerProduction();
        Global.UseCoin(_cost);
        Tower.Add(_cursor.X, _cursor.Y);

        _cursor.SetSelObj();
        _selObj = _cursor.SelObj;
        _selTower = _selObj.GetComponent<Tower>();
    }

    /// <summary>
    /// The three upgrade buttons only pass their type to ExecUpgrade.
    /// </summary>
    public void OnClickRange()
    {
        ExecUpgrade(Tower.eUpgrade.Range);
    }

    public void OnClickFirerate()
    {
        ExecUpgrade(Tower.eUpgrade.Firerate);
    }

    public void OnClickPower()
    {
        ExecUpgrade(Tower.eUpgrade.Power);
    }

    /// <summary>
    /// Locks input with tomeiPanel, fades the music and returns to the title after the button
    /// delay.
    /// </summary>
    public void OnClickTitle()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        StartCoroutine(GoToTitle());
    }

    private IEnumerator GoToTitle()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        SceneManager.LoadScene("Title"); //タイトルへ戻る
    }

    public void OnClickNextStage()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Global.saveData.TutorialFlag = false;
        StartCoroutine(GoToNextStage());
    }

    /// <summary>
    /// At or beyond FINAL_STAGE the title is loaded. Otherwise Global advances the stage and Main
    /// is reloaded, and its Awake and Start rebuild the scene.
    /// </summary>
    private IEnumerator GoToNextStage()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        Global.saveData.TutorialFlag = false;
        FileController<SaveData>.save(Global.saveData);

        if (Global.Stage >= Global.FINAL_STAGE)
        {
            SceneManager.LoadScene("Title");//一応タイトルへ飛ばす
        }
        else
        {
            Global.NextStage();
            SceneManager.LoadScene("Main");
        }
    }

    /// <summary>
    /// Pressing ButtonFastSpeed returns to a time scale of 1 and, after the button delay, shows
    /// ButtonNormalSpeed in its place; OnClickNormalSpeed does the reverse with
    /// Global.HAYAOKURI_SPEED. The newly shown button is re-enabled and its scale reset one frame
    /// after it is activated.
    /// </summary>
    public void OnClickFastSpeed()
    {
        Time.timeScale = 1f;
        StartCoroutine(GoToFastSpeed());
    }
    private IEnumerator GoToFastSpeed()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        MyCanvas.SetActive("ButtonFastSpeed", false);
        MyCanvas.SetActive("ButtonNormalSpeed", true);
        yield return new WaitForEndOfFrame();
        MyCanvas.Find<ButtonObj>("ButtonNormalSpeed").Enabled = true;
        MyCanvas.Find<ButtonObj>("ButtonNormalSpeed").transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void OnClickNormalSpeed()
    {
        Time.timeScale = Global.HAYAOKURI_SPEED;
        StartCoroutine(GoToNormalSpeed());
    }
    private IEnumerator GoToNormalSpeed()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        MyCanvas.SetActive("ButtonNormalSpeed", false);
        MyCanvas.SetActive("ButtonFastSpeed", true);
        yield return new WaitForEndOfFrame();
        MyCanvas.Find<ButtonObj>("ButtonFastSpeed").Enabled = true;
        MyCanvas.Find<ButtonObj>("ButtonFastSpeed").transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnClickNextLevel()
    {
        GameObject _tomeiPanel = GameObject.Find("tomeiPanel");
        _tomeiPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        Singleton<SoundPlayer>.instance.stopBGM(0.4f);
        Global.saveData.TutorialFlag = false;
        StartCoroutine(GoToNextLevel());

    }
    /// <summary>
    /// The next level clears ContinueStage and records the new level, so Awake's continue jump does
    /// not fire on the reload.
    /// </summary>
    private IEnumerator GoToNextLevel()
    {
        GameObject.Find("loading3").GetComponent<connecting>().showCanvas();
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        Global.Stage = 0;
        Global.Level++;
        Global.saveData.TutorialFlag = false;
        Global.saveData.ContinueStage = 0;
        Global.saveData.ContinueLevel = Global.Level;
        FileController<SaveData>.save(Global.saveData);
        SceneManager.LoadScene("Main");
    }


    /// <summary>
    /// Applies a selection mode to the HUD and records it in _selMode. An Upgrade request during
    /// any of the six end-screen modes returns early without recording, so hovering cannot replace
    /// a result screen.
    /// </summary>
    private void ChangeSelMode(eSelMode mode)
    {
        if (mode == eSelMode.None)
        {

            // None hides the monster, boss and treasure info icons and their HP and strength
            // texts.
            MyCanvas.SetActive("ImageMonster", false);
            MyCanvas.SetActive("ImageBossMonster", false);
            MyCanvas.SetActive("ImageTreasureBox", false);

            MyCanvas.SetActive("ImageMonsterHp", false);
            MyCanvas.SetActive("TextMonsterHp", false);

            MyCanvas.SetActive("ImageMonsterStr", false);
            MyCanvas.SetActive("TextMonsterStr", false);

            SetActiveUpgrade(false);
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.None2)
        {
           
        }
        else if (mode == eSelMode.Buy)
        {

            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.Upgrade)
        {
            if (_selMode == eSelMode.Gameover) { return; }
            if (_selMode == eSelMode.GameoverButton) { return; }
            if (_selMode == eSelMode.StageClear) { return; }
            if (_selMode == eSelMode.StageClearButton) { return; }
            if (_selMode == eSelMode.Congratulations) { return; }
            if (_selMode == eSelMode.CongratulationsButton) { return; }
            SetActiveUpgrade(true);
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.Gameover)
        {
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.GameoverButton)
        {
            // SetActiveTitle2(true) is chosen when offline, while ContinueTime is still counting,
            // or on a coin flip, since Range(1, 3) returns 1 or 2. Otherwise SetActiveTitle(true)
            // is chosen and ContinueTime restarts at 300 seconds, which holds back the next offer.
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            if (Application.internetReachability == NetworkReachability.NotReachable ||
                Global.ContinueTime >= 0f ||
                UnityEngine.Random.Range(1, 3) != 1)
            {
                SetActiveTitle(false);
                SetActiveTitle2(true);
            }
            else
            {
                SetActiveTitle(true);
                SetActiveTitle2(false);
                Global.ContinueTime = 300f;
            }
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.StageClear)
        {
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.StageClearButton)
        {
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            // Same choice for the stage-clear buttons, and the TutorialFlag case always takes
            // SetActiveNextStage(true).
            if (Application.internetReachability == NetworkReachability.NotReachable ||
                Global.ContinueTime >= 0f ||
                UnityEngine.Random.Range(1, 3) != 1 ||
                Global.saveData.TutorialFlag == true)
            {

                SetActiveNextStage(true);
                SetActiveNextStage2(false);
            }
            else
            {
                SetActiveNextStage(false);
                SetActiveNextStage2(true);
                Global.ContinueTime = 300f;
            }
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.Congratulations)
        {
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(false);
        }
        else if (mode == eSelMode.CongratulationsButton)
        {
            SetActiveUpgrade(false);
            _gui.upgradeDisabled();
            SetActiveTitle(false);
            SetActiveNextStage(false);
            SetActiveNextStage2(false);
            SetActiveTitle2(false);
            SetActiveNextLevel(true);
        }
        _selMode = mode;
    }

    private void SetActiveUpgrade(bool b)
    {
    }

    private void SetActiveTitle(bool b)
    {
    }
    private void SetActiveTitle2(bool b)
    {
    }
    private void SetActiveNextStage(bool b)
    {
    }
    private void SetActiveNextStage2(bool b)
    {
    }
    private void SetActiveNextLevel(bool b)
    {
    }


    /// <summary>
    /// Charges the selected tower's price for the chosen upgrade and then applies it. Callers
    /// depend on _selTower being set.
    /// </summary>
    private void ExecUpgrade(Tower.eUpgrade type)
    {
        int _cost = _selTower.GetCost(type);
        Global.UseCoin(_cost);
        _selTower.Upgrade(type);
    }
}
