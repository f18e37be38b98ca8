/*
 * Chapter and level selection window. InitChapter builds chapter items under the grid. InitLevel
 * fills fixed level slots from the selected chapter and selects the player's current level.
 * InitRewards shows the 12, 18 and 24 star reward tiers. Most state lives in the UICpyLevelCtrl
 * singleton: selected chapter and level, stars gained in the last battle, and the slider's
 * previous value, all reset in BeforeOnDestroy. DealEffect turns the gained-star count into timed
 * star tweens and a slider fill that OnUpdate animates. OnUpdate also types out the guidance
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DMCommon;


public class UICpyLevelView : UIWindowViewBase
{	
	//章节
	private GameObject _chapterItemTemplate = null;
	/// <summary>
	/// Chapter item instances in chapter-data order. ChangeChapterItemBg walks this list.
	/// </summary>
	private List<GameObject> _chapterObjLst = new List<GameObject>();
	
	//关卡
	[SerializeField]
	private UISlider _slidStar = null;
	[SerializeField]
	private GameObject[] _levelObjLst = null;
	
	
	//列表 
	[SerializeField]
	private UIGrid _grid = null;
	
	//奖励物品
	[SerializeField]
	private UISprite _spReward1 = null;//达到12颗星
	[SerializeField]
	private UISprite _spReward2 = null;//达到18颗星
	[SerializeField]
	private UISprite _spReward3 = null;//达到24颗星
	
	
	//领取次数背景
	[SerializeField]
	private GameObject _objReward_1 = null;//12颗星
	[SerializeField]
	private GameObject _objReward_2 = null;//18颗星
	[SerializeField]
	private GameObject _objReward_3 = null;//24颗星
	
	//开始游戏ok按钮
	[SerializeField]
	public GameObject _objOkBtn = null;//ok按钮
	
	
	//特效
	[SerializeField]
	private GameObject _objEffectPoint = null;//最后特效的点
	[SerializeField]
	private GameObject _objEffect_1 = null;//星11特效
	[SerializeField]
	private GameObject _objEffect_2 = null;//星12特效
	[SerializeField]
	private GameObject _objEffect_3 = null;//星13特效
	
	//关闭
	[SerializeField]
	private GameObject _objCloseBtn = null;
	
	//已领取奖励
	[SerializeField]
	private GameObject _objAlreadyRewards_1 = null; 
	[SerializeField]
	private GameObject _objAlreadyRewards_2 = null; 
	[SerializeField]
	private GameObject _objAlreadyRewards_3 = null; 
	
	//可领取特效
	[SerializeField]
	private GameObject _objGetRewardEffect_1 = null; 
	[SerializeField]
	private GameObject _objGetRewardEffect_2 = null; 
	[SerializeField]
	private GameObject _objGetRewardEffect_3 = null; 
	//章节领取界面
	[SerializeField]
	private UISprite[] _spChapterRewards = null;
	[SerializeField]
	private UILabel[] _lblChapterRewardsCount = null;
	[SerializeField]
	private UILabel[] _lblChatperRewardsName = null;
	[SerializeField]
	private GameObject _objChatperRewarsUI = null;
	[SerializeField]
	private UILabel _lblChpaterRewardsTitle = null;
	[SerializeField]
	private UILabel _lblChapterRewardsStarCount = null;
	
	

	/// <summary>
	/// Target slider value, set by InitLevel to the star count over 24. It stays 0 until InitLevel
	/// has run.
	/// </summary>
	private float _CurSliderValue = 0.0f;
	[SerializeField]
	private GameObject GuidanceParent = null;
	
	[SerializeField]
	private GameObject Guidanceokbtn = null;
	
	protected override void OnAwake ()
	{
		base.OnAwake ();
		
		// Both the global guidance flag and the first-time flag must be set. bupdatedialog then
		// starts the typing in UpdateDialog.
		if (CommonDefines.bGuidance && UISingleton<UICpyLevelCtrl>.Instance.bFrist)
		{
			bupdatedialog = true;
			GuidanceParent.SetActive(UISingleton<UICpyLevelCtrl>.Instance.bFrist);
		}
	}
	
	
	protected override void OnStart ()
	{	
		base.OnStart ();
		
		UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UICpyLevelList, this);
		
		UIEventListener.Get(_objReward_1).onClick = OnClickReward1;
		UIEventListener.Get(_objReward_2).onClick = OnClickReward2;
		UIEventListener.Get(_objReward_3).onClick = OnClickReward3;
		UIEventListener.Get(_objOkBtn).onClick = OnClickOkBtn;
		UIEventListener.Get(_objCloseBtn).onClick = OnClickCloseBtn;
		UIEventListener.Get(_objChatperRewarsUI).onClick = OnClickChapterRewards;
		
		// Runs after the listeners are set, and reads the gained-star count that the gameover
		// screen stored.
		DealEffect();
		
	}
	
	private void OnClickChapterRewards(GameObject go)
	{
		_objChatperRewarsUI.SetActive(false);
	}
	
	private void OnClickCloseBtn(GameObject go)
	{
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMainMenuView);
		CloseSecondLevelUI();
	}
	
	private void OnClickOkBtn(GameObject obj)
	{
		// With no selected level, the OK button does nothing.
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas == null)
		{
			return ;
		}
		
		CopylevelInfo copyInfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas._levelID);
		int needlevel = copyInfo.level;
		// A player below the level's required level gets message 1013 and the level is not
		// started.
		if(needlevel > CoreGame.Instance.ClientPlayerInstance.level)
		{
			UISingleton<MessageCtrl>.Instance.Show(1013,UIMessageType.none);
			return ;
		}
		
		UISingleton<CheckpointInfoCtrl>.Instance.SetLevel(UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas);
		
	}
	
	
	private void OnClickReward1(GameObject obj)
	{
		// Chapter ID 0 means no chapter is selected.
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == 0)
		{
			return ;
		}
		
		UICpyLevelCtrl.ChapterData ccData = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		
		// Below the threshold, the reward preview with progress opens instead of a claim.
		if(ccData._starcount < 12)
		{
			OpenChapterRewardsUI(12);
			return ;
		}
		
		// Bit 1 of _starPrize marks tier one as claimed. A clear bit sends a claim request with
		// mask 1; a set bit shows message 1015.
		bool bPrize = ((ccData._starPrize & 1) == 0);
		if(bPrize)
		{
			ZalviTix.NetRequest.Send_GetStar_Prize(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID,1);
		}
		else
		{
			UISingleton<MessageCtrl>.Instance.Show(1015, UIMessageType.none);
		}
		
	}
	
	private void OnClickReward2(GameObject obj)
	{
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == 0)
		{
			return ;
		}
		
		UICpyLevelCtrl.ChapterData ccData = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		
		if(ccData._starcount < 18)
		{
			OpenChapterRewardsUI(18);
			return ;
		}
		
		// Same rule as tier one, using bit 2 and an 18-star threshold. For example, _starPrize 3
		// with 20 stars gives 3 & 2 = 2, which shows 1015.
		bool bPrize = ((ccData._starPrize & 2) == 0);
		if(bPrize)
		{
			ZalviTix.NetRequest.Send_GetStar_Prize(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID,2);
		}
		else
		{
			UISingleton<MessageCtrl>.Instance.Show(1015, UIMessageType.none);
		}
	}
	
		
		
		private void OnClickReward3(GameObject obj)
	{
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == 0)
		{
			return ;
		}
		
		UICpyLevelCtrl.ChapterData ccData = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		
		if(ccData._starcount < 24)
		{
			OpenChapterRewardsUI(24);
			return ;
		}
		
		// Tier three uses bit 4 and a 24-star threshold.
		bool bPrize = ((ccData._starPrize & 4) == 0);
		if(bPrize)
		{
			ZalviTix.NetRequest.Send_GetStar_Prize(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID,4);
		}
		else
		{
			UISingleton<MessageCtrl>.Instance.Show(1015, UIMessageType.none);
		}
		
	}
	protected override void BeforeOnDestroy ()
	{
		base.BeforeOnDestroy ();
		// Clearing these means the next time the window opens it does not replay the star effects
		// or start the slider from a stale value.
		UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas = null;
		UISingleton<UICpyLevelCtrl>.Instance._addStarCount = 0;
		UISingleton<UICpyLevelCtrl>.Instance._LastStarSliderValue = 0.0f;
	}
	protected override void OnOpen ()
	{
		
	}
	
	public void InitChapter()
	{
		if(_chapterItemTemplate == null)
		{
			// The template is loaded once and reused for every item.
			_chapterItemTemplate = ResourceManager.LoadResource(ResourceManager.ResourceType.ResourceType_UI,"chapteritem") as GameObject;
		}
		
		for(int i = 0; i < UISingleton<UICpyLevelCtrl>.Instance._ChapterDatas.Count; i++)
		{
			// Each call appends new items; existing items in _chapterObjLst are not cleared here.
			GameObject obj = GameObject.Instantiate(_chapterItemTemplate) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
			UIChapterItem cItem = obj.GetComponent<UIChapterItem>();
			int curlevel = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.curlevelID).chapter;	//当前关卡章节
			// The unlock flag compares the 1-based list position with the chapter of the player's
			// current level. For example, with the current level in chapter 2, the first two
			// entries pass.
			int chapterIndex = (i+1);
			int neelevel = SingletonTable<ChapterInfoManager>.Instance.GetItem(UISingleton<UICpyLevelCtrl>.Instance._ChapterDatas[i]._chapterID).levellimit; //需要的等级
			int curRoleLevel = CoreGame.Instance.ClientPlayerInstance.level;
			cItem.Init(UISingleton<UICpyLevelCtrl>.Instance._ChapterDatas[i]._chapterID,
				UISingleton<UICpyLevelCtrl>.Instance._ChapterDatas[i]._iconname,
				UISingleton<UICpyLevelCtrl>.Instance._ChapterDatas[i]._chapterName,
				(chapterIndex <= curlevel) ? true:false,
				(curRoleLevel >= neelevel) ? false : true,
				neelevel);
			_chapterObjLst.Add(obj);
		}
		// Lays out the children only after all of them have been added.
		_grid.Reposition();
		
	}
	public void InitLevel()
	{	
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == 0)
		{
			return ;
		}
		
		//关卡列表
		UICpyLevelCtrl.ChapterData ccData = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		for(int i = 0; i < ccData._levelinfos.Count; i ++)
		{
			int levelNum = 0;
			int starnum = 0;
			string spname = string.Empty;
			string name = string.Empty;
			string spstar1 = string.Empty;
			string spstar2 = string.Empty;
			string spstar3 = string.Empty;
			bool bopen = false;
			
			starnum = ccData._levelinfos[i]._starstate;
			
			levelNum = ccData._levelinfos[i]._levelID;
			name = ccData._levelinfos[i]._levelname;
			// Open status compares level IDs numerically with the player's current level ID.
			if(ccData._levelinfos[i]._levelID <= CoreGame.Instance.ClientPlayerInstance.curlevelID)
			{
				spname = "challenge_barrier_d6";
				bopen = true;
			}
			else
			{
				spname = "challenge_barrier_d8";
				bopen  = false;
			}

			// Bits 1, 2 and 4 of _starstate are stars one to three. For example, 5 fills stars one
			// and three and leaves star two empty.
			bool b1 = (((ccData._levelinfos[i]._starstate & 1) == 0) ? false : true);
			bool b2 = (((ccData._levelinfos[i]._starstate & 2) == 0) ? false : true);
			bool b3 = (((ccData._levelinfos[i]._starstate & 4) == 0) ? false : true);
			
			if(b1)
			{
				spstar1 = "challenge_barrier_u5";
			}
			else
			{
				spstar1 = "level_information_u3";
			}
			
			if(b2)
			{
				spstar2 = "challenge_barrier_u5";
			}
			else
			{
				spstar2 = "level_information_u3";
			}
			
			if(b3)
			{
				spstar3 = "challenge_barrier_u5";
			}
			else
			{
				spstar3 = "level_information_u3";
			}
			
			// Slot i shows level i of the chapter.
			UILevelItem lllItem = _levelObjLst[i].GetComponent<UILevelItem>();
			lllItem.Init(ccData._levelinfos[i],spname,name,spstar1,spstar2,spstar3,bopen);
		}
		//章节资料
		_slidStar.value = UISingleton<UICpyLevelCtrl>.Instance._LastStarSliderValue;
		_CurSliderValue = ccData._starcount/24.0f ;
		
		
		// Highlights the player's current level and makes it the selection that the OK button
		// starts.
		ChangeLevelItemBg(CoreGame.Instance.ClientPlayerInstance.curlevelID);
		UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas =  UISingleton<UICpyLevelCtrl>.Instance.GetLevel(CoreGame.Instance.ClientPlayerInstance.curlevelID);
	}
	
	
	//改变章节选择背景
	public void ChangeChapterItemBg(int chapterID)
	{
		// Only the item whose ID matches is selected; all others are deselected.
		for(int i = 0; i < _chapterObjLst.Count; i ++)
		{
			UIChapterItem ccItem = _chapterObjLst[i].GetComponent<UIChapterItem>();
			if(ccItem._chapterID == chapterID)
			{
				ccItem.SetSelect(true);
				continue;
			}
			ccItem.SetSelect(false);
			
			
		}
	}
	
	//改变关卡选择背景
	public void ChangeLevelItemBg(int levelID)
	{
		for(int i = 0; i < _levelObjLst.Length; i ++)
		{
			UILevelItem lli = _levelObjLst[i].GetComponent<UILevelItem>();
			// The selected slot gets the highlight sprite and effect. The others return to the
			// open or locked sprite according to their _bOpen.
			if(lli._LevelData._levelID == levelID)
			{
				lli.SetSelect("challenge_barrier_d7");
				lli.SetSelectEffect(true);
				continue;
			}
			
			if(lli._bOpen)
			{
				lli.SetSelect("challenge_barrier_d6");
			}
			else
			{
				lli.SetSelect("challenge_barrier_d8");
			}
			
			lli.SetSelectEffect(false);
		}
	}
	
	//章节领取奖励
	public void InitRewards()
	{
		// Everything is hidden first, so chapter ID 0 or a tier below its threshold shows no
		// badge.
		_objAlreadyRewards_1.SetActive(false);
		_objGetRewardEffect_1.SetActive(false);
		_objAlreadyRewards_2.SetActive(false);
		_objGetRewardEffect_2.SetActive(false);
		_objAlreadyRewards_3.SetActive(false);
		_objGetRewardEffect_3.SetActive(false);
		
		
		if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == 0)
		{
			return ;
		}
		
		UICpyLevelCtrl.ChapterData ccData = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		if(ccData._starcount < 12)
		{
			_spReward1.spriteName = "challenge_barrier_x6";
		}
		else 
		{
			_spReward1.spriteName = "challenge_barrier_x5";
		}
		
		if(ccData._starcount < 18)
		{
			_spReward2.spriteName = "challenge_barrier_x4";
		}
		else 
		{
			_spReward2.spriteName = "challenge_barrier_x3";
		}
		
		if(ccData._starcount < 24)
		{
			_spReward3.spriteName = "challenge_barrier_x2";
		}
		else
		{
			_spReward3.spriteName = "challenge_barrier_x1";
		}
		
		
		
		
		// At or above a threshold, a clear prize bit shows the claimable effect and a set bit
		// shows the claimed marker.
		bool b1 = ((ccData._starPrize & 1) == 0);
		if(ccData._starcount >= 12)
		{
			if(b1) 
			{
				_objAlreadyRewards_1.SetActive(false);
				_objGetRewardEffect_1.SetActive(true);
			}
			else
			{
				_objAlreadyRewards_1.SetActive(true);
				_objGetRewardEffect_1.SetActive(false);
			}
			
		}
		
		bool b2 = ((ccData._starPrize & 2) == 0);
		if(ccData._starcount >= 18)
		{
			if(b2) 
			{
				_objAlreadyRewards_2.SetActive(false);
				_objGetRewardEffect_2.SetActive(true);
			}
			else
			{
				_objAlreadyRewards_2.SetActive(true);
				_objGetRewardEffect_2.SetActive(false);
			}
		}
		
		bool b3 = ((ccData._starPrize & 4) == 0);
		if(ccData._starcount >= 24)
		{
			if(b3) 
			{
				_objAlreadyRewards_3.SetActive(false);
				_objGetRewardEffect_3.SetActive(true);
			}
			else
			{
				_objAlreadyRewards_3.SetActive(true);
				_objGetRewardEffect_3.SetActive(false);
			}
		}
	}
	
	//处理增加积星效果
	public void DealEffect()
	{
		// With no gained stars, the slider jumps straight to the target and no tweens play.
		if(UISingleton<UICpyLevelCtrl>.Instance._addStarCount <= 0)
		{
			_slidStar.value = _CurSliderValue;
			return ;
		}
		
		// Invoke finds methods by name, so renaming the PlayEffect methods silently stops them.
		// Counts of 1 to 3 schedule that many tweens and then the slider fill; higher counts
		// schedule nothing.
		if(UISingleton<UICpyLevelCtrl>.Instance._addStarCount == 1)
		{
			Invoke("PlayEffect_1",0.1f);
			Invoke("PlayerEffect_Slider",0.6f);
		}
		
		if(UISingleton<UICpyLevelCtrl>.Instance._addStarCount == 2)
		{
			Invoke("PlayEffect_1",0.1f);
			Invoke("PlayEffect_2",0.4f);
			Invoke("PlayerEffect_Slider",0.9f);
		}
		
		if(UISingleton<UICpyLevelCtrl>.Instance._addStarCount == 3)
		{
			Invoke("PlayEffect_1",0.1f);
			Invoke("PlayEffect_2",0.4f);
			Invoke("PlayEffect_3",0.8f);
			Invoke("PlayerEffect_Slider",1.3f);
		}
	}
	
	public void PlayEffect_1()
	{
		// Tweens from the selected level's slot to the shared end point. PlayEffect_2 and _3 do
		// the same with their own objects.
		Vector3 start = findEffectPos();
		Vector3 endPos = _objEffectPoint.transform.localPosition;
			
		_objEffect_1.SetActive(true);
		TweenPosition tp = _objEffect_1.GetComponent<TweenPosition>();
		tp.from = start;
		tp.to = endPos;	
		tp.PlayForward();
	}
	public void PlayEffect_2()
	{
		Vector3 start = findEffectPos();
		Vector3 endPos = _objEffectPoint.transform.localPosition;
			
		_objEffect_2.SetActive(true);
		TweenPosition tp = _objEffect_2.GetComponent<TweenPosition>();
		tp.from = start;
		tp.to = endPos;	
		tp.PlayForward();
	}
	public void PlayEffect_3()
	{
		Vector3 start = findEffectPos();
		Vector3 endPos = _objEffectPoint.transform.localPosition;
			
		_objEffect_3.SetActive(true);
		TweenPosition tp = _objEffect_3.GetComponent<TweenPosition>();
		tp.from = start;
		tp.to = endPos;	
		tp.PlayForward();
	}
	/// <summary>
	/// Slider target read by OnUpdate. It stays 0 until PlayerEffect_Slider sets it, so the slider
	/// does not move before then.
	/// </summary>
	private float increment;
	
	/// <summary>
	/// The fill target is the chapter's new star total. OnUpdate raises the bar until it
	/// passes this target.
	/// </summary>
	public void PlayerEffect_Slider()
	{
		increment = _CurSliderValue;
	}
	
	public Vector3 findEffectPos()
	{
		for(int i = 0; i < _levelObjLst.Length; i ++)
		{
			UILevelItem lli = _levelObjLst[i].GetComponent<UILevelItem>();
			// Reads the selected level, so _CurSelectLevelDatas must be set. With no matching
			// slot, the origin is returned.
			if(UISingleton<UICpyLevelCtrl>.Instance._CurSelectLevelDatas._levelID == lli._LevelData._levelID)
			{
				return lli.GetPos();
			}
			
		}
		return new Vector3(0.0f,0.0f,0.0f);
		
	}
	
	/// <summary>
	/// Typing state: the text shown so far, an active flag, the time of the next character, and the
	/// next index into dialogs.
	/// </summary>
	StringBuilder updatedialog = new StringBuilder();
	bool bupdatedialog;
	float _updatetime;
	int index;
    [SerializeField]
    private UILabel _dialogs;
	
	//弹出窗对话内容
    private string dialogs = "每个关卡都有不同的达成目标！";
	
	
	protected override void OnUpdate ()
	{
		UpdateDialog();
		

		if (null == _slidStar)
		{
			return ;
		}
		if(increment > _slidStar.value)
		{
			// Adds half the bar per second, for example 0.5 to 0.625 in about 0.25 s. The last
			// step can go past the target.
			_slidStar.value += Time.deltaTime/2.0f;	
		}
	}
	
	private void OpenChapterRewardsUI(int starcount)
	{
		// The panel is shown before the reward data check, so a chapter without reward data shows
		// it unfilled.
		_objChatperRewarsUI.SetActive(true);
		StarRewardData ccStar = SingletonTable<StarRewardDataManager>.Instance.GetItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
		int starNumer = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID)._starcount;
		if(ccStar == null)
		{
			return ;
		}
		// A star count other than 12, 18 or 24 leaves the array empty and fills no slot.
		string [] array = new string[0];
		if(starcount == 12)
		{
			array = ccStar.star12.Split(';');
			_lblChpaterRewardsTitle.text = "本章累计12颗星获得以上奖励";
			_lblChapterRewardsStarCount.text = starNumer.ToString() + " / 12";
		}
		else if(starcount == 18)
		{
			array = ccStar.star18.Split(';');
			_lblChpaterRewardsTitle.text = "本章累计18颗星获得以上奖励";
			
			_lblChapterRewardsStarCount.text = starNumer.ToString() + " / 18";
		}
		else if(starcount == 24)
		{
			array = ccStar.star24.Split(';');
			_lblChpaterRewardsTitle.text = "本章累计24颗星获得以上奖励";
			
			_lblChapterRewardsStarCount.text = starNumer.ToString() + " / 24";
		}
			
			
		for(int i = 0; i < array.Length; i ++)
		{
			// Each ';' entry is "type,id,count" and fills slot i, so there must be no more entries
			// than UI slots. int.Parse throws on non-numeric text.
			string [] valueArray = array[i].Split(',');
			int itemType = int.Parse(valueArray[0]);
			int itemid = int.Parse(valueArray[1]);
			int itemCount = int.Parse(valueArray[2]);
			
			// Types 1 and 2 use a fixed sprite and name. Types 3 and 4 look up the material table
			// and type 5 the fitting table. Other types leave the slot as it was.
			switch(itemType)
			{
			case 1: //金币
			{
				_spChapterRewards[i].spriteName = "5";
				_lblChapterRewardsCount[i].text = itemCount.ToString();
				_lblChatperRewardsName[i].text = "金币";
			}
				break;
			
			case 2: //钻石
			{
				_spChapterRewards[i].spriteName = "4";
				_lblChapterRewardsCount[i].text = itemCount.ToString();
				_lblChatperRewardsName[i].text = "钻石";
			}
				break;
			case 3:
			{
				MaterialData ccMaterialData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemid);
				_spChapterRewards[i].spriteName = ccMaterialData.icon;
				_lblChapterRewardsCount[i].text = itemCount.ToString();
				_lblChatperRewardsName[i].text = ccMaterialData.name;
			}
				break;
			
			case 4:
			{
				MaterialData ccMaterialData = SingletonTable<MaterialDataManager>.Instance.GetItem(itemid);
				_spChapterRewards[i].spriteName = ccMaterialData.icon;
				_lblChapterRewardsCount[i].text = itemCount.ToString();
				_lblChatperRewardsName[i].text = ccMaterialData.name;
			}
				break;
			case 5:
			{
				FittingData ccFittingdata = SingletonTable<FittingDataManager>.Instance.GetItem(itemid);
				_spChapterRewards[i].spriteName = ccFittingdata.icon;
				_lblChapterRewardsCount[i].text = itemCount.ToString();
				_lblChatperRewardsName[i].text = ccFittingdata.name;
			}
				break;
			
			
			}
		}
	}
	
	
	private void UpdateDialog()
    {
        // Adds one character every 0.02 s while active, so a 20-character text takes about 0.4 s.
        if(bupdatedialog && Time.time > _updatetime)
        {
            if(index >= dialogs.Length)
            {
                // Once all characters are shown, the guidance OK button gets the normal OK handler
                // and typing stops.
                UIEventListener.Get(Guidanceokbtn).onClick = OnClickOkBtn;
				bupdatedialog = false;              
                return;
            }
            updatedialog.Append(dialogs[index++]);
            _dialogs.text = updatedialog.ToString();
            _updatetime = Time.time + 0.02f;
        }
    }
}
