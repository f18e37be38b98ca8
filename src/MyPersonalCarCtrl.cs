/*
 * Controls the personal car screen. OpenView asks UIViewUtil to open the window, the load callback
 * stores the view and requests the car list from the server, and GetMyCarInfo feeds the reply into
 * SetData. SetData puts the player's current car first, hands the list to the view and selects
 * that car through OnClickMyCar, which copies its id, level, base stats and skill values into
 * fields. The upgrade and skill buttons reach this class through dispatcher events that are
 * registered in the constructor and removed in Dispose, and both read those cached fields.
 */
using UnityEngine;
using ZalviTix;
using System.Collections.Generic;

public class MyPersonalCarCtrl : UISingleton<MyPersonalCarCtrl>, ISystemCtrl
{
    private UIMyPersonalCarView m_UIMyPersonalCarView;
    /// <summary>
    /// Last car list received; OnGobattleSucceed replays it through SetData to rebuild the view
    /// without sending a new request.
    /// </summary>
    private s2c_syn_my_car m_s2c_syn_my_car;
    /// <summary>
    /// 当前选中的月球车
    /// </summary>
    private stMyCar CurrStMyCar;
    //当前月球车信息
    private int CurrCarid;
    /// <summary>
    /// The fields from here down to skillId2 are a snapshot of the selected car, written only by
    /// OnClickMyCar and read by CarUpgrade and SkillStrengthen; until a car is selected they are
    /// zero.
    /// </summary>
    private int CurrLevel;
    private float baseHP;
    private float baseMP;
    private float baseHurt;
    private float baseSpeed;
    private int skillId1;
    private int skillId2;
    /// <summary>
    /// Starts true and is changed only through SetOpenNext.
    /// </summary>
    public bool isPlayAnimation = true;
    public MyPersonalCarCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIMyPersonalCar_Carupgradebtn.ToString(), CarUpgrade);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener(
                UIDispatcher.eEvent.UIMyPersonalCar_Skillstrengthenbtn.ToString(), SkillStrengthen);
    }
    /// <summary>
    /// 技能强化
    /// </summary>
    /// <param name="p"></param>
    private void SkillStrengthen(object[] p)
    {
        // With guidance on, the skill window opens only at level 9 or higher and guide step 8 or
        // higher; a player at level 10 but step 7 gets message 57 and no window.
        if (CommonDefines.bGuidance)
        {
            if (CoreGame.Instance.ClientPlayerInstance.level < 9 || CoreGame.Instance.ClientPlayerInstance.guidestep < 8)
            {
                UISingleton<MessageCtrl>.Instance.Show(57, UIMessageType.none);
                return;
            }
        }
        UISingleton<UICarSkillLevelUpCtrl>.Instance.SetData(skillId1, skillId2, CurrCarid);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarSkillLevelUp);
    }
    /// <summary>
    /// 车的强化
    /// </summary>
    /// <param name="p"></param>
    private void CarUpgrade(object[] p)
    {
        // The int casts truncate the float stats toward zero, so a base HP of 12.9 is passed as
        // 12.
        UISingleton<UICarLevelUpCtrl>.Instance.SetData(CurrCarid, CurrLevel, (int)baseHP, (int)baseMP, (int)baseHurt, (int)baseSpeed);
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarLevelUp);
    }
    /// <summary>
    /// 设置月球车选择动画开启
    /// </summary>
    /// <param name="active"></param>
    public void SetPlayCheliangxuanze(bool active)
    {
        if (m_UIMyPersonalCarView != null)
        {
            m_UIMyPersonalCarView.SetPlayCheliangxuanze(active);
        }
    }
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }
    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        // The view is stored before the request goes out, because GetMyCarInfo and
        // ReceiveSkillUpgrade drop replies while it is null.
        m_UIMyPersonalCarView = obj.GetComponent<UIMyPersonalCarView>();
        NetRequest.Send_GetMecar_Msg();
        m_UIMyPersonalCarView.OnDeblocking();
    }
    public void GetMyCarInfo(s2c_syn_my_car msg)
    {
        if (m_UIMyPersonalCarView == null)
            return;
        SetData(msg);
    }
    /// <summary>
    /// 收到升级服务器信息
    /// </summary>
    public void ReceiveSkillUpgrade()
    {
        if (m_UIMyPersonalCarView == null)
            return;
        // After an upgrade the whole car list is requested again rather than patched here; the
        // reply comes back through GetMyCarInfo.
        NetRequest.Send_GetMecar_Msg();
    }
    /// <summary>
    /// 点击月球车
    /// </summary>
    /// <param name="mycar"></param>
    public void OnClickMyCar(stMyCar mycar)
    {
        CurrStMyCar = mycar;
        //获取月球车当前信息
        CurrCarid = CurrStMyCar.carid;
        CurrLevel = CurrStMyCar.level;
        baseHurt = CurrStMyCar.baseHurt;
        baseHP = CurrStMyCar.baseHP;
        baseMP = CurrStMyCar.baseMP;
        baseSpeed = CurrStMyCar.baseSpeed;
        skillId1 = CurrStMyCar.skill1Level;
        skillId2 = CurrStMyCar.skill2Level;
    }
    private void SetData(s2c_syn_my_car msg)
    {
        if (msg == null || msg.cars == null)
            return;
        m_s2c_syn_my_car = msg;
        //排序月球车
        stMyCar[] stCars = msg.cars;
        List<stMyCar> sCars = new List<stMyCar>();
        // First pass: the car whose id equals the player's carID goes to index 0, and break stops
        // at the first match.
        for (int i = 0; i < stCars.Length; i++)
        {
            if (CoreGame.Instance.ClientPlayerInstance.carID == stCars[i].carid)
            {
                CurrStMyCar = stCars[i];
                sCars.Add(CurrStMyCar);
                break;
            }
        }
        // Second pass appends the other cars in their received order; for example cars 3, 5, 7
        // with current car 5 become 5, 3, 7.
        for (int i = 0; i < stCars.Length; i++)
        {
            if (CoreGame.Instance.ClientPlayerInstance.carID != stCars[i].carid)
                sCars.Add(stCars[i]);
        }
        m_UIMyPersonalCarView.SetUI(sCars.ToArray());
        // If no car matched carID, CurrStMyCar keeps its previous value and that car is selected
        // again.
        OnClickMyCar(CurrStMyCar);
    }
    /// <summary>
    /// 匹配成功收到的信息
    /// </summary>
    /// <param name="msg"></param>
    public void OnGobattleSucceed(syn_car_out msg)
    {
        if (m_UIMyPersonalCarView == null)
            return;
        // Rebuilds the list from the cached message; if none has arrived yet, SetData returns at
        // its null check and only the view call below runs.
        SetData(m_s2c_syn_my_car);
        int sid = msg.carid;
        m_UIMyPersonalCarView.OnGobattleSucceed(sid);
    }
    /// <summary>
    /// 隐藏月球车模型不能在这里处理，要处理数据
    /// </summary>
    public void Close()
    {
        m_UIMyPersonalCarView.Close();
    }
    //设置打开标记
    public void SetOpenNext(bool _saveOpen)
    {
        // The flag is the inverse of the argument: SetOpenNext(true) turns isPlayAnimation off,
        // and SetOpenNext(false) turns it on.
        isPlayAnimation = !_saveOpen;
    }
    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIMyPersonalCar_Carupgradebtn.ToString(), CarUpgrade);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener(
               UIDispatcher.eEvent.UIMyPersonalCar_Skillstrengthenbtn.ToString(), SkillStrengthen);
    }
}
