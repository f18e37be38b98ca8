/*
 * Career battle logic that adds cars mid-match through a queue. AddCar only enqueues entries; each
 * Tick takes at most one, creates its car logic, starts its asset load and blocks further adds
 * until BattleLoadResMgr's single-car callback clears _bLoading. Dying cars are deleted instead of
 * hidden, and the match returns to the main scene when it ends.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;
using Message;

public class GameLogicCareerMode : GameLogic
{
    /// <summary>
    /// True while one queued car's assets are loading; DealAddCarOpertions sets it and CallBack
    /// clears it.
    /// </summary>
    bool _bLoading = false;

    List<battledata> _addcarsWorkingLst = new List<battledata>();

    public GameLogicCareerMode(ClientPlayer player)
        : base(player)
    {
    }

    public override void Init()
    {
        base.Init();

        LoadAssets();

        // Registers the per-car load callback that releases the queue.
        BattleLoadResMgr.Instanece().LoadSingleCarCallBack = CallBack;
    }

    public override void StartGame()
    {
        base.StartGame();

        DealUI();
    }

    public override void Tick()
    {
        // Queue work runs before base.Tick, so a car added this frame is already in the list the
        // base loop updates.
        DealAddCarOpertions();

        base.Tick();
    }

    public override void LoadFinsh()
    {
        base.LoadFinsh();

        ZalviTix.NetRequest.Send_ReadyBattle_Msg();
        bLoadAssetsReady = true;
    }

    /// <summary>
    /// Does not call base: the car is deleted instead of OnDeath_Visble, and the gemstone list is
    /// updated.
    /// </summary>
    public override void CarDie(int playerid, gemstonedata[] lst)
    {
        HaemalStrandManager.Instance().OnDestroyObj(playerid);
        RadarHintMgr.Instance.OnDestroyObjRadarHint(playerid);

        CarEventLogic car = GetCar(playerid);
        car.SetCarDeath(true);

        car.OnDeath_Delete();

        GemstoneManager.Instance().UpdateGemstoneLst(lst, 0);
    }

    public override void EndGame()
    {
        _addcarsWorkingLst.Clear();

        base.EndGame();

        SceneMgr.Instance.LoadToMainScene(null);
    }

    public override void DealUI()
    {
        base.DealUI();
        UISingleton<BattleCtrl>.Instance.battletype_careermode();
    }

    public override void ShowResultUI(s2c_battleresult msg)
    {
        base.ShowResultUI(msg);
    }

    public override void AddCar(battledata[] car, int bossID)
    {
        _add_bossID = bossID;
        for (int i = 0; i < car.Length; i++)
        {
            _addcarsWorkingLst.Add(car[i]);
        }
    }

    /// <summary>
    /// Example: AddCar with three entries needs at least three ticks and three callbacks; each car
    /// is listed in _battlecars before its assets finish.
    /// </summary>
    void DealAddCarOpertions()
    {
        if (_addcarsWorkingLst == null || _addcarsWorkingLst.Count == 0)
        {
            return;
        }

        if (_bLoading)
        {
            return;
        }

        CarEventLogic eventLogic = new CarEventLogic();
        eventLogic.CarData = new BattleCarData();
        eventLogic.CarData.SetBattleCarLst(_addcarsWorkingLst[0]);
        _battlecars.Add(eventLogic);

        BattleLoadResMgr.Instanece().LoadCarAsset_Single(eventLogic, false);

        _addcarsWorkingLst.RemoveAt(0);
        _bLoading = true;
    }

    void CallBack(int playerID)
    {
        if (playerID == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            CarEventLogic car = GetCar(playerID);
            if (car != null)
            {
                car.PlayResurgenceEffect();
            }
        }

        _bLoading = false;

        ClientLog.Instance.LogError("add car load finish");
    }
}
