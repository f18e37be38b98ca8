/*
 * Builds and refreshes the achievement and task lists of the achievement window, and plays coin
 * and diamond effects that fly to the currency bar. SetData stores the list before OpenView. The
 * open callback keeps the view, shows the currency bar, fills the achievement grid and sets both
 * red dots from GlobalFunc._redState. Each grid is first filled from a loaded template, which the
 * Refresh methods reuse to rebuild the grid from new data in Sort order. Fly effects go into a
 * dictionary keyed by spawn time, which DealEffectUpdate and Destroy clean up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementCtrl : UISingleton<AchievementCtrl>, ISystemCtrl
{
    public UIAchievementView m_UIAchievementView;
    /// <summary>
    /// Data from SetData, read when the window opens; when it is null or empty the achievement grid
    /// is not built.
    /// </summary>
    private s2c_achievementdata[] _Lst;
    /// <summary>
    /// Prefab kept by ItemCallback so RefreshAchieItem can instantiate from it without loading
    /// again.
    /// </summary>
    private UnityEngine.Object _TemplateAchieItem;
    private string _TemplateAchieItemName = "AchievementItem";
    private List<GameObject> m_AchievementItemLst;

    
    private UnityEngine.Object _TemplateTaskItem;
    private string _TemplateTaskItemName = "TaskItem";
    public List<GameObject> m_TaskItemLst;



    /// <summary>
    /// Live fly effects keyed by Time.realtimeSinceStartup at spawn; the key doubles as the age
    /// that DealEffectUpdate checks.
    /// </summary>
    private Dictionary<float, GameObject> _objEffectLst = new Dictionary<float, GameObject>();
    public AchievementCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIAchievementView_acquisitionbtn", AchievementAcquisition);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIAchievementView_dailytaskbtn", AchievementDailytask);
    }

    void AchievementDailytask(object[] p)
    {

    }
    void AchievementAcquisition(object[] p)
    {

    }

    public void SetData(s2c_achievementdata[] Lst)
    {
        _Lst = Lst;
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    /// <summary>
    /// Runs once the window object exists, so the view is set before any grid is filled. Bit 1 of
    /// GlobalFunc._redState drives the achievement dot and bit 2 the task dot: a value of 3 lights
    /// both, and 2 lights only the task dot.
    /// </summary>
    void GetUIWindowViewBase(GameObject obj)
    {
        m_UIAchievementView = obj.GetComponent<UIAchievementView>();
        UISingleton<CurrencyResCtrl>.Instance.Show();
        UpdateAchievementLst(_Lst);

        UmengAnalytics.SetTaskParticipation("成就任务", 1);

        if ((GlobalFunc._redState & 1) != 0)
            UISingleton<AchievementCtrl>.Instance.SetAchieRedDot(true);
        else
            UISingleton<AchievementCtrl>.Instance.SetAchieRedDot(false);

        if ((GlobalFunc._redState & 2) != 0)
            UISingleton<AchievementCtrl>.Instance.SetTaskRedDot(true);
        else
            UISingleton<AchievementCtrl>.Instance.SetTaskRedDot(false);
       
    }



    public override void Dispose()
    {
        base.Dispose();

        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIAchievementView_acquisitionbtn", AchievementAcquisition);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIAchievementView_dailytaskbtn", AchievementDailytask);
    }

    


    void UpdateAchievementLst(s2c_achievementdata[] Lst)
    {
        if (Lst == null || Lst.Length == 0)
        {
            return;
        }
        if (m_AchievementItemLst == null)
        {
            m_AchievementItemLst = new List<GameObject>();
        }

        ParamData param = new ParamData(Lst);

        // The template is loaded by name and handed straight to ItemCallback, which also keeps it
        // for later refreshes.
        GameObject item = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, _TemplateAchieItemName) as GameObject;

        ItemCallback(item, param);
    }

    /// <summary>
    /// Reorders the list in place and keeps each group's order. Entries with state 0 move after all
    /// others, and entries with state 2 go last. States [2,1,0,1] become [1,1,0,2]. After a
    /// RemoveAt, i stays the same because the next entry slides into index i.
    /// </summary>
    void Sort(ref List<s2c_achievementdata> Lst)
    {
        List<s2c_achievementdata> res1Lst = new List<s2c_achievementdata>();
        List<s2c_achievementdata> res2Lst = new List<s2c_achievementdata>();
        int i = 0;
        while (i < Lst.Count)
        {


            if (Lst[i].state == 0)
            {
                res2Lst.Add(Lst[i]);
                Lst.RemoveAt(i);
            }
            else if (Lst[i].state == 2)
            {
                res1Lst.Add(Lst[i]);
                Lst.RemoveAt(i);
            }
            else
                i++;
        }

        for (int j = 0; j < res2Lst.Count; j++)
        {
            Lst.Add(res2Lst[j]);
        }

        for (int j = 0; j < res1Lst.Count; j++)
        {
            Lst.Add(res1Lst[j]);
        }
    }

    /// <summary>
    /// Fills _gridAchie from a sorted copy, so the caller's array keeps its order. Each item is
    /// named by its index and reset to the grid's local origin. It is filled through
    /// AchievementItem.InitData when it has that component. Reposition then lays the children out.
    /// </summary>
    void ItemCallback(UnityEngine.Object asset, ParamData param)
    {

        _TemplateAchieItem = asset;
        List<s2c_achievementdata> Lst = new List<s2c_achievementdata>();
        Lst.AddRange(param._achevementLst);
        Sort(ref Lst);
        for (int i = 0; i < Lst.Count; ++i)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(asset);
            obj.transform.parent = m_UIAchievementView._gridAchie.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString();
            AchievementItem item = obj.GetComponent<AchievementItem>();
            if (item != null)
            {
                item.InitData(Lst[i]);
            }
            m_AchievementItemLst.Add(obj);
        }

        m_UIAchievementView._gridAchie.Reposition();
    }
    public void RefreshAchieItem(s2c_achievementdata[] Lst)
    {
        // A refresh before the grid was first built does nothing, since _TemplateAchieItem is set
        // only in ItemCallback.
        if (m_AchievementItemLst == null || m_AchievementItemLst.Count == 0)
        {
            return;
        }
        if (Lst == null || Lst.Length == 0)
        {
            return;
        }
        // Destroy Old
        while (m_UIAchievementView._gridAchie.transform.childCount > 0)
        {
            // DestroyImmediate detaches the child at once, so childCount drops on each pass. With
            // a deferred Destroy the child would stay in place and the loop would not end.
            UnityEngine.Object.DestroyImmediate(m_UIAchievementView._gridAchie.transform.GetChild(0).gameObject);
        }
        List<s2c_achievementdata> Lst1 = new List<s2c_achievementdata>();
        Lst1.AddRange(Lst);
        Sort(ref Lst1);
        for (int i = 0; i < Lst1.Count; ++i)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(_TemplateAchieItem);
            obj.transform.parent = m_UIAchievementView._gridAchie.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString();
            AchievementItem item = obj.GetComponent<AchievementItem>();
            if (item != null)
            {
                item.InitData(Lst1[i]);
            }
            m_AchievementItemLst.Add(obj);
        }

        // repositionNow also flags the NGUI grid to lay out again on its next update, besides the
        // immediate Reposition.
        m_UIAchievementView._gridAchie.repositionNow = true;
        m_UIAchievementView._gridAchie.Reposition();
    }


    //Task
    public void UpdateTaskLst(s2c_achievementdata[] Lst)
    {
        // Called directly with task data, and fills the _gridTask of m_UIAchievementView, so the
        // achievement window must already be open. Null or empty data leaves the task grid
        // unbuilt, and RefreshTaskItem then does nothing.
        if (Lst == null || Lst.Length == 0)
        {
            return;
        }
        if (m_TaskItemLst == null)
        {
            m_TaskItemLst = new List<GameObject>();
        }

        ParamData param = new ParamData(Lst);

        GameObject item = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, _TemplateTaskItemName) as GameObject;
        ItemTaskCallback(item, param);
    }

    /// <summary>
    /// Same build as ItemCallback, but on _gridTask with TaskItem components; the template is kept
    /// for RefreshTaskItem.
    /// </summary>
    void ItemTaskCallback(UnityEngine.Object asset, ParamData param)
    {

        _TemplateTaskItem = asset;
        List<s2c_achievementdata> Lst = new List<s2c_achievementdata>();
        Lst.AddRange(param._achevementLst);
        Sort(ref Lst);
        for (int i = 0; i < Lst.Count; ++i)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(asset);
            obj.transform.parent = m_UIAchievementView._gridTask.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString();
            TaskItem item = obj.GetComponent<TaskItem>();
            if (item != null)
            {
                item.InitData(Lst[i]);
            }
            m_TaskItemLst.Add(obj);
        }

        m_UIAchievementView._gridTask.Reposition();
    }

    public void RefreshTaskItem(s2c_achievementdata[] Lst)
    {
        // Same rebuild as RefreshAchieItem for the task grid; UpdateTaskLst must have built the
        // grid first.
        if (m_TaskItemLst == null || m_TaskItemLst.Count == 0)
        {
            return;
        }
        if (Lst == null || Lst.Length == 0)
        {
            return;
        }
        // Destroy Old
        while (m_UIAchievementView._gridTask.transform.childCount > 0)
        {
            UnityEngine.Object.DestroyImmediate(m_UIAchievementView._gridTask.transform.GetChild(0).gameObject);
        }
        List<s2c_achievementdata> Lst1 = new List<s2c_achievementdata>();
        Lst1.AddRange(Lst);
        Sort(ref Lst1);
        for (int i = 0; i < Lst1.Count; ++i)
        {
            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(_TemplateTaskItem);
            obj.transform.parent = m_UIAchievementView._gridTask.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = i.ToString();
            TaskItem item = obj.GetComponent<TaskItem>();
            if (item != null)
            {
                item.InitData(Lst1[i]);
            }
            m_TaskItemLst.Add(obj);
        }

        m_UIAchievementView._gridTask.repositionNow = true;
        m_UIAchievementView._gridTask.Reposition();
    }

 

    /// <summary>
    /// Drops both item lists and template references, releases both templates by name through
    /// ResourceManager and destroys all live fly effects. Refreshes are ignored after this until
    /// the grids are built again.
    /// </summary>
    public void Destroy()
    {
        if (m_AchievementItemLst != null)
        {
            m_AchievementItemLst.Clear();
            m_AchievementItemLst = null;
        }
        if (m_TaskItemLst != null)
        {
            m_TaskItemLst.Clear();
            m_TaskItemLst = null;
        }

        _TemplateAchieItem = null;
        _TemplateTaskItem = null;
        ResourceManager.DeleteResource(_TemplateAchieItemName);
        ResourceManager.DeleteResource(_TemplateTaskItemName);

        DeleteEffect();
    }

    void InitState()
    {
        // Returns the view to its first tab: achievement grid shown, task grid hidden.
        if (null == m_UIAchievementView) return;
        m_UIAchievementView.SetAchieGeidViseble(true);
        m_UIAchievementView.SetTaskGridVisble(false);
        m_UIAchievementView.InitSelectState();
    }

    /// <summary>
    /// 成就小红点
    /// </summary>
    public void SetAchieRedDot(bool b)
    {
        // Calls made while the window is closed are dropped; on open, the callback sets the dot
        // from GlobalFunc._redState instead.
        if (m_UIAchievementView==null)return;
        m_UIAchievementView.SetAchieRedDot(b);
    }

    /// <summary>
    /// 任务小红点
    /// </summary>
    public void SetTaskRedDot(bool b)
    {
        if (m_UIAchievementView == null) return;
        m_UIAchievementView.SetTaskRedDot(b);
    }


    public void PlayFlyEffect_Gold(Vector3 pos)
    {
        // The loaded effect comes back in PlayFlyEffectCallBack_Gold, with the start position
        // carried in ParamData.v.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "effect_ui_feijinbi", PlayFlyEffectCallBack_Gold, new ParamData(pos));
    }

    public void PlayFlyEffect_Dim(Vector3 pos)
    {
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, "effect_ui_feizuanshi", PlayFlyEffect_CallBack_Dim, new ParamData(pos));
    }

    void PlayFlyEffectCallBack_Gold(UnityEngine.Object asset, ParamData param)
    {
        // Spawns at the given position and moves with iTween to the currency bar's gold position,
        // read when the effect spawns.
        GameObject obj = GameObject.Instantiate(asset, param.v, Quaternion.identity) as GameObject;
        Hashtable args = new Hashtable();
       args.Add("position",new Vector3( UISingleton<CurrencyResCtrl>.Instance.getGoldPos().x, UISingleton<CurrencyResCtrl>.Instance.getGoldPos().y,UISingleton<CurrencyResCtrl>.Instance.getGoldPos().z));
        iTween.MoveTo(obj, args);
        // The effect is keyed by its spawn time. A spawn at an already used time takes the next
        // larger float as its key.
        _objEffectLst.Add(UniqueEffectKey(), obj);
    }

    void PlayFlyEffect_CallBack_Dim(UnityEngine.Object asset, ParamData param)
    {
        // Same as the gold callback, but the target is the diamond position of the currency bar.
        GameObject obj = GameObject.Instantiate(asset, param.v, Quaternion.identity) as GameObject;
        Hashtable args = new Hashtable();
        args.Add("position", new Vector3(UISingleton<CurrencyResCtrl>.Instance.getDimPos().x, UISingleton<CurrencyResCtrl>.Instance.getDimPos().y,UISingleton<CurrencyResCtrl>.Instance.getDimPos().z));
        iTween.MoveTo(obj, args);
        _objEffectLst.Add(UniqueEffectKey(), obj);
    }

    /// <summary>
    /// Keys are never negative, so adding one to the float's bit pattern gives the next larger
    /// float: a collision at 2.5 moves to about 2.50000024. This repeats until a free key is found.
    /// </summary>
    private float UniqueEffectKey()
    {
        float key = Time.realtimeSinceStartup;
        while (_objEffectLst.ContainsKey(key))
        {
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(key), 0);
            key = BitConverter.ToSingle(BitConverter.GetBytes(bits + 1), 0);
        }
        return key;
    }

   

    /// <summary>
    /// Destroys at most one effect per call, and only one at least one second old, so three expired
    /// effects need three calls. The break is required, because after a Remove inside foreach the
    /// next enumeration step would throw.
    /// </summary>
    public void DealEffectUpdate()
    {
        foreach (KeyValuePair<float, GameObject> pair in _objEffectLst)
        {
            if (Time.realtimeSinceStartup - pair.Key >= 1)
            {
                GameObject.Destroy(pair.Value);
                _objEffectLst.Remove(pair.Key);
                break;
            }
        }
    }

    void DeleteEffect()
    {
        // Destroys every tracked effect and clears the dictionary only after the loop, since
        // changing it during the foreach would throw.
        foreach (KeyValuePair<float, GameObject> pair in _objEffectLst)
        {
            GameObject.Destroy(pair.Value);
        }
        _objEffectLst.Clear();
    }

}
