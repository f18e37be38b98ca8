/*
 * Runs a step-by-step tutorial overlay. Each step is a (step, childstep) row in the guidance
 * table, and its target is found by reflecting a named public field on a registered window view.
 * OnTriggerGuide arms the first row. The overlay view's Update then pumps Update here, which
 * resolves the target, registers a click monitor and calls UpdateGuidanceStep; OnDetectionSystemUI
 * shows the step after its delay, and SetNextStep precomputes NextGuideID. A click on the target
 * or shade, OnSpecialHandling or destruction of the target leads to OnExecuteNext. A missing row,
 * or passing the trigger level's last ID, ends the guide through ResetGuide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class UISystemGuidanceMgr
{
	/// <summary>
	/// Pairs a guided target object with a child-step number; entries made through the GameObject
	/// overload of RegisterGuidance get 0.
	/// </summary>
	public struct GuidanceStep
	{
		public short childstep;
		public GameObject obj;
		
		public GuidanceStep(GameObject _obj, short _childstep = 0)
		{
			childstep = _childstep;
			obj = _obj;
		}
	}
	
	/// <summary>
	/// Created on first access of Instance and kept for the process; ResetGuide clears its state
	/// but not the instance.
	/// </summary>
	static UISystemGuidanceMgr instance;
	
	
	/// <summary>
	/// GuideID is the table ID of the step on screen, and NextGuideID is the ID that a click
	/// advances to. NextGuideID is 0 before any step and after ResetGuide, and -1 when SetNextStep
	/// finds no follow-up row.
	/// </summary>
	private int GuideID = 0, NextGuideID = 0;
	
	//触发引导类型
	private int CurrTriggerLevel = 0;
	
	//引导步骤
	private Dictionary<int, GuidanceStep> stepDic = new Dictionary<int, GuidanceStep>();
	
	//缓存引导箭头节点
	private Transform m_LastGuideBtn;
	
	//储存上次引导按钮的资源ID
	private int m_lastUIAssetsId = 0;
	
	//储存上次父节点引导按钮
	private Transform m_LastGuideParentBtn;
	
	private UISystemGuidanceView m_SystemGuidanceView;

	private SystemGuidance m_Config;
	
	/// <summary>
	/// Set by UpdateGuidanceStep and cleared by SetNextStep, so a loaded step is displayed once; it
	/// gates OnDetectionSystemUI.
	/// </summary>
	private bool m_bNextguidance = false;
	
	//多久后显示引导
	private float m_Showguidancetime = 0f;
	
	
	/// <summary>
	/// The next step's target and row; UpdateRegisterBtn polls each frame until the target can be
	/// found, registers it, then drops m_Nextconfig.
	/// </summary>
	private GameObject m_Nextstepobj;
	private SystemGuidance m_Nextconfig;
	
	/// <summary>
	/// laststep keeps the step from before the latest OnExecuteNext; OpenUIGuidanceView compares it
	/// with step.
	/// </summary>
	private int laststep = 0;
	private int step = 0;
	
	//储存步数时使用
	private int childstep = 0;
	
	
	/// <summary>
	/// Throttle for UpdateGuidanceStep: after a row loads, calls within 0.5 s only hide the pointer
	/// and return.
	/// </summary>
	private float _steptime = 0f;
	
	//获取当前View键值表
	private Dictionary<UIASSETS_ID, MonoBehaviour> m_WindowViewDic = new Dictionary<UIASSETS_ID, MonoBehaviour>();
	
	
	//储存目标点原始位置
	private Vector3 explainPosition = Vector3.zero;
	

	
	/// <summary>
	/// True while the arrow should follow a target; SetPointToPosition sets it and
	/// OnRecoverGuideBtn clears it.
	/// </summary>
	private bool bSyncPoint = false;
	
	
	//触发引导相关
	private SystemGuidance triggerconfig;
	
	/// <summary>
	/// While true, Update does nothing; only OnTriggerGuide clears it and ResetGuide sets it again.
	/// </summary>
	private bool bFirstEnterGame = true;
	
	//进入游戏是否可触发引导
	private bool btriggerguide = false;
	
	
	//储存最后的状态 1:强制引导 其他:非强制
	private int m_Lastconstraint = -1;
	
	//特殊处理事件
	System.Action OnWaitCallBack;
	
	//设置暂停时间
	private float _waittime = 0f;
	
	//主动点击执行下一步操作按钮
	private bool bClicknextstep = false;
	
	
	//用来代替0,0,0的坐标
	private Vector3 nonposition = new Vector3(2000,0,0);
	
	/// <summary>
	/// 核心接口 步骤信息
	/// </summary>
	/// <value>The instance.</value>
	public static UISystemGuidanceMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UISystemGuidanceMgr();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The first view registered for a type wins. A later one replaces it only if the stored entry
	/// compares equal to null, which with Unity's == also covers a destroyed view.
	/// </summary>
	public void OnRegisterWindowView(UIASSETS_ID type, MonoBehaviour WindowView)
	{
		if (m_WindowViewDic.ContainsKey(type))
		{
			if(m_WindowViewDic[type] == null)
			{
				m_WindowViewDic[type] = WindowView;
			}
		}
		else
		{
			m_WindowViewDic.Add(type, WindowView);
		}
	}
	
	void RegisterGuidance(short Id, GameObject obj, int childindex = -1)
	{
		RegisterGuidance(Id, new GuidanceStep(obj), childindex);
	}
	
	
	/// <summary>
	/// Adds UIGuidanceMonitorClick once per object and wires its click and destroy callbacks to
	/// this manager. An object that already has one keeps its old wiring and its child index is not
	/// reapplied. The stepDic entry for Id is added or overwritten.
	/// </summary>
	void RegisterGuidance(short Id, GuidanceStep _GuidanceStep, int index = -1)
	{
		if(_GuidanceStep.obj.GetComponent<UIGuidanceMonitorClick>() == null)
		{
			UIGuidanceMonitorClick temp = _GuidanceStep.obj.AddComponent<UIGuidanceMonitorClick>();
			temp.OnClickCallBack = this.OnReceiveClickEvent;
			temp.OnDestroyCallBack = this.OnDestroyCallBack;
			if(index != -1)
			{
				temp.SetChildClick(index);
			}
		}
		
		if(stepDic.ContainsKey(Id))
		{
			stepDic[Id] = _GuidanceStep;
		}
		else
		{
			stepDic.Add(Id, _GuidanceStep);
		}
	}
	
	/// <summary>
	/// 核心接口  设置UI引用
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnReceiveClickEvent(GameObject obj)
	{
		OnGuidanceClickEvent(obj);
	}
	
	//通过名字取得节点
	GameObject GetTarget(UIASSETS_ID _UIASSETS_ID,string name)
	{
		// Type.GetField with no flags finds only public fields, and the field must hold a
		// GameObject. A null or empty name, an unregistered view or a missing field gives null.
		if(name == null || name == string.Empty || name == string.Empty)
		{
			return null;
		}
		if(m_WindowViewDic.ContainsKey(_UIASSETS_ID))
		{
			Type type = m_WindowViewDic[_UIASSETS_ID].GetType();
			FieldInfo info = type.GetField(name);
			if(info == null)
			{
				return null;
			}
			object obj = info.GetValue(m_WindowViewDic[_UIASSETS_ID]);
			GameObject target = (GameObject)obj;
			
			return target;
		}
		return null;
	}
	
	public void OnGuidanceClickEvent(GameObject _obj)
	{
		// Only the entry keyed by GuideID counts, so clicks on targets of earlier steps are
		// ignored. Setting bClicknextstep stops the target's later destruction from advancing a
		// second time.
		foreach(KeyValuePair<int, GuidanceStep> pair in stepDic)
		{
			int key = pair.Key;
			if(key != GuideID)
				continue;
			if(_obj == pair.Value.obj)
			{
				bClicknextstep = true;
				OnExecuteNext(NextGuideID); 
				break;
			}
		}
	}
	
	//注册下一步新手引导按钮响应
	private void UpdateRegisterBtn()
	{
		if(m_Nextstepobj == null && m_Nextconfig != null)
		{
			if(m_Nextconfig.btnname != null && m_Nextconfig.btnname != string.Empty && m_Nextconfig.btnname != string.Empty)
			{
				m_Nextstepobj = GetTarget((UIASSETS_ID)m_Nextconfig.systemId,m_Nextconfig.btnname);
				
				if(m_Nextstepobj != null)
				{
					RegisterGuidance((short)m_Nextconfig.ID, m_Nextstepobj);
					m_Nextconfig = null;
				}
			}
		}
	}
	
	private GameObject GetGuideObj(int Id)
	{
		GameObject obj = null;
		if(stepDic.ContainsKey(Id))
		{
			return stepDic[Id].obj;
		}
		return obj;
	}
	
	//判断当前系统UI是否打开
	private bool ExistSystemUI(int systemId)
	{
		if(m_WindowViewDic.ContainsKey((UIASSETS_ID)systemId) && m_WindowViewDic[(UIASSETS_ID)systemId] != null)
		{
			return true;	
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the flow to its initial state, destroys the overlay and re-enables the parts shop
	/// buy collider that OnShowCurrGuidance may have disabled. The overlay must exist here.
	/// stepDic, m_WindowViewDic, m_lastUIAssetsId and bClicknextstep are left as they are.
	/// </summary>
	private void ResetGuide()
	{
		CurrTriggerLevel = 0;
		GuideID = 0;
		NextGuideID = 0;
		bFirstEnterGame = true;
		//记得还原指向按钮
		m_LastGuideBtn = null;
		m_LastGuideParentBtn = null;
		m_Config = null;
		m_Lastconstraint = -1;
		m_bNextguidance = false;
		m_Showguidancetime = 0f;
		m_Nextstepobj = null;
		m_Nextconfig = null;
		laststep = 0;
		step = 0;
		childstep = 0;
		_steptime = 0f;
		bSyncPoint = false;
		triggerconfig = null;
		btriggerguide = false;
		explainPosition = Vector3.zero;
		OnWaitCallBack = null;
		_waittime = 0f;
		m_SystemGuidanceView.OnOverGuide();
		m_SystemGuidanceView = null;
		UISingleton<PartsShopCtrl>.Instance.SetBtnBuyBoxCollider(true);
	}
	
	#region 触发类型函数
	
	public void OnOpenMainViewGuide(int level)
	{
		// guidestep is the last saved step, so +1 is the one to guide; for example, a saved 3
		// checks row (4, 1). If no guide is due, the main menu notice opens instead.
		if(!OnWhetherGuide(CoreGame.Instance.ClientPlayerInstance.guidestep + 1, level))
		{
			UISingleton<MainMenuCtrl>.Instance.OpenNotice();
			return;
		}
		OnTriggerGuide(level);
	}
	
	public void OnTriggerGuide(int level)
	{
		if(!CommonDefines.bGuidance)
		{
			return;
		}
		if(!OnWhetherGuide(CoreGame.Instance.ClientPlayerInstance.guidestep + 1, level))
		{
			return;
		}
		// Clearing this lets Update start driving the guide.
		bFirstEnterGame = false;
		OnStartTriggerGuide();
	}
	
	#endregion
	
	/// <summary>
	/// 核心接口 更新
	/// </summary>
	/// <returns>The update.</returns>
	public void Update()
	{
		if(bFirstEnterGame)
		{
			return;
		}
		//设置弹窗View
		OnDetectionSystemUI();
		UpdateTriggerGuide();
		UpdateRegisterBtn();
		SyncPointPosition();
		
		// One-shot delayed placement from SetPointToPosition; it runs every frame until
		// SetLocalPosition clears it.
		if(OnWaitCallBack != null)
		{
			OnWaitCallBack();
		}
	}
	
	
	public void SetTranslucenceshade()
	{
		if(m_SystemGuidanceView != null)
		{
			m_SystemGuidanceView.SetTranslucenceshade(false);
		}
	}

	/// <summary>
	/// 核心接口 引导条件接口
	/// </summary>
	public void OnClickShade()
	{
		if(m_Config != null)
		{
			// allregion 1 is the same flag that makes OnShowCurrGuidance show anyArea, so tapping
			// anywhere advances only on such steps.
			if(m_Config.allregion == 1)
			{
				bClicknextstep = true;
				OnExecuteNext(NextGuideID);
			}
		}
	}
	
	/// <summary>
	/// An ID of -1, or any ID with no table row, ends the guide. Otherwise laststep remembers the
	/// current step, and the row's step, childstep and delay are loaded.
	/// </summary>
	private void OnExecuteNext(int ID)
	{
		 SystemGuidance config = SingletonTable<SystemGuidanceManager>.Instance.GetItem(ID);
		
		if(config == null)
		{
			ResetGuide();
			return;
		}
		
		laststep = step;
		step = config.step;
		childstep = config.childstep;
		UpdateGuidanceStep(config.delayTime);
	}
	
	public void OnSpecialHandling()
	{
		if(m_SystemGuidanceView == null)
		{
			return;	
		}
		
		// Advances only while the overlay exists and a guide is due for the player's current
		// level.
		if(!OnWhetherGuide(CoreGame.Instance.ClientPlayerInstance.guidestep + 1, CoreGame.Instance.ClientPlayerInstance.level))
		{
			return;
		}

		bClicknextstep = true;
		OnExecuteNext(NextGuideID);
	}
	
	public void OpenUIGuidanceView(Transform Container_Center)
	{
		if(!CommonDefines.bGuidance)
		{
			return;
		}
		if(CoreGame.Instance.ClientPlayerInstance.guidestep >= SingletonTable<SystemGuidanceManager>.Instance.GetMaxStep())
		{
			return;	
		}
		
		// Goes on if a guide is due, or if step has not changed since the last advance.
		if(!OnWhetherGuide(CoreGame.Instance.ClientPlayerInstance.guidestep + 1, CoreGame.Instance.ClientPlayerInstance.level) && laststep != step)
		{
			return;	
		}
		
		if(m_SystemGuidanceView == null)
		{
			// Only one overlay exists; later calls do nothing while it is alive. The new overlay
			// starts with shade, pointer and explanation hidden.
			GameObject TempGo = UnityEngine.Object.Instantiate(Resources.Load("UI/UISystemGuidanceView")) as GameObject;
			TempGo.transform.SetMountPoint(Container_Center);
			m_SystemGuidanceView = TempGo.GetComponent<UISystemGuidanceView>();
			m_SystemGuidanceView.SetTranslucenceshade(false);
			OnRecoverGuideBtn();
		}
	}
	
	
	private void OnStartTriggerGuide()
	{
		// Starts at child step 1 of the step after the saved one. CurrTriggerLevel from that row
		// limits how far the sequence may run. If the row is missing, btriggerguide stays set but
		// UpdateTriggerGuide waits until a reset.
		step = CoreGame.Instance.ClientPlayerInstance.guidestep + 1;
		childstep = 1;
		triggerconfig = SingletonTable<SystemGuidanceManager>.Instance.GetData(step, childstep);
		if(triggerconfig != null)
		{
			CurrTriggerLevel = triggerconfig.level;
		}
		btriggerguide = true;
	}
	
	private void UpdateTriggerGuide()
	{
		if(btriggerguide)
		{
			if(triggerconfig != null)
			{
				// Polled every frame until the row's view is registered and its named field holds
				// an object.
				GameObject obj = GetTarget((UIASSETS_ID)triggerconfig.systemId, triggerconfig.btnname);
				if(obj != null)
				{
					RegisterGuidance((short)triggerconfig.ID, obj);
					UpdateGuidanceStep(0f);
					btriggerguide = false;
					triggerconfig = null;
				}
			}
		}
	}
	
	public void UpdateGuidanceStep(float _showtime = 0)
	{
		// Ends the guide once NextGuideID passes the last ID for CurrTriggerLevel; with a last ID
		// of 120, a NextGuideID of 121 resets. On a fresh start NextGuideID is 0 and passes.
		if(!OnCurrWhetherGuide(NextGuideID))
		{
			ResetGuide();
			return;
		}
		
		SetPointHide();
		// The overlay must exist here, since it is used before any check.
		m_SystemGuidanceView.SetTranslucenceshade(false);
		if(Time.time < _steptime)
		{
			return;
		}
		_steptime = Time.time + 0.5f;
		m_Config = SingletonTable<SystemGuidanceManager>.Instance.GetData(step, childstep);
		if(m_Config == null)
		{
			return;
		}
		GuideID = m_Config.ID;
		
		// Display is deferred by the row's delay, and OnDetectionSystemUI compares against this
		// time.
		m_Showguidancetime = Time.time + _showtime;
		m_bNextguidance = true;
		
		
		//重置指点按钮
		OnRecoverGuideBtn();
	}
	
	
	/// <summary>
	/// UI预计界面和最上层
	/// </summary>
	private void OnDetectionSystemUI()
	{
		// The constraint blocker is set only when the step's view is registered.
		// OnShowCurrGuidance retries each frame after the delay until the target is shown.
		if(m_bNextguidance && m_Config != null)
		{
			if(ExistSystemUI(m_Config.systemId))
			{
				if(m_Config.constraint == 1)
				{
					m_SystemGuidanceView.SetConstraint(true);
				}
				else
				{
					m_SystemGuidanceView.SetConstraint(false);
				}
			}
			
			if(Time.time > m_Showguidancetime)
			{
				OnShowCurrGuidance(m_Config);
			}
		}
	}
	
	/// <summary>
	/// 刷新UI前置引导面板
	/// </summary>
	/// <param name="config">Config.</param>
	private void OnShowCurrGuidance(SystemGuidance config)
	{
		// The target must be registered for this row and active in the hierarchy; otherwise this
		// returns with m_bNextguidance still set, so the next frame retries.
		GameObject _CurrGuideBtn = GetGuideObj(config.ID);
		if(_CurrGuideBtn == null)
		{
			return;
		}
		if(!_CurrGuideBtn.activeInHierarchy)
		{
			return;
		}
		
		UnityEngine.Debug.LogError("SystemGuidance:  step = " + step + " ................ childstep=" + childstep);
		// Reports the step, child step and player level to analytics each time a step is shown.
		UmengAnalytics.SetSystemGuideEvent(step, childstep, CoreGame.Instance.ClientPlayerInstance.level);
		
		//临时全局储存
		m_Lastconstraint = config.constraint;
		
		if(config.systemId == (int)UIASSETS_ID.UICarsShopView)
		{
			UISingleton<CarsShopCtrl>.Instance.SetGuideCameraActive(false);	
			UISingleton<CarsShopCtrl>.Instance.SetUISystemGuide(10);
		}
		
		if(config.systemId == (int)UIASSETS_ID.UIPartsShopView)
		{
			UISingleton<PartsShopCtrl>.Instance.SetBtnBuyBoxCollider(false);	
		}
		
		// Event view steps put the overlay panels on sorting order 1, matching the target's order
		// set in SetPointToPosition.
		if(config.systemId == (int)UIASSETS_ID.UIGreatEventView)
		{
			m_SystemGuidanceView.SetUIPanelSortOrder(1);
		}
		else
		{
			m_SystemGuidanceView.SetUIPanelSortOrder(0);
		}
		
		if(config.allregion == 1)
		{
			m_SystemGuidanceView.SetAnyArea(true);
		}
		else
		{
			m_SystemGuidanceView.SetAnyArea(false);
		}
		
		
		// Row type picks the layout: 1 shade only, 2 arrow plus typed text, 3 arrow with shade and
		// no text, 4 arrow without shade, and 5 typed text without arrow. Other values set only
		// the flags above.
		if(config.type == 1)
		{
			SetDialogBox(config);
		}
		else if(config.type == 2)
		{
			SetOperateExplain(config);
		}
		else if(config.type == 3)
		{
			SetThreeType(config);
		}
		else if(config.type == 4)
		{
			SetFourType(config);
		}
		else if(config.type == 5)
		{
			SetFiveType(config);
		}
		
		// Saving sends the step to the server and stores it on the player, so later eligibility
		// checks start from the step after it.
		if(config.savestep == 1)
		{
			//请求函数服务器保留此节点
			ZalviTix.NetRequest.Send_Guide_Step(step);
			CoreGame.Instance.ClientPlayerInstance.SetGuide(step);
			// The menu's locks follow the saved step, so the feature this step points at opens.
			if (UISingleton<MainMenuCtrl>.Instance.m_UIMainMenuView != null)
			{
				UISingleton<MainMenuCtrl>.Instance.m_UIMainMenuView.OnDeblocking(CoreGame.Instance.ClientPlayerInstance.level);
			}
		}
		//核心: 设置下一步
		SetNextStep(config);
	}
	
	/// <summary>
	/// 设置下一步
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetNextStep(SystemGuidance config)
	{
		// If the current child step is in the step's list and not the last, the next child
		// follows; for example, with children [1,2,3], child 2 goes to (step, 3). The last child
		// jumps to the row's nextstep and nextchildstep. A child step not in the list leaves the
		// same (step, childstep).
		m_bNextguidance = false;
		int _step = step;
		int _childstep = childstep;
		
		//判断是否存在子步骤
		List<int> childsteps = SingletonTable<SystemGuidanceManager>.Instance.GetChildSteps(step);
		if(childsteps.Contains(childstep))
		{
			int index = childsteps.IndexOf(childstep);
			
			//子步骤中的最后一个
			if(index >= childsteps.Count - 1)
			{
				_step = config.nextstep;
				_childstep = config.nextchildstep;
			}
			else//继续子步骤
			{
				_step = step;
				_childstep = childsteps[index + 1];
			}
		}
		
		
		// Clearing m_Nextstepobj makes UpdateRegisterBtn look up and register the next target.
		m_Nextconfig = SingletonTable<SystemGuidanceManager>.Instance.GetData(_step, _childstep);
		if(m_Nextconfig != null)
		{
			NextGuideID = m_Nextconfig.ID;
			m_Nextstepobj = null;	
		}
		else
		{
			NextGuideID = -1;
		}
	}
	
	/// <summary>
	/// 设置引导对话框
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetDialogBox(SystemGuidance config)
	{
		ExplainImgGuidance(config);	
	}
	
	/// <summary>
	/// 设置弹窗描述
	/// </summary>
	/// <param name="config">Config.</param>
	private void ExplainImgGuidance(SystemGuidance config)
	{
		// Type 1 hides arrow and text and shows only the shade.
		m_SystemGuidanceView.SetOperateExplain(false);
		m_SystemGuidanceView.SetPointTo(false);
		m_SystemGuidanceView.SetTranslucenceshade(true);
	}
	
	/// <summary>
	/// 设置操作说明
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetOperateExplain(SystemGuidance config)
	{
		GameObject _CurrGuideBtn = GetGuideObj(config.ID);
		SetPointToGuidance(config);
		explainPosition.x = config.dialog_x;
		explainPosition.y = config.dialog_y;
		// dialog_x and dialog_y become the explanation panel's local position. Vector3 is a
		// struct, so the delayed callback keeps this step's copy even if explainPosition changes.
		SetPointToPosition(_CurrGuideBtn, config, explainPosition);
	}
	
	
	/// <summary>
	/// 设置是否显示操作说明
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetPointToGuidance(SystemGuidance config)
	{
		m_SystemGuidanceView.SetOperateExplain(true);
		m_SystemGuidanceView.SetPointTo(true);
		m_SystemGuidanceView.SetlblExplain(config.dialog);
		m_SystemGuidanceView.SetTranslucenceshade(true);
	}
	
	/// <summary>
	/// 设置三种类型
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetThreeType(SystemGuidance config)
	{
		//箭头偏移坐标
		explainPosition.x = config.dialog_x;
		explainPosition.y = config.dialog_y;
		GameObject _CurrGuideBtn = GetGuideObj(config.ID);
		SetPointToPosition(_CurrGuideBtn, config, explainPosition);
		//不显示操作提示
		m_SystemGuidanceView.SetOperateExplain(false);
		//显示指点
		m_SystemGuidanceView.SetPointTo(true);
		m_SystemGuidanceView.SetTranslucenceshade(true);
	}
	
	private void SetFourType(SystemGuidance config)
	{
		explainPosition.x = config.dialog_x;
		explainPosition.y = config.dialog_y;
		GameObject _CurrGuideBtn = GetGuideObj(config.ID);
		SetPointToPosition(_CurrGuideBtn, config, explainPosition);
		
		m_SystemGuidanceView.SetOperateExplain(false);
		m_SystemGuidanceView.SetPointTo(true);
		// Type 4 leaves the shade off, so the screen behind stays uncovered.
		m_SystemGuidanceView.SetTranslucenceshade(false);
	}
	
	/// <summary>
	/// 第五种类型
	/// </summary>
	/// <param name="config">Config.</param>
	private void SetFiveType(SystemGuidance config)
	{
		explainPosition.x = config.dialog_x;
		explainPosition.y = config.dialog_y;
		GameObject _CurrGuideBtn = GetGuideObj(config.ID);
		SetPointToPosition(_CurrGuideBtn, config, explainPosition);
		
		m_SystemGuidanceView.SetPointTo(false);
		
		m_SystemGuidanceView.SetOperateExplain(true);
		m_SystemGuidanceView.SetlblExplain(config.dialog);
		m_SystemGuidanceView.SetTranslucenceshade(true);
	}
	
	
	
	/// <summary>
	/// 设置指向位置
	/// </summary>
	/// <param name="_CurrGuideBtn">_CurrGuideBtn.</param>
	/// <param name="Offset">Offset.</param>
	private void SetPointToPosition(GameObject _CurrGuideBtn, SystemGuidance config, Vector3 Offset)
	{
		// Lifts the target above every UIPanel on it and its parents. With a highest depth of 10,
		// the overlay root gets 61, the target's own panel (added if absent) 62, and
		// GuidanceParent 63. With no panels GetDepth gives -1, so these become 50, 51 and 52.
		if(_CurrGuideBtn != null)
		{
			m_lastUIAssetsId = config.systemId;
			//获得按钮所在的父节点的最大层级
			UIPanel[] panels = _CurrGuideBtn.GetComponentsInParent<UIPanel>();
			int depth = GetDepth(panels);	

			UIPanel compoent = _CurrGuideBtn.GetComponent<UIPanel>();
			if(compoent == null)
			{
				compoent = _CurrGuideBtn.AddComponent<UIPanel>();
			}
			m_SystemGuidanceView.UIRoot.depth = depth + 50 + 1;
			//prent的指引在出框和箭头的上层，目前用作主界面的商城图标浮动选项的指点类型
			m_SystemGuidanceView.GuidanceParent.GetComponent<UIPanel>().depth = depth + 50 + 3;
			compoent.depth = depth + 50 + 2;
			if(config.systemId == (int)UIASSETS_ID.UIGreatEventView)
			{
				compoent.sortingOrder = 1;
			}
			else
			{
				compoent.sortingOrder = 0;
			}
			
			bSyncPoint = true;
			// Cleared so that the target's destruction advances the guide unless it was clicked
			// first.
			bClicknextstep = false;
			_CurrGuideBtn.SetActive(false);
			_CurrGuideBtn.SetActive(true);
			m_LastGuideBtn = _CurrGuideBtn.transform;
			
			// Arrow and explanation are placed 0.1 s later, reading the target's local position at
			// that time.
			_waittime = Time.time + 0.1f;
			OnWaitCallBack = delegate()
			{
				SetLocalPosition(Offset);
			};
	
		}
		//重新刷才可用,偶尔遮罩和箭头不显示原因
		m_SystemGuidanceView.GuidanceParent.gameObject.SetActive(false);
		m_SystemGuidanceView.GuidanceParent.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 同步指针箭头的位置
	/// </summary>
	private void SyncPointPosition()
	{
		if(bSyncPoint && m_SystemGuidanceView != null && m_SystemGuidanceView.PointTo != null && m_LastGuideBtn != null)
		{
			// While bSyncPoint is set, the arrow's world position follows the target every frame.
			m_SystemGuidanceView.PointTo.transform.position = m_LastGuideBtn.transform.position;
		}	
	}
	
	
	/// <summary>
	/// 销毁激活的引导按钮是触发
	/// </summary>
	private void OnDestroyCallBack()
	{
		//主动点击执行下一步操作时不执行下一步引导
		if(bClicknextstep)
		{
			return;
		}
		
		if(m_SystemGuidanceView == null)
		{
			return;
		}
		m_SystemGuidanceView.SetPointTo(false);

		if(NextGuideID != 0 && NextGuideID != -1)
		{
			OnExecuteNext(NextGuideID);
		}
		

	}
	
	/// <summary>
	/// Returns the largest depth, or -1 for an empty array.
	/// </summary>
	private int GetDepth(UIPanel[] panels)
	{
		int depth = -1;
		
		for(int i = 0; i < panels.Length; i++)
		{
			int temp = panels[i].depth;
			if(temp > depth)
			{
				depth = temp;
			}
		}
		
		return depth;
	}
	
	/// <summary>
	/// 设置延迟赋值位置
	/// </summary>
	/// <param name="Offset">Offset.</param>
	private void SetLocalPosition(Vector3 Offset)
	{
		// Waits for _waittime. The callback stays in place until a target exists, so it is retried
		// every frame.
		if(Time.time < _waittime)
		{
			return;	
		}
		
		if(m_LastGuideBtn != null)
		{
			m_SystemGuidanceView.SetPointToLocalPosition(m_LastGuideBtn.transform.localPosition);
			m_SystemGuidanceView.SetOperateExplainLocalPosition(Offset);
			OnWaitCallBack = null;
		}
	}
	
	private void SetPointHide()
	{
		m_SystemGuidanceView.SetPointTo(false);
	}
	
	/// <summary>
	/// Hides arrow and explanation and removes the UIPanel from the previous target, toggling its
	/// active state so it leaves the raised depth. Object.Destroy takes effect at the end of the
	/// frame. A parts shop button named "Btn_meCatpark" is not toggled.
	/// </summary>
	private void OnRecoverGuideBtn()
	{
		bSyncPoint = false;
		SetPointHide();
		m_SystemGuidanceView.SetOperateExplain(false);
		if(m_LastGuideBtn != null)
		{
			if(m_LastGuideBtn.GetComponent<UIPanel>() != null)
			{
				UIPanel component = m_LastGuideBtn.GetComponent<UIPanel>();
				UnityEngine.Object.Destroy(component);
				if(m_lastUIAssetsId == (int)UIASSETS_ID.UIPartsShopView)
				{
					//通用于按钮特殊检测
					if(m_LastGuideBtn.gameObject.name != "Btn_meCatpark")
					{
						m_LastGuideBtn.gameObject.SetActive(false);
						m_LastGuideBtn.gameObject.SetActive(true);
					}
				}
				else
				{
					m_LastGuideBtn.gameObject.SetActive(false);
					m_LastGuideBtn.gameObject.SetActive(true);
				}
			}
			m_LastGuideBtn = null;
		}
	}
	
	
	/// <summary>
	/// True while _Id is at most the last table ID configured for CurrTriggerLevel.
	/// </summary>
	private bool OnCurrWhetherGuide(int _Id)
	{
		int Id = SingletonTable<SystemGuidanceManager>.Instance.GetLastIDByLevel(CurrTriggerLevel);
		if(Id >= _Id)
		{
			return true;	
		}
		return false;
	}
	
	/// <summary>
	/// A guide is due when row (_step, 1) exists, the saved step is below the table's maximum and
	/// level reaches the row's level; with a row level of 5, level 4 gives false.
	/// </summary>
	private bool OnWhetherGuide(int _step, int level)
	{
		SystemGuidance config = SingletonTable<SystemGuidanceManager>.Instance.GetData(_step, 1);
		if(config == null)
		{
			return false;
		}
		if(CoreGame.Instance.ClientPlayerInstance.guidestep >= SingletonTable<SystemGuidanceManager>.Instance.GetMaxStep())
		{
			return false;
		}
		
		if(level >= config.level)
		{
			return true;	
		}
		return false;
	}
}
