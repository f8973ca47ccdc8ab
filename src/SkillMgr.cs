/*
 * Runs the skill window: it hides the window at start, closes it on Escape or on the close button,
 * and handles the six level-up buttons. Each level-up button starts a coroutine that raises one
 * skill level in Global.saveData, spends XP through Global.XPuse, saves the data, and refreshes
 * that skill's images, effect preview and the XP label. After spending, each coroutine compares
 * the XP left with the same cost to enable or disable the other five level-up buttons at once, and
 * its own button after Global.BUTTON_TIME2. The window is hidden by moving backSkill to local x
 * 10000 and deactivating GameMgr._backSkill, while Update treats local x 0 as open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillMgr : MonoBehaviour
{
    /// <summary>
    /// Sprites assigned in the Inspector; each level-up coroutine puts its skill's sprite on both
    /// the skill button and the menu image.
    /// </summary>
    public Sprite sprLocked;
    public Sprite sprBomb;
    public Sprite sprDash;
    public Sprite sprCriticalAttack;
    public Sprite sprBerserkerShot;
    public Sprite sprWarSong;
    public Sprite sprTransform;

    /// <summary>
    /// Multiplies both the level gained and the XP spent per click; with rate 0.5 and levelpow 2 a
    /// click adds 1 level and costs 1 × xprate XP.
    /// </summary>
    public float rate;

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so the static reference is taken here
        // before the next line deactivates it; later code reaches the window through
        // GameMgr._backSkill.
        GameMgr._backSkill = GameObject.Find("backSkill");
        GameMgr._backSkill.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Local x 0 means the window is on screen; closeWindow moves it to x 10000.
            if (GameMgr._backSkill.transform.localPosition.x == 0f)
            {
                // OnClickCloseSkill parks tomeiPanel at x 0 while its delayed close is pending, so
                // Escape is skipped during that wait and the window is not closed twice.
                if (GameObject.Find("tomeiPanel").transform.localPosition.x != 0f)
                {
                    closeWindow();
                    // Set to 10 only on the Escape path; the close button path leaves
                    // Global.MsgBoxBackCount unchanged.
                    Global.MsgBoxBackCount = 10;
                }
            }
        }
    }

    /// <summary>
    /// Moves tomeiPanel to x 0 at once, then lets GoToCloseSkill close the window after
    /// Global.BUTTON_TIME.
    /// </summary>
    public void OnClickCloseSkill()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0f, 0f, 0f);
        // The coroutine is started by its name as a string, so renaming GoToCloseSkill breaks this
        // call without a compile error; the same holds for every StartCoroutine call in this
        // class.
        StartCoroutine("GoToCloseSkill");
    }

    IEnumerator GoToCloseSkill()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        closeWindow();

        // tomeiPanel returns to x 10000 only after closeWindow has run, which lets Update handle
        // Escape again.
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000f, 0f, 0f);
    }

    /// <summary>
    /// Shared by the Escape path and the close button: hides the window, re-enables
    /// ButtonCloseSkill and ButtonSkill, clears Global.SkillBackFlag and calls Global.Resume last.
    /// </summary>
    void closeWindow()
    {
        // This lookup has to stay before the SetActive(false) below, because GameObject.Find skips
        // inactive objects.
        GameObject.Find("backSkill").transform.localPosition = new Vector3(10000f, 0f, 0f);

        var obj = MyCanvas.Find<ButtonObj>("ButtonCloseSkill");
        obj.Enabled = true;
        obj = MyCanvas.Find<ButtonObj>("ButtonSkill");
        obj.Enabled = true;

        Global.SkillBackFlag = false;
        GameMgr._backSkill.SetActive(false);

        Global.Resume();
    }

    public void OnClickUnlockBomb()
    {
        StartCoroutine("GoToUnlockBomb");
    }

    /// <summary>
    /// No XP check runs before the level is raised and XP spent; what gates a click is the enabled
    /// state left on ButtonUnlockBomb by the previous check.
    /// </summary>
    IEnumerator GoToUnlockBomb()
    {
        // One levelpow value feeds the level gain, the cost, the preview and both affordability
        // checks in this coroutine.
        float levelpow = Global.GetLevelPow();
        Global.saveData.BombLV += levelpow * rate;

        // xprate falls by 4 per level of MiracleItemLV[8], floored at 23: level 5 gives 100 - 20 =
        // 80, level 19 gives 24, and level 20 or more gives 20 or less, which is raised to 23.
        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        // Cost is levelpow × xprate × rate; with levelpow 2, xprate 80 and rate 0.5 that is 80 XP
        // for a gain of 1 level.
        Global.XPuse(levelpow * xprate * rate);
        // Runs after XPuse, so it tests the XP left against the cost of one more click at the same
        // levelpow; the other five level-up buttons switch together, and this skill's own button
        // is set at the end, after the wait.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true;
        }

        // Saved before the UI refresh and before the wait, so the new level and XP are written
        // even if the coroutine is stopped during the wait.
        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillBomb").GetComponent<Image>().sprite = sprBomb;
        // The skill button is enabled only while BombStatus still equals Skill.Locked; in any
        // other state its enabled flag is left as it was.
        if (Global.saveData.BombStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillBomb").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageBomb").sprite = sprBomb;
        // Shows the level now and the level one more click at the same levelpow would give, e.g. 3
        // >> 4 when levelpow × rate is 1.
        GameObject.Find("TextBombEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.BombLV, Global.saveData.BombLV + levelpow * rate);

        // At 10,000,000 XP or more the rounded value is shown in exponent form, e.g. 12,345,678 as
        // 1.23E+7; below that the rounded number is shown as is.
        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        // This skill's own button keeps its label and enabled state from before the click until
        // Global.BUTTON_TIME2 has passed.
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockBomb").FormatLabel("LEVEL  UP");
        // Same affordability test as above, now applied to this skill's own button.
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true; }
    }

    public void OnClickUnlockDash()
    {
        StartCoroutine("GoToUnlockDash");
    }

    /// <summary>
    /// Same steps as GoToUnlockBomb, using DashLV, DashStatus, the Dash sprite and texts, and
    /// switching the five level-up buttons other than ButtonUnlockDash.
    /// </summary>
    IEnumerator GoToUnlockDash()
    {
        float levelpow = Global.GetLevelPow();
        Global.saveData.DashLV += levelpow * rate;

        // The xprate formula and its floor of 23 are repeated in all six coroutines, so a change
        // to the discount must be made in each of them.
        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        Global.XPuse(levelpow * xprate * rate);
        // Again the XP left after XPuse is compared with the same cost, so the buttons stay
        // enabled only if another click at this price is affordable.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillDash").GetComponent<Image>().sprite = sprDash;
        if (Global.saveData.DashStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillDash").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageDash").sprite = sprDash;
        // Preview of DashLV now and after one more click at the current levelpow × rate.
        GameObject.Find("TextDashEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.DashLV, Global.saveData.DashLV + levelpow * rate);

        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockDash").FormatLabel("LEVEL  UP");
        // Own button re-enabled after the wait only if the remaining XP still covers the same
        // cost.
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true; }
    }

    public void OnClickUnlockCriticalAttack()
    {
        StartCoroutine("GoToUnlockCriticalAttack");
    }

    /// <summary>
    /// Same steps as GoToUnlockBomb, using CriticalAttackLV, CriticalAttackStatus, the
    /// CriticalAttack sprite and texts, and switching the five level-up buttons other than
    /// ButtonUnlockCriticalAttack.
    /// </summary>
    IEnumerator GoToUnlockCriticalAttack()
    {
        float levelpow = Global.GetLevelPow();
        Global.saveData.CriticalAttackLV += levelpow * rate;

        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        Global.XPuse(levelpow * xprate * rate);
        // Button list here leaves out ButtonUnlockCriticalAttack, which is set after the wait
        // below.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillCriticalAttack").GetComponent<Image>().sprite = sprCriticalAttack;
        // Enables the skill button only while CriticalAttackStatus equals Skill.Locked.
        if (Global.saveData.CriticalAttackStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillCriticalAttack").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageCriticalAttack").sprite = sprCriticalAttack;
        GameObject.Find("TextCriticalAttackEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.CriticalAttackLV, Global.saveData.CriticalAttackLV + levelpow * rate);

        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockCriticalAttack").FormatLabel("LEVEL  UP");
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true; }
    }

    public void OnClickUnlockBerserkerShot()
    {
        StartCoroutine("GoToUnlockBerserkerShot");
    }

    /// <summary>
    /// Same steps as GoToUnlockBomb, using BerserkerShotLV, BerserkerShotStatus, the BerserkerShot
    /// sprite and texts, and switching the five level-up buttons other than
    /// ButtonUnlockBerserkerShot.
    /// </summary>
    IEnumerator GoToUnlockBerserkerShot()
    {
        float levelpow = Global.GetLevelPow();
        Global.saveData.BerserkerShotLV += levelpow * rate;

        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        Global.XPuse(levelpow * xprate * rate);
        // Compared with XP after spending; the five buttons listed here exclude
        // ButtonUnlockBerserkerShot.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true;
        }

        // Saved before the UI refresh, as in the other coroutines.
        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillBerserkerShot").GetComponent<Image>().sprite = sprBerserkerShot;
        if (Global.saveData.BerserkerShotStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillBerserkerShot").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageBerserkerShot").sprite = sprBerserkerShot;
        GameObject.Find("TextBerserkerShotEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.BerserkerShotLV, Global.saveData.BerserkerShotLV + levelpow * rate);

        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockBerserkerShot").FormatLabel("LEVEL  UP");
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true; }
    }

    public void OnClickUnlockWarSong()
    {
        StartCoroutine("GoToUnlockWarSong");
    }

    /// <summary>
    /// Same steps as GoToUnlockBomb, using WarSongLV, WarSongStatus, the WarSong sprite and texts,
    /// and switching the five level-up buttons other than ButtonUnlockWarSong.
    /// </summary>
    IEnumerator GoToUnlockWarSong()
    {
        float levelpow = Global.GetLevelPow();
        Global.saveData.WarSongLV += levelpow * rate;

        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        Global.XPuse(levelpow * xprate * rate);
        // Tests the XP left after XPuse against one more click at the same cost;
        // ButtonUnlockWarSong is left for the end.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillWarSong").GetComponent<Image>().sprite = sprWarSong;
        if (Global.saveData.WarSongStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillWarSong").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageWarSong").sprite = sprWarSong;
        // Preview of WarSongLV now and after one more click at the current levelpow × rate.
        GameObject.Find("TextWarSongEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.WarSongLV, Global.saveData.WarSongLV + levelpow * rate);

        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockWarSong").FormatLabel("LEVEL  UP");
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true; }
    }

    public void OnClickUnlockTransform()
    {
        StartCoroutine("GoToUnlockTransform");
    }

    /// <summary>
    /// Same steps as GoToUnlockBomb, using TransformLV, TransformStatus, the Transform sprite and
    /// texts, and switching the five level-up buttons other than ButtonUnlockTransform.
    /// </summary>
    IEnumerator GoToUnlockTransform()
    {
        float levelpow = Global.GetLevelPow();
        Global.saveData.TransformLV += levelpow * rate;

        int xprate = 100 - 4 * (int)Global.saveData.MiracleItemLV[8];
        if (xprate < 23) xprate = 23;
        Global.XPuse(levelpow * xprate * rate);
        // Tests the XP left after XPuse against the same cost; ButtonUnlockTransform is set only
        // after the wait.
        if (Global.saveData.XP < levelpow * xprate * rate)
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = false;
        }
        else
        {
            GameObject.Find("ButtonUnlockBomb").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockDash").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockCriticalAttack").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockBerserkerShot").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonUnlockWarSong").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);

        GameObject.Find("ButtonSkillTransform").GetComponent<Image>().sprite = sprTransform;
        if (Global.saveData.TransformStatus == (int)Skill.Locked)
            MyCanvas.Find<ButtonObj>("ButtonSkillTransform").Enabled = true;
        //スキルメニュー画面
        MyCanvas.Find<Image>("ImageTransform").sprite = sprTransform;
        GameObject.Find("TextTransformEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", Global.saveData.TransformLV, Global.saveData.TransformLV + levelpow * rate);

        // Same XP label rule as the other coroutines: exponent form from 10,000,000 up.
        if (Global.saveData.XP >= 10000000)
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP).ToString("0.##E+0"));
        else
            MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", Mathf.Round(Global.saveData.XP));
        yield return new WaitForSeconds(Global.BUTTON_TIME2);

        MyCanvas.Find<ButtonObj>("ButtonUnlockTransform").FormatLabel("LEVEL  UP");
        // Own button re-enabled only if the remaining XP still covers the same cost.
        if (Global.saveData.XP < levelpow * xprate * rate)
        { GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = false; }
        else
        { GameObject.Find("ButtonUnlockTransform").GetComponent<ButtonObj>().Enabled = true; }
    }

}
