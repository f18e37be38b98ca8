using UnityEngine;

public class UITipGuidanceView : MonoBehaviour 
{
	[SerializeField]
	private GameObject operateExplain;
	//文字描述节点
	[SerializeField]
	UILabel lblExplain;
	
	/// <summary>
	/// Drives UITipGuidanceMgr, so tips expire only while this view exists and is active.
	/// </summary>
	void Update()
	{
		UITipGuidanceMgr.Instance.Update();
	} 
	
	/// <summary>
	/// 设置操作说明面板的是否可见
	/// </summary>
	/// <param name="active">If set to <c>true</c> show.</param>
	public void SetOperateExplain(bool active)
	{
		operateExplain.SetActive(active);
	}
	
	public void SetlblExplainUI(string desc)
	{
		lblExplain.text = desc;	
	}
}
