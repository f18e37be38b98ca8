/*
 * Drives a two-page shop in one horizontally scrolling panel: gold items on the first page at x 0,
 * diamond items on the second. SetData picks the starting page before OpenView. When the window
 * arrives, GetUIWindowViewBase hooks the drag callbacks, positions the panel and fills both item
 * lists from the shop table. Arrow buttons spring the panel to a page and swap which arrow is
 * visible, while a finished free drag snaps to the nearer page.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShopCtrl : UISingleton<GoldShopCtrl>, ISystemCtrl
{
    public UIGoldShopView m_UIGoldShopView;

    /// <summary>
    /// 0 starts on the gold page; any other value starts on the diamond page.
    /// </summary>
    public int itemtype;

    /// <summary>
    /// Set by either arrow button and cleared when a drag starts, so a drag-finished callback after
    /// a button press does not snap the panel again.
    /// </summary>
    private bool isclick;

    /// <summary>
    /// Page spacing used for snapping: 935 - 24 = 911, so the switch point is 455.5.
    /// </summary>
    private float dis = 935-24;

    private bool isDrag;

    public GoldShopCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGoldShopView_Btn_Exit", GoldShopExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGoldShopView_Btn_left", GoldShopLeft);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGoldShopView_Btn_right", GoldShopRight);
    }

    /// <summary>
    /// The right arrow springs the panel left onto the second page, which is why it calls GoLeft.
    /// </summary>
    void GoldShopRight(object[] p)
    {
        isclick = true;
        GoLeft();

    }

    void GoldShopLeft(object[] p)
    {
        isclick = true;
        GoRight();

    }

    void GoLeft()
    {
        SpringPanel.Begin(m_UIGoldShopView._ScrollView.gameObject, new Vector3(-930f, 0, 0), 10f);
        m_UIGoldShopView.Btn_left.SetActive(true);
        m_UIGoldShopView.Btn_right.SetActive(false);
    }

    void GoRight()
    {
        SpringPanel.Begin(m_UIGoldShopView._ScrollView.gameObject, new Vector3(0, 0, 0), 10f);
        m_UIGoldShopView.Btn_left.SetActive(false);
        m_UIGoldShopView.Btn_right.SetActive(true);
    }

    private void onDragStarted()
    {
        isclick = false;
    }
    private void onDragFinished()
    {
        if (!isclick)
        {
            // The absolute x is used, so a panel at -500 gives 500, past 455.5, and snaps to the
            // second page; -300 gives 300 and snaps back to the first.
            float xPos = Mathf.Abs(m_UIGoldShopView._Panel.transform.localPosition.x);
            if (xPos < (dis / 2))
            {
                GoRight();
            }
            else
            {
                GoLeft();
            }

        }

    }


    void GoldShopExit(object[] p)
    {
        if (m_UIGoldShopView == null)
        {
            return;
        }
        m_UIGoldShopView.CloseSecondLevelUI();
    }

    public void SetData(int _itemtype)
    {
        itemtype = _itemtype;
    }
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_UIGoldShopView = obj.GetComponent<UIGoldShopView>();
        m_UIGoldShopView._ScrollView.onDragStarted = onDragStarted;
        m_UIGoldShopView._ScrollView.onDragFinished = onDragFinished;
        InitData();
    }



    public void InitData()
    {

        if (itemtype == 0)
        {
            //金币
            m_UIGoldShopView._Panel.transform.localPosition = new Vector3(0, 0, 0);
            m_UIGoldShopView._Panel.clipOffset = new Vector3(0, 0, 0);
            m_UIGoldShopView.Btn_left.SetActive(false);
            m_UIGoldShopView.Btn_right.SetActive(true);
        }
        else
        {
            //钻石
            m_UIGoldShopView._Panel.clipOffset = new Vector3(935f, 0, 0);
            m_UIGoldShopView._Panel.transform.localPosition = new Vector3(-935f, 0, 0);
            m_UIGoldShopView.Btn_left.SetActive(true);
            m_UIGoldShopView.Btn_right.SetActive(false);
        }
        //金币列表
        List<GoldShopData> list = SingletonTable<GoldShopDataManager>.Instance.GetTypeData(0);
        // Rows are written by index into the view's slots, so the view must hold at least as many
        // slots as the table has rows of each type.
        for (int i = 0; i < list.Count; i++)
        {
            m_UIGoldShopView.GoldShopItemList[i].Init(list[i]);

        }
        //钻石列表
        List<GoldShopData> list2 = SingletonTable<GoldShopDataManager>.Instance.GetTypeData(1);
        for (int i = 0; i < list2.Count; i++)
        {
            m_UIGoldShopView.DiamondShopItemList[i].Init(list2[i]);
        }

    }


    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGoldShopView_Btn_Exit", GoldShopExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGoldShopView_Btn_left", GoldShopLeft);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGoldShopView_Btn_right", GoldShopRight);
    }
}
