/*
 * Tutorial battle: Init preloads only the trap pool and loads guide resources through
 * GuidanceLoadResMgr. Its callback reaches LoadFinsh, which starts the game and the guidance UI at
 * once, without sending a ready message or setting bLoadAssetsReady. At the end the scene goes to
 * role selection if guidance was stopped, otherwise to an empty scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework;

public class GameLogicGuideMode : GameLogic
{
   public GameLogicGuideMode(ClientPlayer player)
        : base(player)
    {
    }

    public override void Init()
    {
        base.Init();

        PreloadEffect();
        GuidanceLoadResMgr.Instanece.StartLoadRes(LoadGuideResourceCallBack);
    }

    private void LoadGuideResourceCallBack()
    {
        LoadFinsh();
    }

    public override void LoadFinsh()
    {
        base.LoadFinsh();
        OnStartGuide();
    }

    void OnStartGuide()
    {
        // StartGame runs before the guidance UI opens, so cars and camera are set up first.
        StartGame();
        UIGuidanceMgr.Instance.OnStartGuide(UISceneViewBase.Insance.Container_Center);
    }

    /// <summary>
    /// Cars join the list at once, but Init(false) runs for this batch only when the guide loader's
    /// callback fires for it.
    /// </summary>
    public override void AppendCarData(battledata[] items)
    {
        if (items == null || items.Length == 0)
        {
            return;
        }

        base.AppendCarData(items);

        List<CarEventLogic> lst = new List<CarEventLogic>();

        for(int i=0; i<items.Length; ++i)
        {
            CarEventLogic eventLogic = new CarEventLogic();
            eventLogic.CarData = new BattleCarData();
            eventLogic.CarData.SetBattleCarLst(items[i]);
            AppendCar(eventLogic);
            lst.Add(eventLogic);
        }

        GuidanceLoadResMgr.Instanece.GuideLoadCar(lst, () =>
        {
            InitCarEventLogic(lst);
        });

    }

    void InitCarEventLogic(List<CarEventLogic> lst)
    {
        for (int i = 0; i < lst.Count; ++i)
        {
            lst[i].Init(false);
        }
    }

    public override void StartGame()
    {
        base.StartGame();

        DealUI();
    }

    public override void Tick()
    {
        base.Tick();
    }

    public override void CarDie(int playerid, gemstonedata[] lst)
    {
        base.CarDie(playerid, lst);
    }

    public override void EndGame()
    {
        base.EndGame();

        if (UIGuidanceMgr.StopGuidance == true)
        {
            SceneMgr.Instance.LoadToSelectRoleScene(null);
        }
        else
        {
            SceneMgr.Instance.LoadToEmptyScene(OnLoadToEmptyScene);
        }
        
    }

    private void OnLoadToEmptyScene(ParamData _paramData)
    {

    }

    public override void DealUI()
    {
        base.DealUI();
        UISingleton<BattleCtrl>.Instance.battletype_guidemode();
    }

}
