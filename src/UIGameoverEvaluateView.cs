/*
 * Shows the end-of-level evaluation. InitData reads a three-bit star mask and the level's three
 * descriptions, switches between the victory and fail panels, and styles each condition line as
 * met or not. PlayEffect then reveals the earned stars one after another using timed Invoke calls.
 * Button clicks are matched by object name and forwarded as dispatcher events.
 */
using UnityEngine;
using ZalviTix;

public class UIGameoverEvaluateView : UIWindowViewBase {

    [SerializeField]
    GameObject Btn_exit;
    [SerializeField]
    GameObject Btn_Return;

    [SerializeField]
    GameObject victory;
    [SerializeField]
    GameObject fail;
    [SerializeField]
    UISprite star1;
    [SerializeField]
    UISprite star2;
    [SerializeField]
    UISprite star3;
    [SerializeField]
    UISprite sp_icon1;
    [SerializeField]
    UISprite sp_icon2;
    [SerializeField]
    UISprite sp_icon3;
    [SerializeField]
    UILabel lb_info1;
    [SerializeField]
    UILabel lb_info2;
    [SerializeField]
    UILabel lb_info3;

    /// <summary>
    /// Count of earned stars, added up in InitData and read by PlayEffect. No shown code resets it.
    /// </summary>
    int starnum = 0;

    [SerializeField]
    GameObject SrarEffect1;
    [SerializeField]
    GameObject SrarEffect2;
    [SerializeField]
    GameObject SrarEffect3;

    protected override void OnOpen()
    {
    }


    protected override void OnGetBtnClick(GameObject go)
    {
        // The clicked object is matched to a button by name, ignoring case, and a named event
        // string is dispatched.
        if (Btn_exit != null && go.name.Equals(Btn_exit.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIGameoverEvaluateView_Btn_exit");
        }
        else if (Btn_Return != null && go.name.Equals(Btn_Return.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIGameoverEvaluateView_Btn_Return");
        }
	}

    public void InitData(s2c_cpylevel_evaluate cCpylevelEvaluate)
    {
        // Bits 0, 1 and 2 of star flag conditions 1, 2 and 3; e.g. star = 5 (binary 101) meets
        // conditions 1 and 3.
        bool starevaluate1 = ((cCpylevelEvaluate.star & (1 << 0)) != 0);
        bool starevaluate2 = ((cCpylevelEvaluate.star & (1 << 1)) != 0);
        bool starevaluate3 = ((cCpylevelEvaluate.star & (1 << 2)) != 0);

        CopylevelInfo lvinfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(cCpylevelEvaluate.levelid);

        // With no bit set, the fail panel shows and no condition lines or stars are touched.
        if (!starevaluate1 && !starevaluate2 && !starevaluate3)
        {
            victory.SetActive(false);
            fail.SetActive(true);
        }
        else
        {
            victory.SetActive(true);
            fail.SetActive(false);

            lb_info1.text = lvinfo.dscr1;
            lb_info2.text = lvinfo.dscr2;
            lb_info3.text = lvinfo.dscr3;

            // Every star object is hidden here. Met conditions get the bright icon and white text
            // and raise starnum; unmet ones get the dim icon, grey text and an unlit star sprite.
            if (starevaluate1)
            {
                starnum++;
                sp_icon1.spriteName = "zhandoupingjia_003";
                lb_info1.color = new Color(1,1,1);
                star1.gameObject.SetActive(false);
            }
            else
            {
                sp_icon1.spriteName = "zhandoupingjia_00302";
                lb_info1.color = new Color(0.713f, 0.713f, 0.705f);
                star1.spriteName = "zhandoupingjia_xingxing02";
                star1.gameObject.SetActive(false);
            }
            if (starevaluate2)
            {
                starnum++;
                sp_icon2.spriteName = "zhandoupingjia_003";
                lb_info2.color = new Color(1, 1, 1);
                star2.gameObject.SetActive(false);
            }
            else
            {
                sp_icon2.spriteName = "zhandoupingjia_00302";
                lb_info2.color = new Color(0.713f, 0.713f, 0.705f);
                star2.spriteName = "zhandoupingjia_xingxing04";
                star2.gameObject.SetActive(false);
            }
            if (starevaluate3)
            {
                starnum++;
                sp_icon3.spriteName = "zhandoupingjia_003";
                lb_info3.color = new Color(1, 1, 1);
                star3.gameObject.SetActive(false);
            }
            else
            {
                sp_icon3.spriteName = "zhandoupingjia_00302";
                lb_info3.color = new Color(0.713f, 0.713f, 0.705f);
                star3.spriteName = "zhandoupingjia_xingxing04";
                star3.gameObject.SetActive(false);
            }

            PlayEffect();
        }
    }

    void PlayEffect()
    {
        // Stars are lit from the first slot by count alone. One star shows star1 at once, two add
        // star2 after 0.5 seconds, and three add star3 after 1 second, each with its effect
        // object.
        if (starnum == 1)
        {
            star1.gameObject.SetActive(true);
            star1.spriteName = "zhandoupingjia_xingxing01";
            SrarEffect1.SetActive(true);
        }
        else if (starnum == 2)
        {
            star1.gameObject.SetActive(true);
            star1.spriteName = "zhandoupingjia_xingxing01";
            SrarEffect1.SetActive(true);
            Invoke("PlayEffectStar2", 0.5f);
        }
        else if (starnum == 3)
        {
            star1.gameObject.SetActive(true);
            star1.spriteName = "zhandoupingjia_xingxing01";
            SrarEffect1.SetActive(true);
            Invoke("PlayEffectStar2", 0.5f);
            Invoke("PlayEffectStar3", 1f);
        }

	}

    private void PlayEffectStar3()
    {
        star3.gameObject.SetActive(true);
        star3.spriteName = "zhandoupingjia_xingxing03";
        SrarEffect3.SetActive(true);
    }

    private void PlayEffectStar2()
    {
        star2.gameObject.SetActive(true);
        star2.spriteName = "zhandoupingjia_xingxing03";
        SrarEffect2.SetActive(true);
    }

}
