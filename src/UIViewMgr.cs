/*
 * A static table maps a window id to a function that returns that window's controller singleton.
 * OpenWindow checks the table first and falls back to UIViewUtil for any id not in it, so putting
 * a window on the controller path means adding a row here. The table is private to this class, and
 * nothing in it is changed after it is built, so every UIViewMgr sees the same routing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens a window by id through the controller that owns it, so the controller's OpenView loads the
/// window and fills it from its own data. Ids no controller owns open as plain windows through
/// UIViewUtil, which then hands the window to the callback.
/// </summary>
public class UIViewMgr : UISingleton<UIViewMgr>
{
    /// <summary>
    /// The values are factories rather than controllers, so each UISingleton Instance is reached
    /// only when its id is opened, not when UIViewMgr's static fields are initialized. Because the
    /// collection initializer calls Add, an id listed twice would throw while the type initializes.
    /// </summary>
    private static readonly Dictionary<UIASSETS_ID, Func<ISystemCtrl>> m_Ctrls = new Dictionary<UIASSETS_ID, Func<ISystemCtrl>>
    {
        { UIASSETS_ID.UILoginUI, () => UISingleton<AccountCtrl>.Instance },
        { UIASSETS_ID.UILoadingView, () => UISingleton<LoadingCtrl>.Instance },
        { UIASSETS_ID.UIMainMenuView, () => UISingleton<MainMenuCtrl>.Instance },
        { UIASSETS_ID.UIBattlepanel, () => UISingleton<BattleCtrl>.Instance },
        { UIASSETS_ID.UIMessageView, () => UISingleton<MessageCtrl>.Instance },
        { UIASSETS_ID.UIPromptboxpanel, () => UISingleton<PromptboxCtrl>.Instance },
        { UIASSETS_ID.UIExitPromptboxpanel, () => UISingleton<ExitPromptboxCtrl>.Instance },
        { UIASSETS_ID.UIRoomPromptboxView, () => UISingleton<RoomPromptboxCtrl>.Instance },
        { UIASSETS_ID.UIMailPromptboxView, () => UISingleton<MailPromptboxCtrl>.Instance },
        { UIASSETS_ID.UITipsView, () => UISingleton<TipsCtrl>.Instance },
        { UIASSETS_ID.UINoticeView, () => UISingleton<NoticeCtrl>.Instance },
        { UIASSETS_ID.UISign, () => UISingleton<UISignCtrl>.Instance },
        { UIASSETS_ID.UIFirstChargeView, () => UISingleton<FirstChargeCtrl>.Instance },
        { UIASSETS_ID.UIWelfareView, () => UISingleton<WelfareCtrl>.Instance },
        { UIASSETS_ID.UICurrencyResView, () => UISingleton<CurrencyResCtrl>.Instance },
        { UIASSETS_ID.UISetupView, () => UISingleton<SetupCtrl>.Instance },
        { UIASSETS_ID.UIPlayerInfoView, () => UISingleton<PlayerInfoCtrl>.Instance },
        { UIASSETS_ID.UIUserLevelUp, () => UISingleton<UIUserLevelUpCtrl>.Instance },
        { UIASSETS_ID.UIMailView, () => UISingleton<MailCtrl>.Instance },
        { UIASSETS_ID.UIFriendsView, () => UISingleton<FriendsCtrl>.Instance },
        { UIASSETS_ID.UIAchievementView, () => UISingleton<AchievementCtrl>.Instance },
        { UIASSETS_ID.UIRanklistView, () => UISingleton<RanklistCtrl>.Instance },
        { UIASSETS_ID.UIGoldShopView, () => UISingleton<GoldShopCtrl>.Instance },
        { UIASSETS_ID.UIMaterialShopView, () => UISingleton<MaterialShopCtrl>.Instance },
        { UIASSETS_ID.UIPartsShopView, () => UISingleton<PartsShopCtrl>.Instance },
        { UIASSETS_ID.UICarsShopView, () => UISingleton<CarsShopCtrl>.Instance },
        { UIASSETS_ID.UICarExchangeView, () => UISingleton<CarExchangeCtrl>.Instance },
        { UIASSETS_ID.UIMyPersonalCarView, () => UISingleton<MyPersonalCarCtrl>.Instance },
        { UIASSETS_ID.UICarLevelUp, () => UISingleton<UICarLevelUpCtrl>.Instance },
        { UIASSETS_ID.UICarSkillLevelUp, () => UISingleton<UICarSkillLevelUpCtrl>.Instance },
        { UIASSETS_ID.UIRoleCarSelectView, () => UISingleton<RoleCarSelectCtrl>.Instance },
        { UIASSETS_ID.UIEntertainmentModeView, () => UISingleton<EntertainmentModeCtrl>.Instance },
        { UIASSETS_ID.UIRoomMatchingView, () => UISingleton<RoomMatchingCtrl>.Instance },
        { UIASSETS_ID.UIMatchingView, () => UISingleton<MatchingCtrl>.Instance },
        { UIASSETS_ID.UILevelGuideView, () => UISingleton<LevelGuideCtrl>.Instance },
        { UIASSETS_ID.UICpyLevelList, () => UISingleton<UICpyLevelCtrl>.Instance },
        { UIASSETS_ID.UICheckpointInfoView, () => UISingleton<CheckpointInfoCtrl>.Instance },
        { UIASSETS_ID.UILineupAdjustmentView, () => UISingleton<LineupAdjustmentCtrl>.Instance },
        { UIASSETS_ID.UIResurgenceView, () => UISingleton<ResurgenceCtrl>.Instance },
        { UIASSETS_ID.UIGameOverpanel, () => UISingleton<GameOverCtrl>.Instance },
        { UIASSETS_ID.UIGameoverEvaluateView, () => UISingleton<GameoverEvaluateCtrl>.Instance },
        { UIASSETS_ID.UIBattleRewardView, () => UISingleton<BattleRewardCtrl>.Instance },
    };

    /// <summary>
    /// callBack reaches only the UIViewUtil path. For a mapped id, the controller's OpenView gets
    /// the id alone, so no callback is invoked from here.
    /// </summary>
    public void OpenWindow(UIASSETS_ID id, Action<GameObject> callBack = null)
    {
        Func<ISystemCtrl> ctrl;
        // The controller is looked up and its factory invoked on every call. For example,
        // UIASSETS_ID.UIPromptboxpanel, which the skill window opens after PromptboxCtrl.SetData,
        // goes to PromptboxCtrl.OpenView.
        if (m_Ctrls.TryGetValue(id, out ctrl))
            ctrl().OpenView(id);
        else
            UISingleton<UIViewUtil>.Instance.OpenWindow(id, callBack);
    }
}
