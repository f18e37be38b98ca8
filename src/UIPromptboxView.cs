/*
 * Shows one of several purchase and promotion prompts, picked by InitType, and forwards its button
 * clicks as named UIDispatcher events for other code to handle. For the rank promotion prompt it
 * also closes itself after two seconds through a coroutine. On destroy it notifies PromptboxCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI提示信息框
/// </summary>
public class UIPromptboxView : UIWindowViewBase
{
    /// <summary>
    /// Panels switched by InitType; result is the shared container for the purchase panels, and
    /// DanPromote is shown in its place for promotions.
    /// </summary>
    [SerializeField] GameObject diamondNoEnough;
    [SerializeField] GameObject goldNoEnough;
    [SerializeField] GameObject buySure;
    [SerializeField] GameObject DanPromote;
    [SerializeField] GameObject result;
    //每个按钮分别是金币广告，金币兑换，钻石广告，钻石兑换，确定购买，取消,打叉
    [SerializeField] GameObject Btn_goldadvertisement;
    [SerializeField] GameObject Btn_goldexchange;
    [SerializeField] GameObject Btn_diamondadvertisement;
    [SerializeField] GameObject Btn_diamondexchange;
    [SerializeField] GameObject Btn_Surebuy;
    [SerializeField] GameObject Btn_undo;
    [SerializeField] GameObject Btn_PromptboxBg;
    [SerializeField] GameObject Btn_PromPtBoxExit;

    /// <summary>
    /// Icon and text of the promotion panel, filled from the optional Fractionposition passed to
    /// InitType.
    /// </summary>
    [SerializeField] private UISprite sp_duanicon;
    [SerializeField] private UILabel lb_Duan;

    protected override void OnStart()
    {
        base.OnStart();
    }

    #region 点击事件
    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);
        // Each button is matched by GameObject name, case-insensitively, and only the first match
        // dispatches; every event string must match its listener exactly as written.
        if (Btn_goldadvertisement != null && go.name.Equals(Btn_goldadvertisement.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxpanel_Btn_goldadvertisement");
        }
        else if (Btn_goldexchange != null && go.name.Equals(Btn_goldexchange.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxpanel_Btn_goldexchange");
        }
        else if (Btn_diamondadvertisement != null && go.name.Equals(Btn_diamondadvertisement.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxView_Btn_diamondadvertisement");
        }
        else if (Btn_diamondexchange != null && go.name.Equals(Btn_diamondexchange.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxview_Btn_diamondexchange");
        }
        else if (Btn_Surebuy != null && go.name.Equals(Btn_Surebuy.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxView_Btn_Surebuy");
        }
        else if (Btn_undo != null && go.name.Equals(Btn_undo.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxview_Btn_exit");
        }
        else if (Btn_PromptboxBg != null && go.name.Equals(Btn_PromptboxBg.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxpanel_Btn_PromptboxBg");
        }
        else if (Btn_PromPtBoxExit != null && go.name.Equals(Btn_PromPtBoxExit.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPromptboxpanel_Btn_PromPtBoxExit");
        }
    }
    #endregion
    /// <summary>
    /// Activates the panels for the given type. A type not listed in any branch changes nothing and
    /// leaves the panels that were already active.
    /// </summary>
    public void InitType(PromptboxType _promptboxType, Fractionposition duan = null)
    {
        // The confirm-purchase types share one layout: the result container with only the
        // buy-confirm panel inside it.
        if (_promptboxType == PromptboxType.Carbutsure ||
            _promptboxType == PromptboxType.Goldbutsure ||
            _promptboxType == PromptboxType.PartsShop ||
            _promptboxType == PromptboxType.Material||
            _promptboxType == PromptboxType.Component)
        {
            result.SetActive(true);
            diamondNoEnough.SetActive(false);
            goldNoEnough.SetActive(false);
            buySure.SetActive(true);
            DanPromote.gameObject.SetActive(false);
        }
        else if (_promptboxType == PromptboxType.diamond)
        {
            result.SetActive(true);
            diamondNoEnough.SetActive(true);
            goldNoEnough.SetActive(false);
            buySure.SetActive(false);
            DanPromote.gameObject.SetActive(false);
        }
        else if (_promptboxType == PromptboxType.gold)
        {
            result.SetActive(true);
            diamondNoEnough.SetActive(false);
            goldNoEnough.SetActive(true);
            buySure.SetActive(false);
            DanPromote.gameObject.SetActive(false);
        }
        else if (_promptboxType == PromptboxType.DanPromote)
        {
            // Promotion hides the purchase container and starts the two-second auto close; the
            // icon and text are filled only when duan is given, otherwise the previous ones
            // remain.
            DanPromote.gameObject.SetActive(true);
            result.SetActive(false);
            Buysuccess();
            if (duan != null)
            {
                sp_duanicon.spriteName = duan.resnameda;
                lb_Duan.text = duan.position;
            }
        }
    }

    /// <summary>
    /// Starts a two-second wait after which CloseSecondLevelUI closes this prompt; each call starts
    /// a separate coroutine.
    /// </summary>
    public void Buysuccess() {
        StartCoroutine(closEnumerable(2f));
    }

    private IEnumerator closEnumerable(float time)
    {
        // WaitForSeconds counts scaled time, so a time scale of zero holds the prompt open.
        yield return new WaitForSeconds(time);
        CloseSecondLevelUI();
    }

    protected override void OnOpen()
    {
    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        // Notifies the controller after the base teardown has run.
        UISingleton<PromptboxCtrl>.Instance.BeforeOnDestroy();
    }
}
