/*
 * Runs a panel of 25 collectible items whose levels are stored in Global.saveData.MiracleItemLV,
 * where level 0 means locked. It shows a locked or unlocked icon for each tile, shows the selected
 * item's name, level and effect text, and prices level-ups and random unlocks in Dia as powers of
 * two. Start resets the static selection and unlocked count and then fills every label and button
 * state. Tile clicks go through moveCursor, and the level-up and buy coroutines spend Dia, raise a
 * level, refresh the same labels and save. The static selMiracleNo and unlockedMiracleItemNum
 * carry state between these handlers, so the unlock price depends on the count Start computed.
 * Escape and the close button hide the panel by moving it off-screen and then call Global.Resume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MiracleMgr : MonoBehaviour
{
    /// <summary>
    /// Every tile whose level is 0 shows this sprite.
    /// </summary>
    public Sprite sprLockedItem;
    /// <summary>
    /// Indexed by item number, so it needs an entry for each of the 25 tiles.
    /// </summary>
    public Sprite[] sprMiracleItem;
    
    /// <summary>
    /// Static, so every instance shares these values; Start sets both back to 0 before it uses
    /// them.
    /// </summary>
    public static int selMiracleNo = 0;
    public static int unlockedMiracleItemNum = 0;
    
    /// <summary>
    /// Names are indexed by item number 0–24, and the same indices are used by MiracleItemLV,
    /// sprMiracleItem, the ImageMiracle tiles and the cases in GetMiracleDesc, so the order must
    /// stay aligned.
    /// </summary>
    private string[] miracleName = {
        "FORBIDDEN FRUIT",
        "INDOMITABLE ARMOR",
        "AXE OF DEMON",
        "DEATH OF BOW",
        "DIFFERENT DIMENSION BAG",
        "LIFE OF THE BELT",
        "BOOK OF CREATOR",
        "BOOTS OF HERO",
        "SAINTS BRACERS",
        "CLOAK OF GOD",
        "FUTURE COINS",
        "GEM OF UNIVERSE",
        "GLOVES OF LEGEND",
        "HOLY HELMET",
        "WARRIOR POTION",
        "INGOT OF MAGIC",
        "MEAT OF DINOSAUR",
        "STRENGTH POTION",
        "NECKLACE OF THE MESSIAH",
        "VALUABLE PANTS",
        "RINGS OF LOVE",
        "SCROLL OF FREEDOM",
        "SHIELD OF THE KING",
        "SHOULDERS OF FORTUNE",
        "MIRACLE SWORD"
    };

    #region Unity Messages
    void Awake()
    {
    }
    
    void Start () {
        // The selection starts on tile 0, so the detail labels below describe item 0.
        selMiracleNo = 0;
        unlockedMiracleItemNum = 0;
        
        SetIcons();
        
        // A locked item shows placeholder text, and its level-up button is disabled with no price.
        if (Global.saveData.MiracleItemLV[selMiracleNo] == 0) {
            GameObject.Find("TextItemName").GetComponent<TextObj>().Label = "???? ????";
            GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = "LEVEL: 0";
            GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = "???? ???? ???? ????";
            
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = "-";
        }
        else {
            GameObject.Find ("TextItemName").GetComponent<TextObj>().Label = miracleName[selMiracleNo];
            GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]));
            GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);
        
            // The level-up price is 2 to the power of the rounded level. For example, level 3
            // costs 8d, so the button is enabled only while Dia is at least 8.
            if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]))) {
                GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
            }
            else {
                GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = true;
            }
            GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo])) + "d");
        }
        
        // Counts every item with a level above 0; the buy price and the random pick in
        // GoToBuyNextItem both depend on this count matching the actual number of locked slots.
        unlockedMiracleItemNum = 0;
        for (int i = 0; i < 25; i++) {
            if (Global.saveData.MiracleItemLV[i] > 0) {
                unlockedMiracleItemNum++;
            }
        }
        
        // The unlock price is 2 to the power of the unlocked count, so with 4 unlocked the next
        // unlock costs 16d. Once all 25 are unlocked, the button is disabled and shows "-".
        if (unlockedMiracleItemNum >= 25) {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("TextBuyDia").GetComponent<TextObj>().Label = "-";
        }
        else {
            if (Global.saveData.Dia < Mathf.Pow(2, unlockedMiracleItemNum))
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            }
            else
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = true;
            }
            
            GameObject.Find ("TextBuyDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, unlockedMiracleItemNum)) + "d";
        }
        
        GameObject.Find ("ButtonLevelUp").GetComponent<ButtonObj>().SetSeClick("se_levelUpItem");
        GameObject.Find ("ButtonBuyNextItem").GetComponent<ButtonObj>().SetSeClick("se_buyNextItem");
        
        // GameObject.Find only returns active objects, so the panel root is cached in
        // GameMgr._backMiracle before it is deactivated here.
        GameMgr._backMiracle = GameObject.Find ("backMiracle");
        GameMgr._backMiracle.SetActive(false);
    }
	
    void Update() {
        // Escape closes the panel only when it sits at x 0, which is the shown position. It is
        // ignored while tomeiPanel is at x 0, which OnClickCloseButton sets during its delay, so a
        // close already in progress is not repeated.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GameMgr._backMiracle.transform.localPosition.x == 0) {
                if (GameObject.Find ("tomeiPanel").transform.localPosition.x != 0) {
                    closeWindow();
                    Global.MsgBoxBackCount = 10;
                }
            }
        }
    }

    /// <summary>
    /// Looks up each tile by the name "ImageMiracle" plus its index and picks the locked sprite or
    /// the item's own sprite by level; it runs at Start and again after each unlock.
    /// </summary>
    private void SetIcons()
    {
        for (int i = 0; i < 25; i++)
        {
            if (Global.saveData.MiracleItemLV[i] == 0)
            {
                GameObject.Find ("ImageMiracle" + i).GetComponent<Image>().sprite = sprLockedItem;
            }
            else
            {
                GameObject.Find ("ImageMiracle" + i).GetComponent<Image>().sprite = sprMiracleItem[i];
            }
        }
    }

    /// <summary>
    /// tomeiPanel is moved to the origin while the close delay runs, and GoToCloseButton moves it
    /// back to x 10000 afterwards. StartCoroutine by string needs the method name to match exactly.
    /// </summary>
    public void OnClickCloseButton()
    {
        GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        StartCoroutine ("GoToCloseButton");
    }
    
    private IEnumerator GoToCloseButton()
    {
        yield return new WaitForSeconds (Global.BUTTON_TIME);
        closeWindow();
        GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
    }

    /// <summary>
    /// The panel is hidden by moving it to x 10000, which makes Update's x == 0 test fail. Both
    /// menu buttons are then re-enabled, MiracleBackFlag is cleared, the object is deactivated and
    /// Global.Resume is called.
    /// </summary>
    private void closeWindow() {
        GameObject.Find ("backMiracle").transform.localPosition = new Vector3(10000, 0, 0);
        
        ButtonObj buttonObj = MyCanvas.Find<ButtonObj>("ButtonCloseMiracle");
        buttonObj.Enabled = true;
        
        buttonObj = MyCanvas.Find<ButtonObj>("ButtonMiracle");
        buttonObj.Enabled = true;
        
        Global.MiracleBackFlag = false;
        GameMgr._backMiracle.SetActive(false);
        Global.Resume();
    }

    /// <summary>
    /// Each of the 25 handlers passes its index and the matching tile name to moveCursor, and the
    /// two must refer to the same tile.
    /// </summary>
    public void OnClickMiracle0()
    {
        moveCursor(0, "ImageMiracle0");
    }
    public void OnClickMiracle1()
    {
        moveCursor(1, "ImageMiracle1");
    }
    public void OnClickMiracle2()
    {
        moveCursor(2, "ImageMiracle2");
    }
    public void OnClickMiracle3()
    {
        moveCursor(3, "ImageMiracle3");
    }
    public void OnClickMiracle4()
    {
        moveCursor(4, "ImageMiracle4");
    }
    public void OnClickMiracle5()
    {
        moveCursor(5, "ImageMiracle5");
    }
    public void OnClickMiracle6()
    {
        moveCursor(6, "ImageMiracle6");
    }
    public void OnClickMiracle7()
    {
        moveCursor(7, "ImageMiracle7");
    }
    public void OnClickMiracle8()
    {
        moveCursor(8, "ImageMiracle8");
    }

    public void OnClickMiracle9()
    {
        moveCursor(9, "ImageMiracle9");
    }
    public void OnClickMiracle10()
    {
        moveCursor(10, "ImageMiracle10");
    }
    public void OnClickMiracle11()
    {
        moveCursor(11, "ImageMiracle11");
    }
    public void OnClickMiracle12()
    {
        moveCursor(12, "ImageMiracle12");
    }
    public void OnClickMiracle13()
    {
        moveCursor(13, "ImageMiracle13");
    }
    public void OnClickMiracle14()
    {
        moveCursor(14, "ImageMiracle14");
    }
    public void OnClickMiracle15()
    {
        moveCursor(15, "ImageMiracle15");
    }
    public void OnClickMiracle16()
    {
        moveCursor(16, "ImageMiracle16");
    }
    public void OnClickMiracle17()
    {
        moveCursor(17, "ImageMiracle17");
    }
    public void OnClickMiracle18()
    {
        moveCursor(18, "ImageMiracle18");
    }
    public void OnClickMiracle19()
    {
        moveCursor(19, "ImageMiracle19");
    }
    public void OnClickMiracle20()
    {
        moveCursor(20, "ImageMiracle20");
    }
    public void OnClickMiracle21()
    {
        moveCursor(21, "ImageMiracle21");
    }
    public void OnClickMiracle22()
    {
        moveCursor(22, "ImageMiracle22");
    }
    public void OnClickMiracle23()
    {
        moveCursor(23, "ImageMiracle23");
    }
    public void OnClickMiracle24()
    {
        moveCursor(24, "ImageMiracle24");
    }

    /// <summary>
    /// Clicking the tile that is already selected returns early, with no sound, tween or relabel.
    /// Otherwise the selection is updated, se_select is played, the cursor is tweened to the tile's
    /// world x/y over 0.1s, and the detail labels are filled the same way Start fills them.
    /// </summary>
    public void moveCursor(int miracleNo, string imageMiracleStr)
    {
        if (selMiracleNo == miracleNo)
        {
            return;
        }
        selMiracleNo = miracleNo;
        
        GameObject imageMiracle = GameObject.Find(imageMiracleStr);
        Singleton<SoundPlayer>.instance.playSE("se_select");
        iTween.MoveTo(GameObject.Find ("ImageMiracleCursor"), iTween.Hash("position", new Vector3(imageMiracle.transform.position.x, imageMiracle.transform.position.y, 0), "time", .1f, "oncomplete", "completeMoveCursor", "oncompletetarget", gameObject, "easeType", "easeOutQuad"));
        
        // Same locked/unlocked display and pricing logic as Start; a change to one needs the same
        // change in the other.
        if (Global.saveData.MiracleItemLV[selMiracleNo] == 0) {
            GameObject.Find("TextItemName").GetComponent<TextObj>().Label = "???? ????";
            GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = "LEVEL: 0";
            GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = "???? ???? ???? ????";
            
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = "-";
        }
        else {
            GameObject.Find ("TextItemName").GetComponent<TextObj>().Label = miracleName[miracleNo];
            GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.saveData.MiracleItemLV[miracleNo]));
            GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = GetMiracleDesc(miracleNo);
            if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[miracleNo]))) {
                GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
            }
            else {
                GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = true;
            }
            GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[miracleNo])) + "d");
        }
    }

    /// <summary>
    /// Moves the cursor without changing the selection, sound or labels; GoToBuyNextItem sets
    /// selMiracleNo itself and uses this call.
    /// </summary>
    public void moveCursorOnly(string imageMiracleStr)
    {
        GameObject imageMiracle = GameObject.Find(imageMiracleStr);
        iTween.MoveTo(GameObject.Find ("ImageMiracleCursor"), iTween.Hash("position", new Vector3(imageMiracle.transform.position.x, imageMiracle.transform.position.y, 0), "time", .1f, "oncomplete", "completeMoveCursor", "oncompletetarget", gameObject, "easeType", "easeOutQuad"));
    }

    /// <summary>
    /// Named as the tweens' oncomplete callback; iTween calls it by name on this object, so
    /// renaming it would break that lookup.
    /// </summary>
    public void completeMoveCursor()
    {
    }
    
    /// <summary>
    /// Rounds the stored level to an int and builds the effect text for the item. Most effects add
    /// 5% per level, item 2 adds 3%, and items 8, 12 and 13 add 4%. Some effects are capped: for
    /// item 2, level 16 gives 48, which is over 47, so the text shows 47.
    /// </summary>
    private string GetMiracleDesc(int miracleNo) {
        string descStr = string.Empty;
        int lv = Mathf.RoundToInt(Global.saveData.MiracleItemLV[miracleNo]);
        switch(miracleNo)
        {
        case 0:
            descStr = string.Format("+{0}% CHARISMA", lv * 5);
            break;
        case 1:
            descStr = string.Format("+{0}% BOSS COIN", lv * 5);
            break;
        case 2:
            if (lv * 3 > 47)
            {
                descStr = string.Format("-{0}% MONSTER SIZE", 47);
            }
            else
            {
                descStr = string.Format("-{0}% MONSTER SIZE", lv * 3);
            }
            break;
        case 3:
            descStr = string.Format("+{0}% SKILL DASH DURATION", lv * 5);
            break;
        case 4:
            // Cool-down reductions cap at 100%; for example, level 21 gives 105, so the text shows
            // 100.
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% SKILL DASH COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% SKILL DASH COOL DOWN", lv * 5);
            }
            break;
        case 5:
            descStr = string.Format("+{0}% SKILL BOMB DAMAGE", lv * 5);
            break;
        case 6:
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% SKILL BOMB COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% SKILL BOMB COOL DOWN", lv * 5);
            }
            break;
        case 7:
            // Speed caps at 133: level 26 shows 130, while level 27 gives 135 and shows 133.
            if (lv * 5 > 100+33)
            {
                descStr = string.Format("+{0}% SPEED", 133);
            }
            else
            {
                descStr = string.Format("+{0}% SPEED", lv * 5);
            }
            break;
        case 8:
            // Level 20 gives 80, which is over 77, so the text shows the 77 cap; level 19 shows
            // 76.
            if (lv * 4 > 77)
            {
                descStr = string.Format("-{0}% SKILL LEVEL UP COST", 77);
            }
            else
            {
                descStr = string.Format("-{0}% SKILL LEVEL UP COST", lv * 4);
            }
            break;
        case 9:
            descStr = string.Format("+{0}% XP", lv * 5);
            break;
        case 10:
            descStr = string.Format("+{0}% COIN COLLECTION", lv * 5);
            break;
        case 11:
            descStr = string.Format("+{0}% BONUS DIA", lv * 5);
            break;
        case 12:
            if (lv * 4 > 77)
            {
                descStr = string.Format("+{0}% CRITICAL CHANCE", 77);
            }
            else
            {
                descStr = string.Format("+{0}% CRITICAL CHANCE", lv * 4);
            }
            break;
        case 13:
            // Unlike the critical chance case above, this 4% effect has no cap.
            descStr = string.Format("+{0}% TREASURE BOX CHANCE", lv * 4);
            break;
        case 14:
            descStr = string.Format("+{0}% HP", lv * 5);
            break;
        case 15:
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% CRITICAL ATTACK COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% CRITICAL ATTACK COOL DOWN", lv * 5);
            }
            break;
        case 16:
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% WAR GIANT COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% WAR GIANT COOL DOWN", lv * 5);
            }
            break;
        case 17:
            descStr = string.Format("+{0}% WEAPON", lv * 5);
            break;
        case 18:
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% TRANSFORM COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% TRANSFORM COOL DOWN", lv * 5);
            }
            break;
        case 19:
            if (lv * 5 > 100)
            {
                descStr = string.Format("-{0}% BERSERK SHOT COOL DOWN", 100);
            }
            else
            {
                descStr = string.Format("-{0}% BERSERK SHOT COOL DOWN", lv * 5);
            }
            break;
        case 20:
            descStr = string.Format("+{0}% TRANSFORM DURATION", lv * 5);
            break;
        case 21:
            descStr = string.Format("+{0}% CRITICAL ATTACK DURATION", lv * 5);
            break;
        case 22:
            descStr = string.Format("+{0}% WAR GIANT DURATION", lv * 5);
            break;
		case 23:
            descStr = string.Format("+{0}% BERSERK SHOT DAMAGE", lv * 5);
			break;
		case 24:
            descStr = string.Format("+{0}% CRITICAL DAMAGE", lv * 5);
			break;
        // Any index outside 0–24 produces an empty description.
        default:
            descStr = string.Empty;
            break;
        }
        
        return descStr;
    }

    public void OnClickLevelUp() {
        StartCoroutine("GoToLevelUp");
    }

    /// <summary>
    /// Charges 2 to the power of the current level before the level rises, so going from level 3 to
    /// 4 costs 8d. This coroutine does not compare Dia with the price itself; the affordability
    /// check is the ButtonLevelUp enabled state set elsewhere.
    /// </summary>
    private IEnumerator GoToLevelUp() {
        Global.UseDia(Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo])));
        // Balances of 10,000,000 or more are shown in scientific notation with up to two decimals,
        // so 12,345,678 becomes "1.23E+7d"; smaller balances are rounded to a whole number.
        if (Global.saveData.Dia >= 10000000) {
            MyCanvas.Find<TextObj>("TextDia").SetLabelFormat(string.Empty + Global.saveData.Dia.ToString("0.##E+0") + "d");
        }
        else {
            MyCanvas.Find<TextObj>("TextDia").SetLabelFormat("{0}d", Mathf.Round(Global.saveData.Dia));
        }
        
        // The level and description update right away, but the button states are only refreshed
        // after the BUTTON_TIME2 wait.
        Global.saveData.MiracleItemLV[selMiracleNo]++;
        GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]));
        GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);
        yield return new WaitForSeconds (Global.BUTTON_TIME2);
        // Reprices the next level-up using the new level, so a level 4 item now shows 16d.
        if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]))) {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
        }
        else {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = true;
        }
        GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo])) + "d");
        
        // Dia has just gone down, so the unlock button's enabled state is rechecked against 2 to
        // the power of the unlocked count.
        if (unlockedMiracleItemNum >= 25) {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("TextBuyDia").GetComponent<TextObj>().Label = "-";
        }
        else {
            if (Global.saveData.Dia < Mathf.Pow(2, unlockedMiracleItemNum))
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            }
            else
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = true;
            }
            
            GameObject.Find ("TextBuyDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, unlockedMiracleItemNum)) + "d";
        }
        
        // Saves after every label has been updated, including the ones set after the wait.
        FileController<SaveData>.save(Global.saveData);
    }

    public void OnClickBuyNextItem() {
        StartCoroutine("GoToBuyNextItem");
    }

    private IEnumerator GoToBuyNextItem() {
        // Charges 2 to the power of the unlocked count, the same price that TextBuyDia showed.
        Global.UseDia(Mathf.Pow(2, unlockedMiracleItemNum));
        if (Global.saveData.Dia >= 10000000) {
            MyCanvas.Find<TextObj>("TextDia").SetLabelFormat(string.Empty + Global.saveData.Dia.ToString("0.##E+0") + "d");
        }
        else {
            MyCanvas.Find<TextObj>("TextDia").SetLabelFormat("{0}d", Mathf.Round(Global.saveData.Dia));
        }
        
        // Random.Range with int arguments excludes its maximum, so buyIndex is a 1-based rank from
        // 1 to the number of locked items. The loop then walks the locked slots until it reaches
        // that rank. For example, with locked slots 3, 9 and 17, buyIndex 2 selects slot 9.
        int buyIndex = UnityEngine.Random.Range(0, 25-unlockedMiracleItemNum)+1;
        int count = 0;
        for (int i = 0; i < 25; i++) {
            if (Global.saveData.MiracleItemLV[i] == 0)
            {
                count++;
                if (count == buyIndex)
                {
                    selMiracleNo = i;
                    break;
                }
            }
        }
        
        // The ScaleTo steps passed to SerialPlay grow the tile to 1.5 in 0.1s, run a 1s step at
        // that same scale, then shrink it back to 1 in 0.1s.
        moveCursorOnly("ImageMiracle" + selMiracleNo);
        GameObject.Find ("ImageMiracle" + selMiracleNo).SerialPlay(
                 (iTweenAction)iTween.ScaleTo,iTween.Hash("scale",new Vector3(1.5f,1.5f,1.5f),"time",.1f, "easeType", "easeOutQuad")
                ,(iTweenAction)iTween.ScaleTo,iTween.Hash("scale",new Vector3(1.5f,1.5f,1.5f),"time",1f, "easeType", "easeOutQuad")
                ,(iTweenAction)iTween.ScaleTo,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",.1f, "easeType", "easeOutQuad")
                );
        
        // Raising the level from 0 to 1 unlocks the item; SetIcons then replaces its locked
        // sprite.
        Global.saveData.MiracleItemLV[selMiracleNo]++;
        SetIcons();
        
        GameObject.Find("TextItemName").GetComponent<TextObj>().Label = miracleName[selMiracleNo];
        GameObject.Find ("TextItemLevel").GetComponent<TextObj>().Label = string.Format("LEVEL: {0}", Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]));
        GameObject.Find ("TextItemDesc").GetComponent<TextObj>().Label = GetMiracleDesc(selMiracleNo);
        
        // The new item is at level 1, so its first level-up costs 2d.
        if (Global.saveData.Dia < Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo]))) {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = false;
        }
        else {
            GameObject.Find("ButtonLevelUp").GetComponent<ButtonObj>().Enabled = true;
        }
        GameObject.Find("TextLevelUpDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, Mathf.Round(Global.saveData.MiracleItemLV[selMiracleNo])) + "d");
        
        // The unlocked count only rises after this wait, so during the wait the buy label still
        // shows the old price.
        yield return new WaitForSeconds (Global.BUTTON_TIME);
        
        // For example, going from 4 to 5 unlocked items makes the next unlock cost 32d.
        unlockedMiracleItemNum++;
        
        if (unlockedMiracleItemNum >= 25) {
            GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("TextBuyDia").GetComponent<TextObj>().Label = "-";
        }
        else {
            if (Global.saveData.Dia < Mathf.Pow(2, unlockedMiracleItemNum))
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = false;
            }
            else
            {
                GameObject.Find("ButtonBuyNextItem").GetComponent<ButtonObj>().Enabled = true;
            }
            
            GameObject.Find ("TextBuyDia").GetComponent<TextObj>().Label = (Mathf.Pow(2, unlockedMiracleItemNum)) + "d";
        }
        
        // Saves the new level and the reduced Dia together, after the wait and the final label
        // updates.
        FileController<SaveData>.save(Global.saveData);
    }
    #endregion
}
