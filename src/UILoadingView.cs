/*
 * Drives the loading screen. On start it picks a background from the guidance state. Each frame it
 * forwards the update to the LoadingCtrl singleton, and SetSlider turns an integer percentage into
 * the bar fill and label text.
 */
using System;
using UnityEngine;

public class UILoadingView : UIWindowViewBase
{
	[SerializeField]
	private UISlider Slider_Loading;

	[SerializeField]
	private UILabel lab_Percentage;

	[SerializeField]
	private GameObject GuidanceTexture;

	[SerializeField]
	private GameObject NormalTexture;

	[SerializeField]
	private GameObject NormalTexture_02;

    [SerializeField]
    private GameObject effect_ui_newloding;

	private float value;

	private int filetilenum;

	private int curfilenum;

	public float closeViewTime;

	protected override void OnStart()
	{
		base.OnStart();
		// With guidance stopped, one of the two normal backgrounds is shown and closeViewTime is
		// 0. Otherwise SetGuidanceMgr shows the guidance image and sets closeViewTime to 3.
		if (UIGuidanceMgr.StopGuidance)
		{
			this.closeViewTime = 0f;
			this.GuidanceTexture.SetActive(false);
			// The integer Range excludes its upper bound, so num is 0 or 1 with equal odds, and
			// exactly one normal texture ends up active.
			int num = UnityEngine.Random.Range(0, 2);
			if (num == 0)
			{
				this.NormalTexture.SetActive(true);
				this.NormalTexture_02.SetActive(false);
			}
			else if (num == 1)
			{
				this.NormalTexture.SetActive(false);
				this.NormalTexture_02.SetActive(true);
			}
			return;
		}
		this.SetGuidanceMgr();
	}

	public void SetGuidanceMgr()
	{
		this.GuidanceTexture.SetActive(true);
		this.NormalTexture.SetActive(false);
		this.NormalTexture_02.SetActive(false);
		this.closeViewTime = 3f;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		UISingleton<LoadingCtrl>.Instance.Update();
	}

	public void SetSlider(int value)
	{
		// Values above 100 leave the bar and label unchanged.
		if (null == this.Slider_Loading || null == this.lab_Percentage || value > 100f)
		{
			return;
		}
		// Maps 0–100 onto the slider's 0–1 range: 45 gives a fill of 0.45 and the label "45%".
		this.Slider_Loading.value = (float)value * 0.01f;
		this.lab_Percentage.text = string.Format("{0}%", value);
        // The effect switches on once progress reaches 20, and nothing here switches it off again.
        if (value >= 20 && effect_ui_newloding.activeInHierarchy == false)
        {
            effect_ui_newloding.SetActive(true);
        }
	}

	protected override void BeforeOnDestroy()
	{
		base.BeforeOnDestroy();
	}

	protected override void OnOpen()
	{
	}
}
