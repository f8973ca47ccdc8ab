/*
 * Points a hand at the next tutorial target and animates it by swapping two sprites. Update places
 * it each frame from the save data's tutorial flags and resource amounts, and parks it at x 10000
 * to hide it. FixedUpdate counts unpaused steps in _tAnim and picks the sprite from that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideHand : MonoBehaviour
{
    public Sprite sprHand0;
    public Sprite sprHand1;

    int _tAnim = 0;


    // Use this for initialization
    void Start()
    {
        this.transform.localPosition = new Vector3(10000, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMgr._state == GameMgr.eState.Main && !Global.PauseFlag)
        {
            // Later checks overwrite earlier ones, so the priority is Attack, Shop, Skill,
            // Miracle, Hero. With Skill set and XP 200, plus Shop set and Coin 150, the hand ends
            // at (-210, -590). If no inner check passes, the hand stays hidden.
            if (Global.saveData.TutorialFlagAttack || Global.saveData.TutorialFlagShop || Global.saveData.TutorialFlagSkill || Global.saveData.TutorialFlagMiracle || !Global.saveData.TutorialFlagHero)
            {
                this.transform.localPosition = new Vector3(10000, 0, 0);

                if (!Global.saveData.TutorialFlagHero && Global.saveData.LVMage>0)
                {
                    this.transform.localPosition = new Vector3(310, -590, 0);
                }

                if (Global.saveData.TutorialFlagMiracle && Global.saveData.Dia > 0)
                {
                    this.transform.localPosition = new Vector3(150, -590, 0);
                }

                if (Global.saveData.TutorialFlagSkill && Global.saveData.XP >= 100f)
                {
                    this.transform.localPosition = new Vector3(-40, -590, 0);
                }
                if (Global.saveData.TutorialFlagShop && Global.saveData.Coin >= 100f)
                {
                    this.transform.localPosition = new Vector3(-210, -590, 0);
                }

                if (Global.saveData.TutorialFlagAttack)
                {
                    this.transform.localPosition = new Vector3(0, 400, 0);
                }
            }
            else
            {
                this.transform.localPosition = new Vector3(10000, 0, 0);
            }
        }
        else
        {
            this.transform.localPosition = new Vector3(10000, 0, 0);
        }
    }

    void FixedUpdate()
    {
        if(Global.PauseFlag)
        {
            return;
        }

        _tAnim++;
        if (Global.saveData.TutorialFlagAttack)
        {
            // The Attack cycle is 64 steps, with sprHand0 for the first 16. For example, _tAnim 70
            // gives 6 and shows sprHand0, while _tAnim 90 gives 26 and shows sprHand1.
            if (_tAnim % 64 < 16)
            {
                GetComponent<Image>().sprite = sprHand0;
            }
            else
            {
                GetComponent<Image>().sprite = sprHand1;
            }
        }else
        {
            // Other tutorials use a 32-step cycle, split evenly between the two sprites.
            if(_tAnim % 32 < 16)
            {
                GetComponent<Image>().sprite = sprHand0;
            }
            else
            {
                GetComponent<Image>().sprite = sprHand1;
            }
        }
    }

    public void Hide()
    {
        this.transform.localPosition = new Vector3(10000, 0, 0);
    }

}
