/*
 * Runs the shop panel: each purchase raises one stat of the selected character, takes coins, saves
 * the game and refreshes the labels, and closing hides the panel and resumes play. Start caches
 * the panel in GameMgr._backShop and hides it, and Update and closeShop read that cached
 * reference, so Start must run first. The three buy coroutines share one price rule built from
 * Global.GetLevelPow and the character's cha value, add levelPow * 5 * rate to their stat, and set
 * the buy buttons from the new coin total. Escape closes at once, while OnClickCloseShop closes
 * after a delay; both paths end in closeShop.
 */
using UnityEngine;
using System.Collections;

public class ShopMgr : MonoBehaviour {

    public Sprite sprBraveStr;
    public Sprite sprMageStr;
    /// <summary>
    /// Scales both the coin price and the stat gain of every purchase; with rate 0, as Start leaves
    /// it, both price and gain come out as 0.
    /// </summary>
    public float rate = 0.0f;
    void Awake() {
    }

    // Use this for initialization
    void Start () {
        this.rate = 0.0f;
        // GameObject.Find only returns active objects, so the panel must be looked up here before
        // the next line deactivates it.
        GameMgr._backShop = GameObject.Find("backShop");
        GameMgr._backShop.SetActive(false);
    }
	
    // Update is called once per frame
    void Update () {
        // Escape closes only when the panel sits at local x 0, which is on screen, and tomeiPanel
        // is not at x 0; OnClickCloseShop moves tomeiPanel to 0 for its delay, so this test stops
        // Escape from closing a second time while a button close is pending.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GameMgr._backShop.transform.localPosition.x == 0) {
                if (GameObject.Find("tomeiPanel").transform.localPosition.x != 0.0f) {
                    this.closeShop();
                    // Only the Escape path sets this count; the button path does not.
                    Global.MsgBoxBackCount = 10;
                }
            }
        }
    }

    public void OnClickCloseShop() {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);//不透明
        // Started by name, so renaming GoToCloseShop breaks this call with no compile error.
        this.StartCoroutine("GoToCloseShop");
    }

    IEnumerator GoToCloseShop() {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        this.closeShop();
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);//透明にする、影になる
    }

    /// <summary>
    /// Shared end of both close paths. The panel goes to x 10000 before SetActive(false), so
    /// Update's x == 0 test fails from then on, and the close, potion, weapon and shop buttons are
    /// enabled again for the next visit.
    /// </summary>
    void closeShop() {
        GameMgr._backShop.transform.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
        ButtonObj buttonObj;
        buttonObj = MyCanvas.Find<ButtonObj>("ButtonCloseShop");
        buttonObj.Enabled = true;
        buttonObj = MyCanvas.Find<ButtonObj>("ButtonBuyHpPotion");
        buttonObj.Enabled = true;
        buttonObj = MyCanvas.Find<ButtonObj>("ButtonBuyWeapon");
        buttonObj.Enabled = true;
        buttonObj = MyCanvas.Find<ButtonObj>("ButtonShop");
        buttonObj.Enabled = true;

        Global.ShopBackFlag = false;
        GameMgr._backShop.SetActive(false);
        Global.Resume();
    }

    public void OnClickBuyHpPotion() {
        this.StartCoroutine("GoToBuyHpPotion");
    }

    /// <summary>
    /// Computes the price, raises current and max HP by the same amount, pays, saves and refreshes
    /// labels, then waits BUTTON_TIME2 before deciding whether the potion button stays enabled.
    /// </summary>
    IEnumerator GoToBuyHpPotion() {

        float levelPow = Global.GetLevelPow();

        float cha;
        if (Global.saveData.PlayerSelect == 0) {
            cha = Global.GetPlayerCha();
        } else {
            cha = Global.GetPlayerMageCha();
        }
        // Capping cha at 400 keeps the price from dropping below a quarter of levelPow * 100.
        if (cha > 400.0f) {
            cha = 400.0f;
        }

        // Price is round(levelPow * 100 / (cha / 100)) * rate; levelPow 2 and cha 200 give
        // round(200 / 2) = 100, while cha 50 would give 400. With rate 1 these stay 100 and 400.
        float hpPotionCoin = levelPow * 100;
        hpPotionCoin = Mathf.Round(hpPotionCoin / (cha / 100));
        hpPotionCoin *= this.rate;



        if (Global.saveData.PlayerSelect == 0) {
            // Current and max HP both rise by levelPow * 5 * rate, for example 10 each with
            // levelPow 2 and rate 1.
            Global.saveData.PlayerHp += levelPow * 5 * this.rate;
            Global.saveData.PlayerHpMax += levelPow * 5 * this.rate;
        } else {
            Global.saveData.PlayerMageHp += levelPow * 5 * this.rate;
            Global.saveData.PlayerMageHpMax += levelPow * 5 * this.rate;
        }

        Global.UseCoin(hpPotionCoin);
        // The remaining coins are compared with the same price less 0.5, so a balance equal to the
        // price, give or take float error, counts as enough. The weapon and shoes buttons are set
        // now, and the potion button just pressed is set only after the wait.
        if (Global.saveData.Coin < hpPotionCoin-0.5f) {
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = true;
        }

        // Saved right after paying, so the new stats and coin total are stored before the labels
        // are rebuilt.
        FileController<SaveData>.save(Global.saveData);
        if (Global.saveData.PlayerSelect == 0) {
            // From 1,000,000 max HP upward the label shows HP as a percent of max plus the max in
            // 0.##E+0 form; a max of 2,345,678 shows as 2.35E+6.
            if (Global.GetPlayerHpMax() >= 1000000) {//100万以上
                // An infinite max gives no usable ratio, so the percent is forced to 0 when HP is
                // at or below 0 and to 100 otherwise.
                if (Global.GetPlayerHpMax() == float.PositiveInfinity) {   // ＜正の無限大であるかどうか
                    if (Global.saveData.PlayerHp <= 0) {
                        MyCanvas.Find<TextObj>("TextHp").SetLabelFormat("{0}%/{1}", 0, Mathf.Round(Global.GetPlayerHpMax()).ToString("0.##E+0"));
                    } else {
                        MyCanvas.Find<TextObj>("TextHp").SetLabelFormat("{0}%/{1}", 100, Mathf.Round(Global.GetPlayerHpMax()).ToString("0.##E+0"));
                    }
                } else {
                    MyCanvas.Find<TextObj>("TextHp").
                    SetLabelFormat("{0}%/{1}", Mathf.Round((Global.saveData.PlayerHp / Global.GetPlayerHpMax() * 100)), Mathf.Round(Global.GetPlayerHpMax()).ToString("0.##E+0"));
                }
            } else {
                // Below the threshold both values are rounded plain numbers, shown as current/max.
                MyCanvas.Find<TextObj>("TextHp").
                SetLabelFormat("{0}/{1}", Mathf.Round(Global.saveData.PlayerHp), Mathf.Round(Global.GetPlayerHpMax()));
            }

            // Preview of the next purchase: the current max, then the stored max plus one more
            // gain, times 1 + 0.05 per level of MiracleItemLV[14]; level 2 multiplies by 1.10.
            GameObject.Find("TextHpPotionEffect").GetComponent<TextObj>().
            SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerHpMax()), Mathf.Round((Global.saveData.PlayerHpMax + levelPow * 5 * this.rate) * (1.0f + (0.05f * Global.saveData.MiracleItemLV[14]))));
        } else {
            // The Mage character uses the same layout, and its bonus level comes from
            // MiracleItemLVMage14.
            if (Global.GetPlayerMageHpMax() >= 1000000) {//100万以上
                if (Global.GetPlayerMageHpMax() == float.PositiveInfinity) {  // ＜正の無限大であるかどうか
                    if (Global.saveData.PlayerMageHp <= 0) {
                        MyCanvas.Find<TextObj>("TextHp").SetLabelFormat("{0}%/{1}", 0, Mathf.Round(Global.GetPlayerMageHpMax()).ToString("0.##E+0"));
                    } else {
                        MyCanvas.Find<TextObj>("TextHp").SetLabelFormat("{0}%/{1}", 100, Mathf.Round(Global.GetPlayerMageHpMax()).ToString("0.##E+0"));
                    }
                } else {
                    MyCanvas.Find<TextObj>("TextHp").
                    SetLabelFormat("{0}%/{1}", Mathf.Round((Global.saveData.PlayerMageHp / Global.GetPlayerMageHpMax() * 100)), Mathf.Round(Global.GetPlayerMageHpMax()).ToString("0.##E+0"));
                }
            } else {
                MyCanvas.Find<TextObj>("TextHp").
                SetLabelFormat("{0}/{1}", Mathf.Round(Global.saveData.PlayerMageHp), Mathf.Round(Global.GetPlayerMageHpMax()));
            }

            GameObject.Find("TextHpPotionEffect").GetComponent<TextObj>().
            SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageHpMax()), Mathf.Round((Global.saveData.PlayerMageHpMax + levelPow * 5 * this.rate) * (1.0f + (0.05f * Global.saveData.MiracleItemLVMage14))));



        }

        Global.CoinSetLabel();

        // Only after BUTTON_TIME2 is the pressed button's enabled state recomputed from the new
        // balance.
        yield return new WaitForSeconds(Global.BUTTON_TIME2);
        if (Global.saveData.Coin < hpPotionCoin-0.5f) {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = true;
        }

    }

    public void OnClickBuyWeapon() {
        this.StartCoroutine("GoToBuyWeapon");
    }

    /// <summary>
    /// Uses the same price and payment flow as the potion, but the gain goes only to strength, and
    /// the potion and shoes buttons are set before the wait.
    /// </summary>
    IEnumerator GoToBuyWeapon() {

        float levelPow = Global.GetLevelPow();

        float cha;
        if (Global.saveData.PlayerSelect == 0) {
            cha = Global.GetPlayerCha();
        } else {
            cha = Global.GetPlayerMageCha();
        }
        if (cha > 400.0f) {
            cha = 400.0f;
        }

        float weaponCoin = levelPow * 100;
        weaponCoin = Mathf.Round(weaponCoin / (cha / 100));
        weaponCoin *= this.rate;

        if (Global.saveData.PlayerSelect == 0) {
            Global.saveData.PlayerStr += levelPow * 5 * this.rate;
        } else {
            Global.saveData.PlayerMageStr += levelPow * 5 * this.rate;
        }
        Global.UseCoin(weaponCoin);
        if (Global.saveData.Coin < weaponCoin-0.5f) {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);
        if (Global.saveData.PlayerSelect == 0) {
            // Strength switches to 0.##E+0 form from 10,000,000 upward.
            if (Global.GetPlayerStr() >= 10000000) {//1000万以上
                MyCanvas.Find<TextObj>("TextStr").SetLabelFormat("{0}", Mathf.Round(Global.GetPlayerStr()).ToString("0.##E+0"));
            } else {
                MyCanvas.Find<TextObj>("TextStr").SetLabelFormat("{0}", Mathf.Round(Global.GetPlayerStr()));
            }

            // GetPlayerStr2 is given one more gain of levelPow * 5 * rate to produce the value
            // shown after the arrow.
            GameObject.Find("TextWeaponEffect").GetComponent<TextObj>().
            SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerStr()), Mathf.Round(Global.GetPlayerStr2(levelPow * 5 * this.rate)));
        } else {
            if (Global.GetPlayerMageStr() >= 10000000) {//1000万以上
                MyCanvas.Find<TextObj>("TextStr").SetLabelFormat("{0}", Mathf.Round(Global.GetPlayerMageStr()).ToString("0.##E+0"));
            } else {
                MyCanvas.Find<TextObj>("TextStr").SetLabelFormat("{0}", Mathf.Round(Global.GetPlayerMageStr()));
            }

            GameObject.Find("TextWeaponEffect").GetComponent<TextObj>().
            SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageStr()), Mathf.Round(Global.GetPlayerMageStr2(levelPow * 5 * this.rate)));
        }

        Global.CoinSetLabel();

        yield return new WaitForSeconds(Global.BUTTON_TIME2);
        if (Global.saveData.Coin < weaponCoin-0.5f) {
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = true;
        }

    }

    public void OnClickBuyShoes() {
        this.StartCoroutine("GoToBuyShoes");
    }

    /// <summary>
    /// Uses the same price and button pattern as the weapon, and the gain is added to PlayerSpd or
    /// PlayerMageSpd.
    /// </summary>
    IEnumerator GoToBuyShoes() {

        float levelPow = Global.GetLevelPow();

        float cha;
        if (Global.saveData.PlayerSelect == 0) {
            cha = Global.GetPlayerCha();
        } else {
            cha = Global.GetPlayerMageCha();
        }
        if (cha > 400.0f) {
            cha = 400.0f;
        }

        float buyCoin = levelPow * 100;
        buyCoin = Mathf.Round(buyCoin / (cha / 100));
        buyCoin *= this.rate;

        if (Global.saveData.PlayerSelect == 0) {
            Global.saveData.PlayerSpd += levelPow * 5 * this.rate;
        } else {
            Global.saveData.PlayerMageSpd += levelPow * 5 * this.rate;
        }
        Global.UseCoin(buyCoin);
        if (Global.saveData.Coin < buyCoin-0.5f) {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = false;
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyHpPotion").GetComponent<ButtonObj>().Enabled = true;
            GameObject.Find("ButtonBuyWeapon").GetComponent<ButtonObj>().Enabled = true;
        }

        FileController<SaveData>.save(Global.saveData);
        if (Global.saveData.PlayerSelect == 0) {
            // Unlike the HP and strength labels, this picks the exponent format from the value
            // after one more gain, and both sides of the preview then use it.
            if (Global.GetPlayerSpd2(levelPow * 5 * this.rate) >= 10000000) {//1000万以上
                GameObject.Find("TextShoesEffect").GetComponent<TextObj>().
                SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerSpd()).ToString("0.##E+0"), Mathf.Round(Global.GetPlayerSpd2(levelPow * 5 * this.rate)).ToString("0.##E+0"));
            } else {
                GameObject.Find("TextShoesEffect").GetComponent<TextObj>().
                SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerSpd()), Mathf.Round(Global.GetPlayerSpd2(levelPow * 5 * this.rate)));
            }
        } else {
            if (Global.GetPlayerMageSpd2(levelPow * 5 * this.rate) >= 10000000) {//1000万以上
                GameObject.Find("TextShoesEffect").GetComponent<TextObj>().
                SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageSpd()).ToString("0.##E+0"), Mathf.Round(Global.GetPlayerMageSpd2(levelPow * 5 * this.rate)).ToString("0.##E+0"));
            } else {
                GameObject.Find("TextShoesEffect").GetComponent<TextObj>().
                SetLabelFormat("{0} >> {1}", Mathf.Round(Global.GetPlayerMageSpd()), Mathf.Round(Global.GetPlayerMageSpd2(levelPow * 5 * this.rate)));
            }
        }

        Global.CoinSetLabel();

        yield return new WaitForSeconds(Global.BUTTON_TIME2);
        if (Global.saveData.Coin < buyCoin-0.5f) {
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = false;
        } else {
            GameObject.Find("ButtonBuyShoes").GetComponent<ButtonObj>().Enabled = true;
        }

    }

}
