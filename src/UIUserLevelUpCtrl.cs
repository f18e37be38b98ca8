/*
 * Opens the level-up window and fills it with the player's current level through InitData once the
 * window object arrives. It then sets GlobalDataMgr's _bUserLevelUp flag to false.
 */
using UnityEngine;

//升阶界面
public class UIUserLevelUpCtrl : UISingleton<UIUserLevelUpCtrl>, ISystemCtrl
{

    private UIUserLevelUpView m_UIUserLevelUpView;



    public UIUserLevelUpCtrl()
    {

    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(UnityEngine.GameObject obj)
    {
        m_UIUserLevelUpView = obj.GetComponent<UIUserLevelUpView>();
        m_UIUserLevelUpView.InitData(CoreGame.Instance.ClientPlayerInstance.level);
        GlobalDataMgr.Instance._bUserLevelUp = false;
    }

    public override void Dispose()
    {

    }
    

}
