/*
 * Limit-mode battle with the standard flow: assets load in Init, LoadFinsh sends the ready message
 * and sets the ready flag, deaths refresh the gemstone list, and EndGame goes back to the main
 * scene.
 */
using UnityEngine;
using ZalviTix;

public class GameoLogicLimitMode : GameLogic
{
    public GameoLogicLimitMode(ClientPlayer player)
        : base(player)
    {
    }

    public override void Init()
    {
        base.Init();

        LoadAssets();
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

        GemstoneManager.Instance().UpdateGemstoneLst(lst, 0);
    }

    public override void LoadFinsh()
    {
        base.LoadFinsh();

        ZalviTix.NetRequest.Send_ReadyBattle_Msg();
        bLoadAssetsReady = true;
    }

    public override void EndGame()
    {
        base.EndGame();

        SceneMgr.Instance.LoadToMainScene(null);
    }

    public override void DealUI()
    {
        base.DealUI();
        // Only this call sets the limit battle type on the battle UI.
        UISingleton<BattleCtrl>.Instance.battletype_limit();
    }
}
