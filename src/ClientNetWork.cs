/*
 * Syncs car positions for a battle through one shared instance. Once the player is logged in and a
 * battle is ready and unsettled, every fifth Update applies received positions to the cars. It
 * then sends the positions of the registered local cars, tagged with an increasing _LastK, or
 * feeds them straight back during guidance. Incoming packets pass from OnRecviveUdp to
 * ReceiveData, which drops stale sequence numbers and keeps only the newest syndata per player in
 * m_syndataDic. UpdateReceiveData consumes those entries and, when none is new, replays last-sent
 * data or extrapolates. Update also watches the connection and offers a reconnect dialog.
 */
using ZalviTix;
using System.Collections.Generic;
using UnityEngine;


public class ClientNetWork
{
    /// <summary>
    /// Sequence number sent with each batch; it is incremented on every SendUdp_SynlPos call, even
    /// when nothing is sent.
    /// </summary>
    public int _LastK = 0;
    private float _SendMsgRate = CommonDefines._SendRate;//每帧发包
    private float _ReciveMsgRate = CommonDefines._RecvRate;//收包间隔
    private float _lastRecvTime = 0;//上一次收取时间
    private bool _bStop = false;
    /// <summary>
    /// Time between the last two received packets, not a round trip; see OnRecviveUdp.
    /// </summary>
    private float networkDelay = 0.0f;             //网络延时反馈
    private float _sendUdpTime = 0.0f;
    public float _synTimeOut = 0.0f;
    private bool _bRecvie = false;
    private int _sendIndex = 0;
    /// <summary>
    /// Stops the reconnect dialog from being shown again on every call while it is open.
    /// </summary>
    private bool _bShowingMsg = false;
    private float _checkMsgTime = 0.0f;
    /// <summary>
    /// Starts a grace period in CheckReContect after ReConnect.
    /// </summary>
    private bool _bMsgCunt = false;
    public float _PingTimeOutCount = CommonDefines._PingTimeOutLimitCount;
    private float _angle;
    #region 发包
    public List<VirtualCarMove> _synPosLst = new List<VirtualCarMove>();
    List<syndata> _syndataLst = new List<syndata>();





    #endregion

    private static ClientNetWork sInstance = null;
    /// <summary>
    /// Lazily creates the shared instance on first call; ApplicationEntry.Update calls Update on it
    /// each frame.
    /// </summary>
    public static ClientNetWork Instance()
    {
        if (sInstance == null)
        {
            sInstance = new ClientNetWork();
        }
        return sInstance;
    }
    public ClientNetWork( )
    { 
    }

    public float GetnetworkDelay()
    {
        return networkDelay;
    }


    public void OnRecviveUdp(int LastK, syndata[] data)
    {
        // Example: packets at 12.0 s and 12.1 s give networkDelay 0.1. For the first packet
        // _lastRecvTime is 0, so the delay equals the time since startup.
        _synTimeOut = Time.realtimeSinceStartup;
        networkDelay = _synTimeOut - _lastRecvTime;
        _lastRecvTime = _synTimeOut;
        ReceiveData(LastK, data);
    }

    public void SendUdp_SynlPos()
    {
        // Builds a syndata for each registered car that is present, still driving and alive. Each
        // one is also stored as that car's sendlastsyndata, which UpdateReceiveData replays when
        // no newer data has arrived.
        for (int i = 0; i < _synPosLst.Count; ++i)
        {
            if (_synPosLst[i] == null)
            {
                continue;
            }
            if (_synPosLst[i].m_CarBehaviour == null)
            {
                continue;
            }
            if (_synPosLst[i].m_CarOperationMgr == null)
            {
                continue;
            }
            if (_synPosLst[i].m_CarOperationMgr.IsImpactEnd)
            {
                continue;
            }
            if (_synPosLst[i].m_CarBehaviour.m_CarEventLogic.m_CarDeath)
            {
                continue;
            }
            syndata d = new syndata();
            d.pos_x = _synPosLst[i].transform.position.x;
            d.pos_z = _synPosLst[i].transform.position.z;
            d.userid = _synPosLst[i].playerId;
            d.v_x = _synPosLst[i].CarVelocity.x;
            d.v_z = _synPosLst[i].CarVelocity.z;
            d.angle = _synPosLst[i].transform.eulerAngles.y;
            _synPosLst[i].sendlastsyndata = d;

            _syndataLst.Add(d);
        }

        ++_LastK;
        if (_syndataLst.Count == 0)
        {
            return;
        }
        // Outside guidance the batch goes to the server. During guidance it goes straight into
        // m_syndataDic through ReceiveGuidanceData, skipping the sequence check.
        if (UIGuidanceMgr.StopGuidance)
        {
            NetRequest.Send_Syn_Pos_Msg(_LastK, _syndataLst);
            _sendUdpTime = Time.realtimeSinceStartup;
        }
        else
        {
            ReceiveGuidanceData(_syndataLst.ToArray());
        }
        // The list is reused between calls; ToArray copied it for the guidance path, so clearing
        // here does not affect that path.
        _syndataLst.Clear();
    }

    public void Update()
    {
        // Returns before CheckReContect, so no reconnect check happens before login; the
        // settlement return below skips it too.
        if (!CoreGame.Instance.ClientPlayerInstance.bLogin)
        {
            return;
        }
        if (CoreGame.Instance.InBattle() && CoreGame.Instance.GameLogicInstance.bReady)
        {
            if (CoreGame.Instance.GameLogicInstance.bGameSettlement)
            {
                return;
            }

            // Trace: _sendIndex goes 0, 1, 2, 3, 4 on the first five calls, so the sixth call runs
            // the batch, resets it to 0 and increments it to 1. After that the batch runs on every
            // fifth call.
            if (_sendIndex >= 5)
            {
                UpdatePosition();
                // Set after UpdatePosition, so the first batch only sends; received data is
                // applied from the second batch on.
                _bRecvie = true;
                SendUdp_SynlPos();
                _sendIndex = 0;
            }
            ++_sendIndex;
        }
        CheckReContect();
    }
    /// <summary>
    /// 处理模拟车的接收
    /// </summary>
    public void UpdatePosition()
    {
        // Requires the game to have begun; until then incoming data only collects in m_syndataDic.
        if (CoreGame.Instance.GameLogicInstance.bGameBegin && _bRecvie)
        {
            UpdateReceiveData();
        }
    }

    /// <summary>
    /// True when playerId is the local player or a car owned by the local player; false when no car
    /// with that id exists.
    /// </summary>
    public bool bOwnAI_Self(int playerId)
    {
        if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(playerId))
        {
            return true;
        }

        CarEventLogic car = CoreGame.Instance.GameLogicInstance.GetCar(playerId);
        if (car == null)
            return false;
        if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(car.CarData.ownerid))
        {
            return true;
        }
        return false;
    }
    public void ShowReconectMsg()
    {
        UISingleton<MessageCtrl>.Instance.Show(9, ReConnect, UIMessageType.OKBtn);
        _bShowingMsg = true;
    }

    public void ReConnect()
    {
        // Outside guide mode the battle is exited through CoreGame; in guide mode an empty scene
        // is loaded instead. The connection is then reopened and the login resent.
        if (CoreGame.Instance.curMode() != battletype.BATTLETYPE_GUIDEMODE)
        {
            if (CoreGame.Instance.InBattle())
            {
                CoreGame.Instance.ExitBattle(CoreGame.Instance.ClientPlayerInstance.playerID);
            }
        }
        else
        {
            if (CoreGame.Instance.InBattle())
            {
                SceneMgr.Instance.LoadToEmptyScene(null);
            }
        }

        MyNetWork.Close();
        MyNetWork.ReconnectServer();
        NetRequest.SendRealLogin();

        _bShowingMsg = false;
        // Starts the grace period in CheckReContect so the new connection is not judged before it
        // can come up.
        _bMsgCunt = true;
    }

    private void CheckReContect()
    {
        if (_bMsgCunt)
        {
            // Accumulates seconds, so with _PingTimeOutLimitCount at 10 the connection is not
            // checked for about 10 s after ReConnect.
            _checkMsgTime += Time.deltaTime;
            if (_checkMsgTime < CommonDefines._PingTimeOutLimitCount)
            {
                return;
            }
            _checkMsgTime = 0;
            _bMsgCunt = false;
        }
        // While disconnected, the dialog is shown only once; its OK button calls ReConnect, which
        // clears _bShowingMsg.
        bool b = MyNetWork.IsConnect();
        if (!b && !_bShowingMsg)
        {
            ShowReconectMsg();
        }
    }

    /// <summary>
    /// Unlike OnClearSyndata, this also forgets the registered local cars.
    /// </summary>
    public void Clear()
    {
        _synPosLst.Clear();
        m_syndataDic.Clear();
    }

    #region 车辆位置同步处理相关接口

    public void DeleteSynDataDic(int playerID)
    {
        if (m_syndataDic.ContainsKey(playerID))
        {
            m_syndataDic.Remove(playerID);
        }
    }

    public void OnClearSyndata()
    {
        m_syndataDic.Clear();
    }
    /// <summary>
    /// 接收同步车辆坐标数据
    /// </summary>
    /// <param name="data"></param>
    public void ReceiveData(int lastK, syndata[] data)
    {
        if (!CoreGame.Instance.InBattle())
        {
            return;
        }
        for (int i = 0; i < data.Length; i++)
        {
            // The call also updates the car's _RecvLastK; a packet older than the car's last one is skipped.
            bool bLocalisLateK = bLateLastK(lastK, data[i].userid);
            if (!bLocalisLateK)
            {
                continue;
            }
            // Only the newest accepted packet per player is kept; a second packet that arrives
            // before UpdateReceiveData runs replaces the first.
            if (m_syndataDic.ContainsKey(data[i].userid))
            {
                m_syndataDic[data[i].userid] = data[i];
            }
            else
            {
                m_syndataDic.Add(data[i].userid, data[i]);
            }
        }
    }

    public void ReceiveGuidanceData(syndata[] data)
    {
        // Same storage as ReceiveData, but with no battle check and no sequence filtering.
        for (int i = 0; i < data.Length; i++)
        {
            if (m_syndataDic.ContainsKey(data[i].userid))
            {
                m_syndataDic[data[i].userid] = data[i];
            }
            else
            {
                m_syndataDic.Add(data[i].userid, data[i]);
            }
        }
    }
    /// <summary>
    /// Returns false for a packet older than the last one seen for that car.
    /// </summary>
    bool bLateLastK(int lastk, int userid)
    {
        List<CarEventLogic> cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < cars.Count; i++)
        {
            // Example: with the car's _RecvLastK at 7, lastk 6 is rejected, while 7 or 8 is
            // accepted and stored. A userid that matches no car is accepted.
            if (cars[i].CarData.playerid == userid)
            {
                if (cars[i] == null)
                {
                    return false;
                }
                if (lastk < cars[i].m_CarBehaviour._RecvLastK)
                {
                    return false;
                }
                cars[i].m_CarBehaviour._RecvLastK = lastk;
                break;
            }
        }
        return true;
    }
    /// <summary>
    /// 处理同步车辆坐标数据
    /// </summary>
    private void UpdateReceiveData()
    {
        List<CarEventLogic> cars = CoreGame.Instance.GameLogicInstance.GetCars();
        int ItemCount = cars.Count;
        for (int i = 0; i < ItemCount; i++)
        {
            if (cars[i].m_CarBehaviour == null)
            {
                continue;
            }
            if (cars[i].m_CarBehaviour.m_CarOperationMgr != null && cars[i].m_CarBehaviour.m_CarOperationMgr.IsImpactEnd)
            {
                continue;
            }
            // Cars with no entry are left untouched. A null entry means the last data was already
            // applied and nothing new has come.
            if (m_syndataDic.ContainsKey(cars[i].CarData.playerid))
            {
                if (cars[i].m_CarDeath)
                {
                    // A dead car's entry is removed entirely, so any later packet for it creates a
                    // new entry.
                    m_syndataDic[cars[i].CarData.playerid] = null;
                    m_syndataDic.Remove(cars[i].CarData.playerid);
                    continue;
                }

                syndata d = m_syndataDic[cars[i].CarData.playerid];
                if (d != null)
                {
                    cars[i].m_CarBehaviour.lastsyndata = d;
                    // Nulling instead of removing marks the data as consumed but keeps the key,
                    // which sends the next pass into the fallbacks below.
                    m_syndataDic[cars[i].CarData.playerid] = null;
                    cars[i].m_CarBehaviour.m_VirtualCar_Stop = false;
                    _pos.x = d.pos_x;
                    _pos.y = CommonDefines._carposition_y;
                    _pos.z = d.pos_z;
                    _v.x = d.v_x;
                    _v.y = 0;
                    _v.z = d.v_z;
                    cars[i].m_CarBehaviour.SetPosition(_pos, d.angle);
                }
                else if (cars[i].m_CarBehaviour.m_VirtualCarMove != null)
                {
                    // Fallback for a car this client sends: it reapplies the car's own last sent
                    // position. isFirstLeak counts these passes; counts 0 to 20 reapply, and at 21
                    // the car is stopped and the count reset to 0.
                    if (cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata != null)//发送队列中的最后一条数据,优先取队列中求
                    {
                        if (cars[i].m_CarBehaviour.isFirstLeak > 20)
                        {
                            cars[i].m_CarBehaviour.m_VirtualCar_Stop = true;
                            ClientLog.Instance.LogError("StopStopStopStopStopStopStopStopStopStopStop");
                            cars[i].m_CarBehaviour.isFirstLeak = 0;
                        }
                        else
                        {
                            ++cars[i].m_CarBehaviour.isFirstLeak;
                            _pos.x = cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata.pos_x;
                            _pos.y = CommonDefines._carposition_y;
                            _pos.z = cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata.pos_z;
                            _v.x = cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata.v_x;
                            _v.y = 0;
                            _v.z = cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata.v_z;
                            _angle = cars[i].m_CarBehaviour.m_VirtualCarMove.sendlastsyndata.angle;
                            cars[i].m_CarBehaviour.SetPosition(_pos, _angle);
                        }
                    }
                }
                else if (cars[i].m_CarBehaviour.isFirstLeak < 5)
                {
                    if (cars[i].m_CarBehaviour.lastsyndata != null)
                    {
                        ++cars[i].m_CarBehaviour.isFirstLeak;
                        compensatesyndata.angle = cars[i].m_CarBehaviour.lastsyndata.angle;
                        _pos.x = cars[i].m_CarBehaviour.lastsyndata.pos_x + cars[i].m_CarBehaviour.lastsyndata.v_x * CommonDefines._RecvRate;
                        _pos.y = CommonDefines._carposition_y;
                        _pos.z = cars[i].m_CarBehaviour.lastsyndata.pos_z + cars[i].m_CarBehaviour.lastsyndata.v_z * CommonDefines._RecvRate;
                        _v.x = cars[i].m_CarBehaviour.lastsyndata.v_x;
                        _v.y = 0;
                        _v.z = cars[i].m_CarBehaviour.lastsyndata.v_z;
                        _angle = cars[i].m_CarBehaviour.lastsyndata.angle;
                        cars[i].m_CarBehaviour.SetPosition(_pos, _angle);
                    }
                }
                else
                {
                    // The count has reached 5 with no new data, so the car is stopped.
                    cars[i].m_CarBehaviour.m_VirtualCar_Stop = true;
                }
            }
        }
    }

    /// <summary>
    /// Scratch vectors reused for each SetPosition call.
    /// </summary>
    Vector3 _pos = Vector3.zero;
    Vector3 _v = Vector3.zero;

    /// <summary>
    /// Latest syndata per player id; a null value means that data has been consumed.
    /// </summary>
    Dictionary<int, syndata> m_syndataDic = new Dictionary<int, syndata>();

    #endregion
    #region 推算车辆的位置
    private syndata compensatesyndata = new syndata();
    private Vector3 compensatevelocity = Vector3.zero;
    #endregion
}
