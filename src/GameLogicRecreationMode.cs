/*
 * Entertainment battle: Init loads the standard battle assets, LoadFinsh sends the ready message
 * and sets bLoadAssetsReady, each death also updates the gemstone list, and EndGame returns to the
 * main scene.
 */
using UnityEngine;
using ZalviTix;

public class GameLogicRecreationMode : GameLogic
{
    public GameLogicRecreationMode(ClientPlayer player)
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

    public override void LoadFinsh()
    {
        base.LoadFinsh();

        ZalviTix.NetRequest.Send_ReadyBattle_Msg();
        bLoadAssetsReady = true;
    }

    public override void CarDie(int playerid, gemstonedata[] lst)
    {
        base.CarDie(playerid, lst);

        GemstoneManager.Instance().UpdateGemstoneLst(lst, 0);
    }

    public override void EndGame()
    {
        // The scene change follows base.EndGame, after assets are unloaded and references
        // released.
        base.EndGame();

        SceneMgr.Instance.LoadToMainScene(null);
    }

    public override void DealUI()
    {
        base.DealUI();
        UISingleton<BattleCtrl>.Instance.battletype_entertainment();
    }
}
