/*
 * Runs the hero selection window, which opens and closes by moving GameMgr._backHero between the
 * origin and x 10000. Each button action first moves tomeiPanel to the origin, waits
 * Global.BUTTON_TIME in a coroutine and then acts. Closing re-enables the hero buttons,
 * deactivates the window and resumes the game. The change buttons then set GameMgr._state to
 * switch the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HeroMgr : MonoBehaviour
{
    public Sprite sprLocked;

    public Sprite sprMage;

    float lPositionX;
    float lPositionY;
    float lPositionZ;

    // Use this for initialization
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so the window must be cached here before it
        // is deactivated.
        GameMgr._backHero = GameObject.Find("backHero");
        GameMgr._backHero.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameMgr._backHero.transform.localPosition.x==0)
            {
                // Escape closes only an open window with no delayed button action pending, which
                // is when tomeiPanel sits away from the origin.
                if(GameObject.Find("tomeiPanel").transform.localPosition.x!=0)
                {
                    closeWindow();
                    Global.MsgBoxBackCount = 10;
                }
            }
        }
    }

    public void openWindow()
    {

        if (Global.saveData.LVMage > 0)
        {
            GameObject.Find("ImageMage").GetComponent<Image>().sprite = sprMage;

            GameObject.Find("TextNameMage").GetComponent<TextObj>().SetLabelFormat("MAGE");
            // The button for the current character is disabled: PlayerSelect 0 disables
            // ButtonChangeBrave and 1 disables ButtonChangeMage, while other values leave both as
            // they were. With LVMage 0 none of this runs, and the window still opens.
            if (Global.saveData.PlayerSelect == 0)
            {
                GameObject.Find("ButtonChangeBrave").GetComponent<ButtonObj>().Enabled = false;
                GameObject.Find("ButtonChangeMage").GetComponent<ButtonObj>().Enabled = true;
            }
            else if (Global.saveData.PlayerSelect == 1)
            {
                GameObject.Find("ButtonChangeBrave").GetComponent<ButtonObj>().Enabled = true;
                GameObject.Find("ButtonChangeMage").GetComponent<ButtonObj>().Enabled = false;
            }
        }
        // Coroutines are started by name, so renaming GoOpenWindow breaks this call without a
        // compile error.
        StartCoroutine("GoOpenWindow");

    }

    IEnumerator GoOpenWindow()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        GameMgr._backHero.transform.localPosition = new Vector3(0, 0, 0);
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
    }

    public void OnClickCloseHero()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        StartCoroutine("GoToCloseHero");
    }
    IEnumerator GoToCloseHero()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        closeWindow();
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(10000, 0, 0);
    }

    void closeWindow()
    {
        GameMgr._backHero.transform.localPosition = new Vector3(10000, 0, 0);
        ButtonObj but = MyCanvas.Find<ButtonObj>("ButtonCloseHero");
        but.Enabled = true;
        but = MyCanvas.Find<ButtonObj>("ButtonHero");
        but.Enabled = true;

        Global.HeroBackFlag = false;
        GameMgr._backHero.SetActive(false);

        Global.Resume();
    }

    public void OnClickChangeBrave()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        StartCoroutine("GoToChangeBrave");
    }
    IEnumerator GoToChangeBrave()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        closeWindow();
        // The state is set only after closeWindow has hidden the window and resumed the game.
        GameMgr._state = GameMgr.eState.ChangeToBrave;
    }
    public void OnClickChangeMage()
    {
        GameObject.Find("tomeiPanel").transform.localPosition = new Vector3(0, 0, 0);
        StartCoroutine("GoToChangeMage");
    }
    IEnumerator GoToChangeMage()
    {
        yield return new WaitForSeconds(Global.BUTTON_TIME);
        closeWindow();
        GameMgr._state = GameMgr.eState.ChangeToMage;
    }

}
