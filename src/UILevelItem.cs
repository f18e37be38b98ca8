/*
 * One slot in the chapter's level list. Init fills the background, name and three star sprites,
 * then records the level data and open flag. A click on a locked level shows message 1013.
 * Otherwise the click highlights this level in the level view and stores it as the selected level
 * in UICpyLevelCtrl. GetPos gives the local start point for star effects.
 */
using UnityEngine;
using DMCommon;


public class UILevelItem : MonoBehaviour
{
	[SerializeField]
	public UISprite _spBG;
	
	[SerializeField]
	public UILabel _lblName;
	
	[SerializeField]
	public UISprite _spStar1;
	
	[SerializeField]
	public UISprite _spStar2;
	
	[SerializeField]
	public UISprite _spStar3;
	
	[SerializeField]
	private GameObject _btnClick = null;
	
	[SerializeField]
	private GameObject _objEffectPoint = null;
	
	[SerializeField]
	private GameObject _objEffectSelect = null;
	[SerializeField]
	private GameObject _objNew = null;
	public bool _bOpen;
	
	public UICpyLevelCtrl.LevelData _LevelData;
	
	public int _needLevel;
	
	
	
	void Start()
	{
		// The click handler is attached in Start, so clicks are handled only after Start has run.
		UIEventListener.Get(_btnClick).onClick = OnClickBtn;
	}
	
	private void OnClickBtn(GameObject obj)
	{
		if(!_bOpen)
		{
			UISingleton<MessageCtrl>.Instance.Show(1013,UIMessageType.none);
			return ;
		}
		
		UISingleton<UICpyLevelCtrl>.Instance.m_UICpyLevelView.ChangeLevelItemBg(_LevelData._levelID);
		UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas = _LevelData;
	}
	
	
	public void Init(UICpyLevelCtrl.LevelData _levelDatas,string bg, string levelname,string sp1,string sp2,string sp3, bool bOpen)
	{
		// A null widget stops Init at that point, leaving later widgets, _LevelData and _bOpen
		// unset.
		if (null == _spBG)
		{
			return ;
		}
		_spBG.spriteName = bg;
		if (null == _lblName)
		{
			return ;
		}
		_lblName.text = levelname;
		if (null == _spStar1)
		{
			return ;
		}
		_spStar1.spriteName = sp1;
		if (null == _spStar2)
		{
			return ;
		}
		_spStar2.spriteName = sp2;
		if (null == _spStar3)
		{
			return ;
		}
		_spStar3.spriteName = sp3;
		
		_LevelData = _levelDatas;
		_bOpen = bOpen;
		
		// The "new" marker shows only on the player's current level.
		if(_levelDatas._levelID == CoreGame.Instance.ClientPlayerInstance.curlevelID)
		{
			_objNew.SetActive(true);
		}
		else
		{
			_objNew.SetActive(false);
		}
		
	}
	
	public void SetSelect(string spname)
	{
		if (null == _spBG)
		{
			return ;
		}
		_spBG.spriteName = spname;
	}
	
	public void SetSelectEffect(bool b)
	{
		if (null == _objEffectSelect)
		{
			return ;
		}
		_objEffectSelect.SetActive(b);
	}
	
	public Vector3 GetPos()
	{
		return _objEffectPoint.transform.localPosition;
	}
	
}
