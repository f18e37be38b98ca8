/*
 * Connects the checkpoint info window to the copy-level flow. The constructor subscribes to the
 * two button events that the view dispatches. SetLevel stores the chosen level and either
 * refreshes an open view or asks for the window. The OpenView callback caches the view and fills
 * it from the stored level and the player's copy-level cars. The level must be stored before the
 * start event fires, or no enter request is sent.
 */
using Game.UI;
using UnityEngine;

public class CheckpointInfoCtrl : UISingleton<CheckpointInfoCtrl>, ISystemCtrl
{
    public UICheckpointInfoView m_UICheckpointInfoView;
    /// <summary>
    /// Read by the view's guide overlay: false selects the lineup-change guide step and true
    /// selects the start guide step. The view sets it to true when the first guide dialog finishes
    /// typing.
    /// </summary>
    public bool bStart;

    private UICpyLevelCtrl.LevelData levelData;

    public CheckpointInfoCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICheckpointInfoView_Btn_Changelineup", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(ChangelineupClick));
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICheckpointInfoView_Btn_StartCheckpoint", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(StartCheckpointClick));
    }

    public override void Dispose()
    {
        // Removal passes new delegate instances, which compare equal to the ones added because
        // they wrap the same method on the same instance.
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICheckpointInfoView_Btn_Changelineup", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(ChangelineupClick));
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICheckpointInfoView_Btn_StartCheckpoint", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(StartCheckpointClick));
    }

    private void StartCheckpointClick(object[] p)
    {
        if (levelData == null)
        {
            return;
        }
        ZalviTix.NetRequest.Send_Enter_CpyLevel(levelData._levelID);
    }

    private void ChangelineupClick(object[] p)
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILineupAdjustmentView);
    }

    public void SetLevel(UICpyLevelCtrl.LevelData _levelData)
    {
        // Stored first so that GetUIWindowViewBase, whenever it runs, fills the view with this
        // level.
        levelData = _levelData;
        if (m_UICheckpointInfoView != null)
        {
            m_UICheckpointInfoView.InitStar(levelData);
        }
        else
        {
            UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICheckpointInfoView);
        }
    }

    public void SetcCopylevelCars()
    {
        if (m_UICheckpointInfoView == null)
        {
            return;
        }
        m_UICheckpointInfoView.InitDataBattleCar(CoreGame.Instance.ClientPlayerInstance.GetcCopylevelCars());
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    private void GetUIWindowViewBase(GameObject obj)
    {
        m_UICheckpointInfoView = obj.GetComponent<UICheckpointInfoView>();
        m_UICheckpointInfoView.InitStar(levelData);
        m_UICheckpointInfoView.InitDataBattleCar(CoreGame.Instance.ClientPlayerInstance.GetcCopylevelCars());
    }
}
