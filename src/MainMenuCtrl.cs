/*
 * Drives the main menu screen. The constructor subscribes one handler per menu button event on the
 * UI dispatcher, and Dispose unsubscribes the same pairs. Most handlers either open a window
 * through UIViewMgr or send a network request whose reply is handled outside this class. OpenView
 * loads the menu window, and GetUIWindowViewBase then caches the UIMainMenuView and fills it from
 * the client player. The public refresh and show methods return early while that view is still
 * null. Update runs a one-shot delayed tip and ticks the car model manager each frame.
 */
using UnityEngine;
using ZalviTix;

public class MainMenuCtrl : UISingleton<MainMenuCtrl>, ISystemCtrl
{
	/// <summary>
	/// Set only by GetUIWindowViewBase when the window loads and null until then, which is why most
	/// public methods check it first.
	/// </summary>
	public UIMainMenuView m_UIMainMenuView = null;
	private int roomid;
	/// <summary>
	/// Created on each window load in GetUIWindowViewBase; Update and BeforeOnDestroy skip it while
	/// it is null.
	/// </summary>
	public UIMainCarModelMgr m_UIMainCarModelMgr;

	/// <summary>
	/// Read by OnShowTip: when no user level-up is pending and this is true, the prompt box is
	/// shown instead.
	/// </summary>
	public bool IsDuanUpdate;
	/// <summary>
	/// Time.time after which Update may fire the pending tip; set to half a second after the menu
	/// window loads.
	/// </summary>
	private float _TipTime;
	/// <summary>
	/// Arms the one-shot tip in Update. It is cleared after the tip runs and can be set from
	/// outside through SetTipTime.
	/// </summary>
	private bool bTipTime;
	/// <summary>
	/// Activity data stored by SetActivityData. Bit 0x1 of validAct shows the first-charge button,
	/// bit 0x2 lets OpenNotice fall back to the sign-in window, and signinToday gates
	/// OpenSigninToday. It stays null until set, and every reader checks for that.
	/// </summary>
	public ZalviTix.s2c_activity_info _info = null;

    public MainMenuCtrl()
	{
		// Each event name below is paired with its handler, and Dispose removes the same pairs, so
		// a listener added here must also be removed there.
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_cmd_ok", send_gm_cmd);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_setupbtn", MainMenusSetup);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_achievementbtn", MainMenuAchievement);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_carparkbton", MainMenuCarpark);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_rankinglistbtn", MainMenuRankinglist);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_entertainmentbtn", MainMenuEntertainment);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_copybtn", MainMenuCopy);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_welfarebtn", MainMenuWelfare);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_timedmodebtn", MainMenuTimedmode);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_endlessmodebtn", MainMenuEndlessmode);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_headportrait", MainMenuHeadportrait);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_friendbtn", MainMenuFriend);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_mailbtn", MainMenuMail);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_MaterialsMallbtn", MaterialsMall);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_DragCarModel", OnClickCarModel);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_partsshopbtn", MainMenuOnpartsshopbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_myCarbtn", OnMyCar);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_carexchangebtn", OnCarExchange);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_exptipbtn", MainMenuExptipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_timedmodetipbtn", MainMenuTimedmodetipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_endlessmodetipbtn", MainMenuEndlessmodetipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_badgetipbtn", MainMenuBadgetipbtn);

		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_shouchongbtn", MainMenuShouchongbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMainMenuView_daysigninbtn", MainMenuDaysigninbtn);
    }

	private void MainMenuCopy(object[] p) {
		// Picks the chapter to request from the player's current level entry: if that entry's
		// level is above the player's level, the previous chapter is used. Example: curlevelID
		// maps to chapter 3 with level 10 and the player is level 8, so chapter 2 is sent.
		CopylevelInfo item = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.curlevelID);
		UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID = item.chapter;
		int level = item.level;
		if (level > CoreGame.Instance.ClientPlayerInstance.level) {
			UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID--;
		}
		ZalviTix.NetRequest.Send_ChapterInfo(UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
	}

	private void MaterialsMall(object[] p)
    {
        UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Lucky);
	}

	private void MainMenuDaysigninbtn(object []p)
	{
		// Below level 3 only message 55 is shown, and from level 3 the sign-in window opens.
		// OpenSigninToday uses the same level threshold.
		if (CoreGame.Instance.ClientPlayerInstance.level < 3) {
			UISingleton<MessageCtrl>.Instance.Show(55);
		}else {
			UISingleton<UIViewMgr>.Instance.OpenWindow (UIASSETS_ID.UISign);
		}
	}

	private void MainMenuShouchongbtn(object []p)
	{
		UISingleton<UIViewMgr>.Instance.OpenWindow (UIASSETS_ID.UIFirstChargeView);
	}

	private void MainMenuBadgetipbtn(object []p){
		// Each of the four tip handlers anchors a tips view on its own button in the menu view and
		// passes a fixed tip id, so they need m_UIMainMenuView to be set.
		UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UIMainMenuView.badgetipbtn,3008);
	}

	private void MainMenuEndlessmodetipbtn(object []p){
		UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UIMainMenuView.endlessmodetipbtn,3004);
	}

	private void MainMenuTimedmodetipbtn(object []p){
		UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UIMainMenuView.timedmodetipbtn,3003);
	}

	private void MainMenuExptipbtn(object []p){
		UISingleton<TipsCtrl>.Instance.OpenTipsView(m_UIMainMenuView.exptipbtn,3007);
	}

	private void OnMyCar(object []p){
		UISingleton<UIViewMgr>.Instance.OpenWindow (UIASSETS_ID.UIMyPersonalCarView);
	}

	private void MainMenuOnpartsshopbtn(object []p){
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPartsShopView);
	}
	
	/// <summary>
	/// From the menu the exchange steps through every car of the conversion table, owned ones marked.
	/// </summary>
	private void OnCarExchange(object []p){
		int[] ids = SingletonTable<CarConvertManager>.Instance.AllCarIds;
		CarTable[] cars = new CarTable[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			cars[i].carId = ids[i];
			// have is 1 when the player already owns that car id and 0 otherwise; cars keeps the
			// order of AllCarIds.
			cars[i].have = CoreGame.Instance.ClientPlayerInstance.GetSingleCar(ids[i]) != null ? 1 : 0;
		}
		UISingleton<CarExchangeCtrl>.Instance.SetData(0, 0, cars);
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarExchangeView);
	}

	private void OnClickCarModel(object[] p)
	{
		// Dragging the car model opens the same personal car window as the my-car button.
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMyPersonalCarView);
	}

	private void MainMenuMail(object[] p)
	{
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMailView);
	}

	private void MainMenuFriend(object[] p)
	{
		// The friends UI type is set before the request. GetUIWindowViewBase sends the same
		// request with GetFriendToBattle, so this field is what differs between the two calls.
		GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.FriendsView;
		ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.FriendList);
	}

	private void MainMenuEntertainment(object[] p)
	{
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIEntertainmentModeView);
	}

	private void MainMenuHeadportrait(object[] p)
	{
		// Requests the info for the local player's own id; no window is opened here.
		ZalviTix.NetRequest.Send_ShowPlayerInfo_Msg(CoreGame.Instance.ClientPlayerInstance.playerID);
	}

	public void OpenView(UIASSETS_ID type)
	{
		// GetUIWindowViewBase is passed as the callback and runs once the window object exists.
		UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
	}

	public void GetUIWindowViewBase(GameObject obj)
	{
		// The view must be assigned first, because the Refresh and SetLevelAndExp calls below
		// return early while it is null.
		m_UIMainMenuView = obj.GetComponent<UIMainMenuView>();

		ZalviTix.NetRequest.Send_reddot_Msg();
		BattleBackToUIView();
		RefreshNameInfo ();
		RefreshHeadInfo ();
		RefreshInfo ();
		// A new car model manager is created on each load, replacing any previous one, and Update
		// ticks it from here on.
		m_UIMainCarModelMgr = new UIMainCarModelMgr (this);

		SetLevelAndExp ();
		// The exp slider is reset only when _BeForeExp is 0.
		if (GlobalDataMgr.Instance._BeForeExp == 0) {
			ResetExpSlider();
		}
		// Unlocks menu entries and starts the main-view guide for the current level, using the
		// view set above.
		SetGuideUserLevelUpUILater (CoreGame.Instance.ClientPlayerInstance.level);

		// Arms the one-shot tip: Update calls OnShowTip on the first frame where Time.time passes
		// this mark, about 0.5 s after load.
		bTipTime = true;
		_TipTime = Time.time + 0.5f;
		// Bit 0x1 of validAct turns the first-charge button on; it is not turned off here when the
		// bit is clear.
		if (_info != null && (_info.validAct & 0x1) != 0) {
			m_UIMainMenuView.shouchongbtn.gameObject.SetActive(true);
		}
		GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.GetFriendToBattle;
		ZalviTix.NetRequest.Send_get_friendlist(eFriendsTag.FriendList);
	}

	public void OpenNotice(){
		// A pending login notice takes priority, so the first notice is shown and the sign-in
		// check is skipped. The sign-in window only gets a chance when no notice applies and bit
		// 0x2 of validAct is set.
		if (UISingleton<NoticeDataCtrl>.Instance.BLogin && UISingleton<NoticeDataCtrl>.Instance._NoticeInfos != null && UISingleton<NoticeDataCtrl>.Instance._NoticeInfos.Count > 0) {
			UISingleton<NoticeCtrl>.Instance.InitData(UISingleton<NoticeDataCtrl>.Instance._NoticeInfos[0]);
		} else if (_info != null && (_info.validAct & 0x2) != 0 ) {
			OpenSigninToday();
		}
	}

	public void OpenSigninToday() {
		if(_info == null) {
			return;
		}
		// The sign-in window opens only if signinToday is 0, the player is level 3 or above and
		// guidestep is at least 4; otherwise nothing happens.
		if(_info.signinToday == 0 && CoreGame.Instance.ClientPlayerInstance.level >= 3 && CoreGame.Instance.ClientPlayerInstance.guidestep >= 4) {
			UISingleton<UIViewMgr>.Instance.OpenWindow (UIASSETS_ID.UISign);
		}
	}
	// 玩家等级提升后
	private void SetGuideUserLevelUpUILater(int Level) {
		// Called after the menu window loads, so m_UIMainMenuView is expected to be set. Unlike
		// SetGuideUserLevelUpStay, it calls OnOpenMainViewGuide.
		m_UIMainMenuView.OnDeblocking (Level);
		UISystemGuidanceMgr.Instance.OnOpenMainViewGuide (Level);
	}
	//游戏中玩家等级提升时候的直接显示出来
	public void SetGuideUserLevelUpStay(int Level) {
		// Does nothing while the menu window is not loaded; otherwise it unlocks entries and
		// triggers the guide for the new level.
		if (m_UIMainMenuView == null)
			return;
		m_UIMainMenuView.OnDeblocking (Level);
		UISystemGuidanceMgr.Instance.OnTriggerGuide (Level);
	}

	public void SetTipTime(bool _bTipTime){
		// Passing false cancels a pending tip. Passing true re-arms it with the existing _TipTime,
		// so if that time is already past, the tip fires on the next Update.
		bTipTime = _bTipTime;
	}

	void OnShowTip(){
		// At most one tip is shown: a pending user level-up wins over the IsDuanUpdate prompt, and
		// if neither holds, nothing opens.
		if(GlobalDataMgr.Instance._bUserLevelUp){
			UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIUserLevelUp);
		}else if(IsDuanUpdate){
			UISingleton<PromptboxCtrl>.Instance.SetData(5, 0);
			UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIPromptboxpanel);
		}
	}

	public void Update()
    {
		// The flag is cleared right after OnShowTip, so the tip shows once per arming.
		if(bTipTime){
			if(Time.time > _TipTime){
				OnShowTip();
				bTipTime = false;
			}
		}
		if(m_UIMainCarModelMgr != null)
			m_UIMainCarModelMgr.Update ();
    }

    void BattleBackToUIView()
    {
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICurrencyResView);
	}

	private void MainMenuEndlessmode(object[] p)
	{
		// Only the existence of the PlayerPrefs key is checked, not its value. Without the key,
		// the level guide opens with SetData(true) instead of creating a room.
		if(PlayerPrefs.HasKey("Prefs_LevelGuideTeamTip")) {
			SoundTools.PlaySound(SOUND_ID.SOUND_ID_SPECIALBUTTONCLICK);
			// RoomMatching is set before CreateRoom(0) is sent.
			GlobalDataMgr.Instance.m_eFriendsUIType = eFriendsUIType.RoomMatching;
			ZalviTix.NetRequest.Send_CreateRoom(0);
		}else {
			UISingleton<LevelGuideCtrl>.Instance.SetData(true);
			UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILevelGuideView);
		}
    }

	private void MainMenuTimedmode(object[] p)
	{
		// Follows the same pattern as endless mode, but with its own PlayerPrefs key and
		// SetData(false) for the guide.
		if(PlayerPrefs.HasKey("Prefs_LevelGuideSingleTip")) {
			SoundTools.PlaySound(SOUND_ID.SOUND_ID_SPECIALBUTTONCLICK);
			// The game mode is set before the enter-battle request, and the main music stops as
			// the request goes out.
			CoreGame.Instance.GameMode = battletype.BATTLETYPE_LIMIT;
			ZalviTix.NetRequest.Send_EnterBattle_Msg(0);
			BattleSoundManager.Stop_Main_Music();
		}else {
			UISingleton<LevelGuideCtrl>.Instance.SetData(false);
			UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILevelGuideView);
		}
    }

	private void MainMenuWelfare(object[] p)
	{
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIWelfareView);
    }

	private void MainMenuRankinglist(object[] p)
	{
		ZalviTix.NetRequest.Send_Rank_curr_leaderboard();
    }

	private void MainMenuCarpark(object[] p)
	{
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UICarsShopView);
    }

	private void MainMenuAchievement(object[] p)
	{
		ZalviTix.NetRequest.Send_UpdateAchievement();
	}

    private void send_gm_cmd(object[] p)
    {
        // Sends whatever command text the menu view currently holds.
        ZalviTix.NetRequest.Send_Command(m_UIMainMenuView.get_Cmd());
    }

	private void MainMenusSetup(object[] p)
	{
		// Marks the setup window as opened from outside before opening it.
		UISingleton<SetupCtrl>.Instance.SetbOutside (true);
		UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UISetupView);
	}

	public void RefreshNameInfo()
	{
		if(m_UIMainMenuView == null)
			return;
		m_UIMainMenuView.Setlblplayername (CoreGame.Instance.ClientPlayerInstance.name);
	}

	public void RefreshInfo()
	{
		if(m_UIMainMenuView == null)
			return;
		// The name is set here as well, so RefreshInfo alone updates the name, rank badge and cup
		// count.
		m_UIMainMenuView.Setlblplayername (CoreGame.Instance.ClientPlayerInstance.name);

		// Looks up the rank entry for thisSeasonDuan and shows entry 1 instead when no entry
		// exists. Example: a season id missing from the table displays entry 1's icon and
		// position.
		Fractionposition fractionpositionItem = SingletonTable<FractionpositionManager>.Instance.GetItem (CoreGame.Instance.ClientPlayerInstance.thisSeasonDuan);
		if (fractionpositionItem != null) {
			m_UIMainMenuView.Setdangrading(fractionpositionItem.resname);
			m_UIMainMenuView.SetLb_dangrading(fractionpositionItem.position);
		}else {
			fractionpositionItem = SingletonTable<FractionpositionManager>.Instance.GetItem (1);
			m_UIMainMenuView.Setdangrading(fractionpositionItem.resname);
			m_UIMainMenuView.SetLb_dangrading(fractionpositionItem.position);
		}
		
		// The cup count label shows thisSeasonScore as plain text.
		m_UIMainMenuView.Setlblcupnum (CoreGame.Instance.ClientPlayerInstance.thisSeasonScore.ToString());
	}

	public void RefreshHeadInfo()
	{
		if(m_UIMainMenuView == null)
			return;
		HeadIconData item = SingletonTable<HeadIconManager>.Instance.GetItem (CoreGame.Instance.ClientPlayerInstance.headid);
		
		// If the head id has no table entry, the current sprite is kept.
		if (item == null) return;
		m_UIMainMenuView.SetheadportraitheadSprite(item.resource_name_min);
	}

	public void Close(bool opennext = true)
	{
		m_UIMainMenuView.Close();
	}

	public void ShowReddot(int reddotcount)
	{
		if (m_UIMainMenuView != null) {
			// A reddot count passed in while the view is not loaded is dropped.
			m_UIMainMenuView.ShowReddot (reddotcount);
		}
    }

	public void BeforeOnDestroy()
	{
		// If a manager was created, passes false to its SetCarRoot before the window is destroyed.
		if (m_UIMainCarModelMgr != null) {
			m_UIMainCarModelMgr.SetCarRoot(false);
		}
	}

    public override void Dispose()
    {
        // Removes each of the 24 listeners added in the constructor, matching event name and
        // handler.
        base.Dispose();
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_setupbtn", MainMenusSetup);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_achievementbtn", MainMenuAchievement);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_carparkbton", MainMenuCarpark);
		
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_rankinglistbtn", MainMenuRankinglist);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_entertainmentbtn", MainMenuEntertainment);
		
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_welfarebtn", MainMenuWelfare);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_timedmodebtn", MainMenuTimedmode);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_endlessmodebtn", MainMenuEndlessmode);
		
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_headportrait", MainMenuHeadportrait);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_friendbtn", MainMenuFriend);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_mailbtn", MainMenuMail);
		
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_DragCarModel", OnClickCarModel);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_copybtn", MainMenuCopy);
		
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_myCarbtn", OnMyCar);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_carexchangebtn", OnCarExchange);

		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_exptipbtn", MainMenuExptipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_timedmodetipbtn", MainMenuTimedmodetipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_endlessmodetipbtn", MainMenuEndlessmodetipbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_badgetipbtn", MainMenuBadgetipbtn);

		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_shouchongbtn", MainMenuShouchongbtn);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_daysigninbtn", MainMenuDaysigninbtn);

		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_MaterialsMallbtn", MaterialsMall);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_cmd_ok", send_gm_cmd);
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMainMenuView_partsshopbtn", MainMenuOnpartsshopbtn);


	}

	public void SetLevelAndExp() {
		if (null == this.m_UIMainMenuView)
			return;
		
		this.m_UIMainMenuView.SetLevel ();
	}

	public void ResetExpSlider() {
		m_UIMainMenuView.ResetSlider ();
	}

	public void SetActivityData(ZalviTix.s2c_activity_info msg) {
		// Only stores the message and does not touch the open view, so the first-charge button
		// reflects it on the next window load.
		_info = msg;
	}

	public void ShowGroundMsg(string str)
	{
		// ShowGroundMsg, ShowGroundObj and HideShowMsgObj forward to the view and do nothing while
		// it is not loaded.
		if (null == this.m_UIMainMenuView)
			return;
		
		this.m_UIMainMenuView.ShowGroundMsg (str);
	}

	public void ShowGroundObj(bool bShow)
	{
		if (null == this.m_UIMainMenuView)
			return;
		
		this.m_UIMainMenuView.ShowGroundObj (bShow);
    }

	public void HideShowMsgObj() {
		if (null == this.m_UIMainMenuView)
			return;

		this.m_UIMainMenuView.HideShowMsgObj ();
	}

}
