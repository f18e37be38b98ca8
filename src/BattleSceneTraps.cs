/*
 * Keeps a battle's scene traps: a pool of meteorites, one rolling ball, one cane ball and one
 * bubble. Meteorites are created up front by Preloading, given positions by addMeteorite and
 * updated each frame through Tick. The other three are created on their first server message and
 * reused for later ones. Messages that arrive before their object exists are dropped, and Destroy
 * releases all four so the next message creates a fresh object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 处理一些场景机关
/// </summary>
public class BattleSceneTraps
{
 
    #region 陨石

    /// <summary>
    /// 处理间隔时间的陨石延迟数据
    /// </summary>
    private List<meteoritedata> _DealIntervalMesteorLst = new List<meteoritedata>();
    /// <summary>
    /// 陨石
    /// </summary>
    private List<MeteoriteItem> _MesteoriteLst;

    /// <summary>
    /// 显示陨石提示牌
    /// </summary>
    public void ShowTips()
    {
        if (UISingleton<BattleCtrl>.Instance == null)
            return;

        // Does nothing when BattleCtrl has no instance.
        UISingleton<BattleCtrl>.Instance.Set_SceneTrap_Meteorite_Visble(true, 2f);
    }
    /// <summary>
    /// 根据收到掉落数据
    /// </summary>
    /// <param name="items"></param>
    public void addMeteorite(meteoritedata[] items)
    {
        // Drop i of the message goes to pool slot i at height 0.1, so a message may hold at most
        // as many drops as were preloaded. An absent or empty pool ignores the message.
        if (_MesteoriteLst == null || _MesteoriteLst.Count == 0)
            return;
        for (int i = 0; i < items.Length; i++)
        {
            _MesteoriteLst[i].Init(new Vector3(items[i].x, 0.1f, items[i].z));
        }
    }
    /// <summary>
    /// 陨石帧循环
    /// </summary>
    private void Update_Mesteorite()
    {
        if (_MesteoriteLst == null || _MesteoriteLst.Count == 0)
            return;

        for (int i = 0; i < _MesteoriteLst.Count; i++)
        {
            if (_MesteoriteLst[i] == null)
                continue;
            _MesteoriteLst[i].Update();
        }
    }

    /// <summary>
    /// 卸载陨石
    /// </summary>
    private void UnloadMesteorite()
    {
        // An empty pool is left in place rather than set to null.
        if (_MesteoriteLst == null || _MesteoriteLst.Count == 0)
            return;
        _MesteoriteLst.Clear();
        _MesteoriteLst = null;
    }
    #endregion

    /// <summary>
    /// Appends count new preloaded items, so a second call grows the pool instead of replacing it.
    /// </summary>
    public void Preloading(int count)
    {
        //陨石预加载
        if (_MesteoriteLst == null)
            _MesteoriteLst = new List<MeteoriteItem>();
        for(int i = 0 ; i < count;i++)
        {
            MeteoriteItem Item = new MeteoriteItem();
            Item.Preloading();
            _MesteoriteLst.Add(Item);
        }
    }

    #region 滚动球
    /// <summary>
    /// 滚动球
    /// </summary>
    GrounderBall m_ball = null;
    /// <summary>
    /// 收到滚动球数据
    /// </summary>
    /// <param name="msg"></param>
    public void ReceiveGroundBallData(ZalviTix.s2c_syn_roll_ball msg)
    {
        if (m_ball == null)
        {
            m_ball = new GrounderBall();
        }
        // The same GrounderBall receives every later message until UnloadBallData.
        m_ball.OnEnter(msg);
    }
    /// <summary>
    /// 卸载滚动球
    /// </summary>
    private void UnloadBallData()
    {
        if (m_ball != null)
        {
            m_ball.ClearData();
            m_ball = null;
        }
    }
    #endregion



    #region 竹条球
    /// <summary>
    /// 竹条球
    /// </summary>
    SepaTakrawItem m_SepaTakrawItem = null;
    /// <summary>
    /// 接到竹条球数据
    /// </summary>
    /// <param name="msg"></param>
    public void ReceiveSepaTakrawData(ZalviTix.s2c_syn_cane_ball msg)
    {
        if (m_SepaTakrawItem == null)
        {
            m_SepaTakrawItem = new SepaTakrawItem();
        }
        m_SepaTakrawItem.OnEnter(msg);
    }
    /// <summary>
    /// 接到竹条球消失数据
    /// </summary>
    /// <param name="msg"></param>
    public void OnDeleteSepaTakraw(ZalviTix.syn_delete_caneball msg)
    {
        // Delete and position messages are ignored until a cane ball exists.
        if (m_SepaTakrawItem != null)
        {
            m_SepaTakrawItem.OnDeleteSepaTakraw(msg);
        }
    }
    /// <summary>
    /// 接到竹条球更新位置数据
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateSepaTakrawPos(ZalviTix.s2c_syn_boom_ball_pos msg)
    {
        if(m_SepaTakrawItem != null)
        {
            m_SepaTakrawItem.UpdatePosition(msg);
        }
    }
    /// <summary>
    /// 卸载竹条球
    /// </summary>
    private void UnLoadSepatakraw()
    {
        if (m_SepaTakrawItem != null)
        {
            m_SepaTakrawItem.ClearData();
            m_SepaTakrawItem = null;
        }
    }
    #endregion

    #region
    /// <summary>
    /// 泡泡
    /// </summary>
    BubbleLogic m_BubbleLogic = null;
    /// <summary>
    /// 接到泡泡数据
    /// </summary>
    /// <param name="msg"></param>
    public void ReceiveBubbleData(ZalviTix.syn_bubble msg)
    {
        if (m_BubbleLogic == null)
        {
            m_BubbleLogic = new BubbleLogic();
        }
        m_BubbleLogic.OnEnter(msg);
    }
    /// <summary>
    /// Only the user id is passed on, and the message is ignored before any bubble data has
    /// arrived.
    /// </summary>
    public void ReceiveEnterBubble(ZalviTix.syn_enter_bubble msg)
    {
        if (m_BubbleLogic != null)
        {
            m_BubbleLogic.ReceiveEnterBubble(msg.userid);
        }
    }
    /// <summary>
    /// 卸载泡泡
    /// </summary>
    private void UnLoadBubble()
    {
        if (m_BubbleLogic != null)
        {
            m_BubbleLogic.Destroy();
            m_BubbleLogic = null;
        }
    }
    #endregion

    public void Tick()
    {
        // Of the traps, only the meteorites get a per-frame update here.
        Update_Mesteorite();
    }


    /// <summary>
    /// 卸载本模块
    /// </summary>
    public void Destroy()
    {
        // Each trap is cleared and set to null.
        UnloadMesteorite();
        UnLoadBubble();
        UnLoadSepatakraw();
        UnloadBallData();
    }
}
