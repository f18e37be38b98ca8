using System.Linq;
using UnityEngine;

/// <summary>
/// 代理设置晋级值 主要是五个晋级属性 血量 魔法 攻击 速度 等级
/// </summary>
public class UICarLevelUpCtrl : UISingleton<UICarLevelUpCtrl>, ISystemCtrl
{
	public UICarLevelUpView m_UICarLevelUpView;
	
	/// <summary>
	/// Level-up values are held until the panel is created, then passed to it in InitData.
	/// </summary>
	public class levelupDataLogic
	{
		public int carid;
		public int curlevel;
		public int hp;
		public int mp;
		public int power;
		public int speed;
	}
	
	private levelupDataLogic _levelupDataLogic = new levelupDataLogic();
	/// <summary>
	/// 存储相关信息方法
	/// </summary>
	/// <param name="carid"></param>
	/// <param name="curlevel"></param>
	/// <param name="hp"></param>
	/// <param name="mp"></param>
	/// <param name="power"></param>
	/// <param name="speed"></param>
	public void SetData(int carid
	                    , int curlevel
	                    , int hp
	                    , int mp
	                    , int power
	                    , int speed)
	{
		_levelupDataLogic.carid = carid;
		_levelupDataLogic.curlevel = curlevel;
		_levelupDataLogic.hp = hp;
		_levelupDataLogic.mp = mp;
		_levelupDataLogic.power = power;
		_levelupDataLogic.speed = speed;
	}
	
	
	/// <summary>
	/// 代理需调用的方法
	/// </summary>
	/// <param name="type">The type.</param>
	public void OpenView(UIASSETS_ID type)
	{
		// The view is created asynchronously, and GetUIWindowViewBase receives its GameObject once
		// it is ready.
		UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
	}
	
	/// <summary>
	/// 获取组件
	/// </summary>
	/// <param name="obj"></param>
	void GetUIWindowViewBase(GameObject obj)
	{
		m_UICarLevelUpView = obj.GetComponent<UICarLevelUpView>();
		// Data set before the window opened is applied as soon as the panel exists.
		InitData();
	}
	/// <summary>
	/// 销毁
	/// </summary>
	public override void Dispose()
	{
	}
	
	/// <summary>
	/// 初始化数据
	/// </summary>
	public void InitData()
	{
		//判断当前面板组件是否存在
		if(null != m_UICarLevelUpView)
		{
			//调用面板初始化的共有属性
			m_UICarLevelUpView.InitData(_levelupDataLogic.carid
			                            ,_levelupDataLogic.curlevel
			                            ,_levelupDataLogic.hp
			                            ,_levelupDataLogic.mp
			                            ,_levelupDataLogic.power
			                            ,_levelupDataLogic.speed
			                            ,CoreGame.Instance.ClientPlayerInstance.GetAllMaterials().Values.ToArray());
		}
	}
}
