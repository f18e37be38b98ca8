/*
 * Drives the player info window. OpenView opens it through UIViewUtil, and the load callback hides
 * the currency bar, passes the stored player data to the view, builds the head icon list and loads
 * the random name tables. Button presses arrive as dispatcher events that are registered in the
 * constructor and removed in Dispose; they open renaming, confirm a name, roll a random name,
 * scroll the icon list or show it. SetData has to run before the window loads, because the
 * callback hands whatever _data holds to InitData. ResetDataEmpty shows the currency bar again and
 * releases the icon prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ZalviTix;

/// <summary>
/// 玩家信息Ctrl
/// </summary>
public class PlayerInfoCtrl : UISingleton<PlayerInfoCtrl>, ISystemCtrl
{
    public UIPlayerInfoView m_UIPlayerInfoView;
    private stMiniPlayerInfo _data;
    private GameObject ChangeHeadIconObj;
    /// <summary>
    /// Resource name of the head icon item prefab; the same name loads it in LoadChangeHeadIconObj
    /// and deletes it in ResetDataEmpty.
    /// </summary>
    private string ChangeHeadIconName = "changeheadiconitem";
    //名称
    private List<string> _name1Lst = new List<string>();
    /// <summary>
    /// The three lists run in parallel with one entry per name config row, and GetRandomName joins
    /// one part from each, in list order.
    /// </summary>
    private List<string> _name2Lst = new List<string>();
    private List<string> _name3Lst = new List<string>();
    /// <summary>
    /// 构造函数监听名字和头像切换
    /// </summary>
    public PlayerInfoCtrl()
    {
        //改名按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_changename.ToString(), OnClickReNameBtn);
        //改头像按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_changehead.ToString(), OnClickReIconBtn);
        //改名按钮确认
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_renamebtn.ToString(), OnClickReNameOkBtn);
        //随机名字
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_reheadbtn.ToString(), OnClickRandomNameBtn);
        //向左
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_btn_left.ToString(), OnClickLeft);
        //向右
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIPlayerInfoView_btn_right.ToString(), OnClickRight);
    }

    private void OnClickRight(object[] p)
    {
        // Left and right scroll the head list by the same step in opposite directions; both need
        // the view to be loaded already.
        this.m_UIPlayerInfoView._HeadScrollView.Scroll(5f);
    }

    private void OnClickLeft(object[] p)
    {
        this.m_UIPlayerInfoView._HeadScrollView.Scroll(-5f);
    }

    /// <summary>
    /// 点击随机名字
    /// </summary>
    /// <param name="p"></param>
    private void OnClickRandomNameBtn(object[] p)
    {
        string rName = GetRandomName();
        this.m_UIPlayerInfoView.SetRandomNameLbl(rName);
    }

    /// <summary>
    /// 点击改名按钮
    /// </summary>
    /// <param name="p"></param>
    private void OnClickReNameBtn(object[] p)
    {
        this.m_UIPlayerInfoView.SetReNameObjActive(true);
    }

    /// <summary>
    /// 点击更改头像按钮
    /// </summary>
    /// <param name="p"></param>
    private void OnClickReIconBtn(object[] p)
    {
        //显示头像列表
        this.m_UIPlayerInfoView._objIconLst.SetActive(true);
        // The items were created in UpdateHeadIconLst; here only their selected state is
        // refreshed. Activating the list first matters, because the lookup skips inactive
        // children.
        UpdateSelectIconState();
    }

    /// <summary>
    /// 点击改名确认按钮
    /// </summary>
    /// <param name="p"></param>
    private void OnClickReNameOkBtn(object[] p)
    {
        this.m_UIPlayerInfoView.DealReName();
    }
    /// <summary>
    /// 数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(stMiniPlayerInfo data)
    {
        // Only stored here; it reaches the view when the window finishes loading.
        _data = data;
    }
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(GameObject obj)
    {
        //隐藏货币条
        UISingleton<CurrencyResCtrl>.Instance.Hide();
        m_UIPlayerInfoView = obj.GetComponent<UIPlayerInfoView>();
        // The view is assigned before LoadChangeHeadIconObj, whose list building reads the view's
        // grid, icon list object and head icon id.
        m_UIPlayerInfoView.InitData(_data);
        LoadChangeHeadIconObj();
        LoadRandomNameData();
    }
    public override void Dispose()
    {
        base.Dispose();
        //改名按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_changename.ToString(), OnClickReNameBtn);
        //改头像按钮
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_changehead.ToString(), OnClickReIconBtn);
        //改名按钮确认
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_renamebtn.ToString(), OnClickReNameOkBtn);
        //随机名字
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_reheadbtn.ToString(), OnClickRandomNameBtn);
        //向左
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_btn_left.ToString(), OnClickLeft);
        //向右
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
                UIDispatcher.eEvent.UIPlayerInfoView_btn_right.ToString(), OnClickRight);
    }
    /// <summary>
    /// 清空持有数据
    /// </summary>
    public void ResetDataEmpty()
    {
        UISingleton<CurrencyResCtrl>.Instance.Show();
        ChangeHeadIconObj = null;
        // Drops the prefab reference, then deletes the resource under the same name that loaded
        // it.
        ResourceManager.DeleteResource(ChangeHeadIconName);
    }
    /// <summary>
    /// 更新玩家名字
    /// </summary>
    /// <param name="name"></param>
    public void UpdatePlayerName(string name)
    {
        if (m_UIPlayerInfoView == null)
        {
            return;
        }
        this.m_UIPlayerInfoView.SetPlayerName(name);
    }
    /// <summary>
    /// 更新玩家头像
    /// </summary>
    /// <param name="id"></param>
    public void UpdatePlayerIcon(int id)
    {
        this.m_UIPlayerInfoView._RoleHeadIconID = id;
        // An id with no table row returns here, leaving the portrait sprite unchanged even though
        // _RoleHeadIconID was set on the line above.
        HeadIconData data = SingletonTable<HeadIconManager>.Instance.GetItem(id);
        if (data == null)
        {
            return;
        }
        if (null == m_UIPlayerInfoView)
        {
            return;
        }
        // The portrait uses the large sprite name (resource_name_max), while list items use
        // resource_name_min.
        m_UIPlayerInfoView.tex_touxiang.spriteName = data.resource_name_max;
    }
    /// <summary>
    /// 加载头像资源
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="param"></param>
    private void LoadRoleIconCallBack(UnityEngine.Object obj, ParamData param)
    {
        // The cast yields null if the loaded asset is not a Texture.
        m_UIPlayerInfoView._spIcon.mainTexture = obj as Texture;
    }
    /// <summary>
    /// 加载头像列表物体
    /// </summary>
    public void LoadChangeHeadIconObj()
    {
        // Loads the prefab synchronously and passes it straight to the callback with no parameter
        // data.
        GameObject obj = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI,
                    ChangeHeadIconName) as GameObject;
        ChangeHeadIconCallback(obj, null);
    }
    /// <summary>
    /// 资源回调函数
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param>
    void ChangeHeadIconCallback(UnityEngine.Object asset, ParamData param)
    {
        ChangeHeadIconObj = asset as GameObject;
        UpdateHeadIconLst();
    }
    /// <summary>
    /// 更新头像列表
    /// </summary>
    public void UpdateHeadIconLst()
    {
        // Nothing is built when either the grid or the prefab is missing.
        if (m_UIPlayerInfoView._iconGrid == null || ChangeHeadIconObj == null)
        {
            return;
        }
        HeadIconData[] icons = SingletonTable<HeadIconManager>.Instance.GetAllItem();
        if (icons == null)
        {
            return;
        }
        if (null == ChangeHeadIconObj)
        {
            return;
        }
        // The list object is active while items are created and repositioned, then hidden again at
        // the end, so it stays closed until OnClickReIconBtn shows it.
        m_UIPlayerInfoView._objIconLst.SetActive(true);
        for (int i = 0; i < icons.Length; i++)
        {
            // One item is created per icon row; each call adds new children to the grid and does
            // not remove earlier ones.
            GameObject tmpObj = GameObject.Instantiate(ChangeHeadIconObj) as GameObject;
            if (null == tmpObj)
            {
                continue;
            }
            // After parenting, resetting local position, rotation and scale places each item at
            // the grid's origin and scale before Reposition lays them out.
            tmpObj.transform.parent = m_UIPlayerInfoView._iconGrid.transform;
            tmpObj.transform.localPosition = Vector3.zero;
            tmpObj.transform.localRotation = Quaternion.identity;
            tmpObj.transform.localScale = Vector3.one;
            ChangeHeadIconItem item = tmpObj.GetComponent<ChangeHeadIconItem>();
            if (null == item)
            {
                continue;
            }
            // Each item receives its icon id (deadid), its small sprite name and the view's
            // current head icon id, then updates its selected state.
            item.InitData(icons[i].deadid, icons[i].resource_name_min, m_UIPlayerInfoView._RoleHeadIconID);
            item.UpdateSelectState();
        }
        m_UIPlayerInfoView._iconGrid.Reposition();
        m_UIPlayerInfoView._objIconLst.SetActive(false);
    }
    private void UpdateSelectIconState()
    {
        // GetComponentsInChildren without arguments skips inactive objects, so this finds items
        // only while the icon list is active, as OnClickReIconBtn ensures.
        ChangeHeadIconItem[] items = m_UIPlayerInfoView._iconGrid.GetComponentsInChildren<ChangeHeadIconItem>();
        if (items == null)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                continue;
            }
            items[i].UpdateSelectState();
        }
    }
    /// <summary>
    /// 隐藏头像列表
    /// </summary>
    public void HideReIconobj()
    {
        if (null == m_UIPlayerInfoView)
        {
            return;
        }
        m_UIPlayerInfoView._objIconLst.SetActive(false);
    }
    /// <summary>
    /// 加载随机名字配置
    /// </summary>
    private void LoadRandomNameData()
    {
        // The lists are cleared first, so reopening the window does not append the rows a second
        // time; with no config rows they stay empty.
        _name1Lst.Clear();
        _name2Lst.Clear();
        _name3Lst.Clear();
        RandomNameConfigData[] datas = SingletonTable<RandomNameConfigManager>.Instance.GetAllItem();
        if (datas == null || datas.Length == 0)
        {
            return;
        }
        for (int i = 0; i < datas.Length; i++)
        {
            _name1Lst.Add(datas[i].name1);
            _name2Lst.Add(datas[i].name2);
            _name3Lst.Add(datas[i].name3);
        }
    }
    /// <summary>
    /// 随机得到一个名字
    /// </summary>
    /// <returns></returns>
    private string GetRandomName()
    {
        // The int overload of Range excludes its upper bound, so each index lies between 0 and 99.
        // Each list therefore needs at least 100 entries, or the indexing throws, and entries past
        // index 99 are never picked.
        int index1 = UnityEngine.Random.Range(0, 100);
        int index2 = UnityEngine.Random.Range(0, 100);
        int index3 = UnityEngine.Random.Range(0, 100);
        //Range取得的随机数是左闭右开区间
        return _name1Lst[index1] + _name2Lst[index2] + _name3Lst[index3];
    }
}
