/*
 * Gold shop window that reports its exit, left and right buttons as UI events. Its item lists,
 * panel and scroll view are public fields for other code to fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GARVILIO.Data;
using ZalviTix;

public class UIGoldShopView : UIWindowViewBase
{
    #region Serializable Fields

    [SerializeField]
    private GameObject Btn_Exit;

    public GameObject Btn_left;

    public GameObject Btn_right;

    public List<GoldShopItem> GoldShopItemList;

    public List<GoldShopItem> DiamondShopItemList;

    #endregion Serializable Fields

    public UIPanel _Panel;

    public UIScrollView _ScrollView;

    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Writes the drag delta to the Unity console and does nothing else.
    /// </summary>
    void OnDragObj(GameObject go, Vector2 delta)
    {
        Debug.Log(delta);
    }



    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        // These are three separate ifs, so an object whose name matches several buttons fires each
        // matching event; names are compared ignoring case.
        if (Btn_Exit != null && go.name.Equals(Btn_Exit.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIGoldShopView_Btn_Exit);
        }

        if (Btn_left != null && go.name.Equals(Btn_left.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIGoldShopView_Btn_left);
        }

        if (Btn_right != null && go.name.Equals(Btn_right.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIGoldShopView_Btn_right);
        }

    }
   
    protected override void OnOpen()
    {
        
    }
}
