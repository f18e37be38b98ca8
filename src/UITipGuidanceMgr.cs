/*
 * Shows a short text tip during battle. ReceiveTipsGuide maps the server's tip number to table row
 * number + 100, opens the tip view once under the scene's center container and shows the row's
 * dialog. Update, pumped by the tip view, hides the tip 3 seconds after the latest message.
 */
using UnityEngine;
using System;

public class UITipGuidanceMgr
{
	static UITipGuidanceMgr instance;

	private UITipGuidanceView m_UITipGuidanceView;
	
	private float _tiptime = 0f;
	
	private bool bTipsGuide = false;
	
	/// <summary>
	/// 核心接口 步骤信息
	/// </summary>
	/// <value>The instance.</value>
	public static UITipGuidanceMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UITipGuidanceMgr();
			}
			return instance;
		}
	}
	
	void OpenUIGuidanceView(Transform Container_Center)
	{
		GameObject TempGo = UnityEngine.Object.Instantiate(ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI, UIASSETS_ID.UITipGuidanceView.ToString())) as GameObject;
		TempGo.transform.parent = Container_Center;
		TempGo.transform.localPosition = Vector3.zero;
		TempGo.transform.localRotation = Quaternion.identity;
		TempGo.transform.localScale = Vector3.one;
		m_UITipGuidanceView = TempGo.GetComponent<UITipGuidanceView>();
	}
	
	public void Update()
	{
		UpdateTip();
	}
	
	private void UpdateTip()
	{
		if(bTipsGuide)
		{
			if(Time.time > _tiptime)
			{
				CloseAllGuidanceView();
				bTipsGuide = false;
			}	
		}
	}

    //弹窗提示
    public void ReceiveTipsGuide(ZalviTix.s2c_syn_guide_tips msg)
    {
        // No tip while there is no battle view or while its skill or explain panels are visible.
        if (UISingleton<BattleCtrl>.Instance.m_UIBattleView == null)
        {
            return;
        }

        if (UISingleton<BattleCtrl>.Instance.m_UIBattleView.battleSkill.activeInHierarchy)
        {
            return;
        }
        
        if (UISingleton<BattleCtrl>.Instance.m_UIBattleView.ExplainRoot.activeInHierarchy)
        {
            return;
        }
        
        if (m_UITipGuidanceView == null)
        {
            // A UISceneViewBase must be present in the scene to supply the container.
            UISceneViewBase _UI3DSceneView = UnityEngine.Object.FindObjectOfType<UISceneViewBase>();
            OpenUIGuidanceView(_UI3DSceneView.Container_Center);
        }

        //提示ID类型(MessageID可以设置在100~200)
        int MessageID = (int)(msg.guidetips + 100);

        GuidanceConfig GuidanceConfig = SingletonTable<GuidanceConfigManager>.Instance.GetItem(MessageID);
        if (GuidanceConfig != null)
        {
            bTipsGuide = true;
            //设置显示
            m_UITipGuidanceView.SetOperateExplain(true);
            m_UITipGuidanceView.SetlblExplainUI(GuidanceConfig.Dialog);
        }

        // The timer restarts even when no row is found, so a tip already on screen stays 3 more
        // seconds.
        _tiptime = Time.time + 3f;
    }
	
	/// <summary>
	/// 关闭所有提示
	/// </summary>
	private void CloseAllGuidanceView()
	{
		m_UITipGuidanceView.SetOperateExplain(false);
	}

}
