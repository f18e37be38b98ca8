/*
 * Drives the role car selection screen. Button clicks become named dispatcher events, and each
 * frame this view calls RoleCarSelectCtrl's Update. SetUI reads a car's attribute row, projects
 * its stats over thirty level-ups and shows each as a fraction of its maximum, along with a type
 * icon and the car's second listed skill. Two light effects alternate: light_0 is visible by
 * default and is hidden while light_02's animation plays.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class UIRoleCarSelectView : UIWindowViewBase
{
	[SerializeField]
	private GameObject leftbtn;
	[SerializeField]
	private GameObject rightbtn;
	[SerializeField]
	private GameObject randombtn;
	[SerializeField]
	private GameObject confirmbtn;
	[SerializeField]
	public UIInput m_uiInput;
	[SerializeField]
	private UISprite iconcartype;
	[SerializeField]
	private UILabel lblskillname;
	[SerializeField]
	private UISprite skillicon;
	[SerializeField]
	private UISlider _AttackSlider;
	[SerializeField]
	private UISlider _BloodSlider;
	[SerializeField]
	private UISlider _energySlider;
	[SerializeField]
	private UISlider _speedSlider;

	[SerializeField]
	private GameObject effect_ui_light_0;
	[SerializeField]
	private GameObject effect_ui_light_02;

	private DetectionAnimationEvent _AnimationEvent;
	private float maxvalue = 1000;


	/// <summary>
	/// The base call wires the back button, if one is assigned, so it has to stay.
	/// </summary>
	protected override void OnStart()
	{
		base.OnStart();
	
		// OnPlaylight_02 depends on this lookup, so it can only be called after Start has run.
		_AnimationEvent = effect_ui_light_02.GetComponent<DetectionAnimationEvent>();
		SetLight_0(true);
	}

	protected override void OnGetBtnClick(GameObject go)
	{
		base.OnGetBtnClick(go);

		// Buttons are matched by GameObject name, ignoring case, and the first match wins. Two
		// buttons with the same name would both trigger the earlier branch. Unassigned buttons are
		// skipped by the null checks.
		if (leftbtn != null && go.name.Equals(leftbtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoleCarSelectView_leftbtn");
		}
		else if (rightbtn != null && go.name.Equals(rightbtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoleCarSelectView_rightbtn");
		}
		else if (randombtn != null && go.name.Equals(randombtn.name, StringComparison.CurrentCultureIgnoreCase))
		{
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoleCarSelectView_randombtn");
		}
		else if (confirmbtn != null && go.name.Equals(confirmbtn.name, StringComparison.CurrentCultureIgnoreCase))
		{		
			DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIRoleCarSelectView_confirmbtn");	
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// RoleCarSelectCtrl's per-frame work runs only while this view exists and is updating.
		UISingleton<RoleCarSelectCtrl>.Instance.Update();
	}

	public void SetUI(SelectRolecarInfo targetRolecar)
	{
		BumperCarAttribute bumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(targetRolecar.CarID);
		if (bumperCarAttribute != null)
		{
			float damage = bumperCarAttribute.playerbaseHurt;
			float hp = bumperCarAttribute.baseHP;
			float mp = bumperCarAttribute.baseMP;
			float speed = bumperCarAttribute.baseVel;

			// Damage and HP grow by 2% compound plus a flat amount on each step, while MP and
			// speed only add a flat amount. For example, HP 100 with levelHP 10 becomes 112 after
			// one step and about 587 after thirty.
			for (int i = 0; i < 30; ++i)
			{
				damage = damage * 1.02f + bumperCarAttribute.levelHurt;
				hp = hp * 1.02f + bumperCarAttribute.levelHP;
				mp += bumperCarAttribute.levelMP;
				speed += bumperCarAttribute.levelVel;
			}

			// Each slider shows the projected stat divided by that stat's configured maximum.
			_BloodSlider.value = hp / bumperCarAttribute.maxHP;
			_AttackSlider.value = damage / bumperCarAttribute.maxHurt;
			_energySlider.value = mp / bumperCarAttribute.maxMP;
			_speedSlider.value = speed / bumperCarAttribute.maxVel;

			// Only performance values 1 to 3 change the icon. Any other value leaves the previous
			// sprite in place.
			if(bumperCarAttribute.performance == 1)
				iconcartype.spriteName = "xuanche_0_zi1";
			else if(bumperCarAttribute.performance == 2)
				iconcartype.spriteName = "xuanche_0_zi0";
			else if(bumperCarAttribute.performance == 3)
				iconcartype.spriteName = "xuanche_0_zi2";
			
			// The skill id is the second comma-separated entry. With fewer than two entries, the
			// skill label and icon keep their old values. int.Parse throws if that entry is not an
			// integer.
			string[] skillablity = bumperCarAttribute.skills.Split(',');
			if(skillablity.Length >= 2)
			{
				int skillID = int.Parse(skillablity[1]);
				SkillConfig skillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(skillID);
				if(skillConfig != null)
				{
					lblskillname.text = string.Format("{0}",skillConfig.name);
					skillicon.spriteName = skillConfig.icon;
				}
			}
		}
		
	}

	public void SetInput(string name)
	{
		m_uiInput.value = name;
	}
	/// <summary>
	/// Hides light_0 while light_02's animator plays. OnStoplight_02 shows it again.
	/// </summary>
	public void OnPlaylight_02()
	{
		SetLight_0(false);
		_AnimationEvent.OnPlayAnimator();
	}
	
	public void OnStoplight_02()
	{
		SetLight_0(true);
	}
	public void SetLight_0(bool active)
	{
		effect_ui_light_0.SetActive(active);
	}
	
	//销毁前
	protected override void BeforeOnDestroy()
	{
		base.BeforeOnDestroy();
	}
	
	protected override void OnOpen()
	{
	}
}
