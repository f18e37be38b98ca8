/*
 * Forwards clicks on the car park window's buttons as named dispatcher events and, when the window
 * is destroyed, calls Destroy on the CarParkCtrl singleton; the other fields are references set in
 * the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UICarparkView : UIWindowViewBase
{
    /// <summary>
    /// 占星屋按钮
    /// </summary>
    public GameObject Btn_Carpark;
    /// <summary>
    /// 光环按钮
    /// </summary>
    public GameObject Btn_aureole;
    /// <summary>
    /// 商店按钮
    /// </summary>
    public GameObject Btn_shop;
    /// <summary>
    /// 我的车库按钮
    /// </summary>
    public GameObject Btn_meCatpark;
    /// <summary>
    /// 屏蔽商店按钮
    /// </summary>
    public GameObject Btn_shopno;
    /// <summary>
    /// 屏蔽我的车库按钮
    /// </summary>
    public GameObject Btn_meCatparkno;
    /// <summary>
    /// Grid
    /// </summary>
    public UIGrid m_Grid;
    /// <summary>
    /// ScrollVIew
    /// </summary>
    public UIScrollView m_ScrollVIew;
    /// <summary>
    /// 退出按钮
    /// </summary>
    public GameObject Btn_exit;

    //引导用按钮
    public CarSkillinfo carinfo;
    public Animation CarinfoAnimation;

    public List<CarparkpanellItem> CarparkpanellItems;

    //滚动列表
    public UIWrapContent m_UIWrapContent;

    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// A null sender is ignored, and matching is by GameObject name, case-insensitive, with the
    /// first matching branch winning. Btn_shopno and Btn_meCatparkno have no branch, so clicks on
    /// them dispatch nothing here. This override does not call base.OnGetBtnClick.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        if (go != null)
        {
            if (this.Btn_Carpark != null && go.name.Equals(this.Btn_Carpark.name, StringComparison.CurrentCultureIgnoreCase))
            {

                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarparkpanel_Btn_Carpark");

            }
            else if (this.Btn_aureole != null && go.name.Equals(this.Btn_aureole.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarparkpanel_Btn_aureole");

            }
            else if (this.Btn_shop != null && go.name.Equals(this.Btn_shop.name, StringComparison.CurrentCultureIgnoreCase))
            {
               DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarparkpanel_Btn_shop");
            }
            else if (this.Btn_meCatpark != null && go.name.Equals(this.Btn_meCatpark.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarparkpanel_Btn_meCatpark");
            }
            else if (this.Btn_exit != null && go.name.Equals(this.Btn_exit.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarparkpanel_Btn_exit");
            }
        }
    }

    /// <summary>
    /// Runs the base cleanup first, then calls Destroy on the CarParkCtrl singleton along with the
    /// view.
    /// </summary>
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();

        UISingleton<CarParkCtrl>.Instance.Destroy();
    }

    /// <summary>
    /// Nothing extra is done when the window opens.
    /// </summary>
    protected override void OnOpen()
    {

    }
}
