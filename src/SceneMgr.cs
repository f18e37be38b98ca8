/*
 * Switches the game between its login, role-select, main, battle, guidance and empty scenes
 * through one instance registered in Awake. Each LoadTo method returns early if CurrentSceneType
 * already equals its target. Otherwise it stores the finish callback, prepares the loading and UI
 * layers, records the new scene type and starts the StartLoading coroutine. StartLoading loads the
 * scene asynchronously and holds activation until progress reaches 0.9, then activates it and
 * invokes the stored callback once the operation is done. LoadUISystemView reads CurrentSceneType
 * afterwards to open the matching window.
 */
using UnityEngine;
using ZalviTix;
using UnityEngine.SceneManagement;
using System.Collections;


/// <summary>
/// 场景管理
/// </summary>
public class SceneMgr : MonoBehaviour {
    /// <summary> 唯一对象 </summary>
	
    private static SceneMgr insatance;

    /// <summary> 场景加载完毕的回调 </summary>
    private SceneFinishCallBack callBack;

    /// <summary> 加载场景的AsyncOperation　 </summary>
    private AsyncOperation acOp;

    /// <summary> 单例 </summary>
    public static SceneMgr Instance
    {
        get
        {
            // Returns whichever SceneMgr ran Awake last; before any Awake it is null, so member
            // access through it throws.
            return insatance ;
        }
    }


    void Awake()
    {
        // Each Awake overwrites the static reference, so if two SceneMgr objects exist the later
        // one wins.
        insatance = this ;
    }


    /// <summary> 当前场景的类型 </summary>
	public SceneType CurrentSceneType { get; private set ; }


    #region 进入场景

    /// <summary>
    /// 1.进入引导副本场景
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="_callBack"></param>
    public void LoadToGuidanceScene( int mapId , SceneFinishCallBack _callBack = null , ParamData _paramData = null )
    {
        // The guidance scene is recorded as BattleScene, so this guard also refuses it while a
        // battle scene is current, and LoadUISystemView opens the battle panel after it loads.
        if (CurrentSceneType == SceneType.BattleScene)
        {
            return;
        }
        this.callBack = _callBack;

        // The non-battle loaders pass false here; only LoadToBattleScene passes true.
        UISingleton<LoadingCtrl>.Instance.SetbRealLoad( false );
        
        UISingleton<UIViewUtil>.Instance.SwitchScene() ;

        this.CurrentSceneType = SceneType.BattleScene;

        this.StartCoroutine(this.StartLoading("youlechang_65a" ,_paramData) );

        BattleSoundManager.Play_Battle_Music();
    }



    /// <summary>
    /// 2.进入空场景
    /// </summary>
    /// <param name="_callBack"></param>
    public void LoadToEmptyScene(SceneFinishCallBack _callBack = null)
    {
        if (CurrentSceneType == SceneType.EmptyScene)
        {
            return;
        }
        this.callBack = _callBack;

        UISingleton<LoadingCtrl>.Instance.SetbRealLoad(false);

        UISingleton<UIViewUtil>.Instance.SwitchScene();

        this.CurrentSceneType = SceneType.EmptyScene;

        this.StartCoroutine(this.StartLoading("EmptyScene"));

        BattleSoundManager.Play_Battle_Music();
    }

    /// <summary>
    /// 3.进入登录场景
    /// </summary>
	public void LoadToLoginScene(SceneFinishCallBack _callBack = null)
	{
		if(CurrentSceneType == SceneType.LoginScene)
		{
			return ;
		}
        GL.Clear(false, true, Color.black);
        this.callBack = _callBack;

        UISingleton<LoadingCtrl>.Instance.SetbRealLoad(false);

        UISingleton<UIViewUtil>.Instance.SwitchScene();

        this.CurrentSceneType = SceneType.LoginScene;

        this.StartCoroutine(this.StartLoading("loginScene"));

        // The music resource and its volume come from the same sound table entry, which is looked
        // up once for each.
        SoundTools.PlayMusic(SingletonTable<SoundDataManager>.Instance.GetItem(900).resource, SingletonTable<SoundDataManager>.Instance.GetItem(900).volume);
    }


    /// <summary>
    /// 4.进入角色选择界面
    /// </summary>
    /// <param name="_callBack"></param>
    public void LoadToSelectRoleScene(SceneFinishCallBack _callBack = null)
    {
        if (CurrentSceneType == SceneType.SelectRoleScene)
        {
            return;
        }

        GL.Clear(false, true, Color.black);

        this.callBack = _callBack;

        UISingleton<LoadingCtrl>.Instance.SetbRealLoad(false);

        UISingleton<UIViewUtil>.Instance.SwitchScene();

        this.CurrentSceneType = SceneType.SelectRoleScene;

        this.StartCoroutine(this.StartLoading("selectRoleCarScene"));

        // Clears the screen to black again after the coroutine starts; unlike the other loaders,
        // this one starts no music.
        GL.Clear(false, true, Color.black);
    }


	/// <summary>
	/// 5.进入主页界面
	/// </summary>
	public void LoadToMainScene(SceneFinishCallBack _callBack = null)
	{
		if(CurrentSceneType == SceneType.MainScene)
		{
			return ;
		}

        GL.Clear(false, true, Color.black);

        this.callBack = _callBack;

        UISingleton<LoadingCtrl>.Instance.SetbRealLoad(false);

        this.CurrentSceneType = SceneType.MainScene;

        UISingleton<UIViewUtil>.Instance.SwitchScene();

        this.StartCoroutine(this.StartLoading("mainScene") );

        BattleSoundManager.Play_MainScene_Music();
    }

	/// <summary>
	/// 6.进入战斗界面
	/// </summary>
	public void LoadToBattleScene(SceneFinishCallBack _callBack = null , ParamData _paramData = null)
	{
		if(CurrentSceneType == SceneType.BattleScene)
		{
			return ;
		}

        GL.Clear(false, true, Color.black);

        this.callBack = _callBack;

        UISingleton<LoadingCtrl>.Instance.SetbRealLoad( true );
        
        // The scene name is the ResourceName of the level table entry for CoreGame.Instance.MapID
        // rather than a fixed name, so MapID must be set before this call.
        LeveldistrictinfoData copyInfo = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(CoreGame.Instance.MapID);

        UISingleton<UIViewUtil>.Instance.SwitchScene();

        this.CurrentSceneType = SceneType.BattleScene;

        BattleSoundManager.Play_Battle_Music();

        this.StartCoroutine(this.StartLoading(copyInfo.ResourceName, _paramData));
	}

    #endregion


    /// <summary>
    /// 场景加载完毕后的回调
    /// </summary>
    /// <param name="_paramData"></param>
	public delegate void SceneFinishCallBack(ParamData _paramData);


    /// <summary>
    /// 开启异步加载场景等相关操作
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    IEnumerator StartLoading( string str ,ParamData _paramData = null)
    {
        // acOp is a field shared by every running StartLoading, so starting a second load replaces
        // the operation that the first coroutine polls.
        acOp = SceneManager.LoadSceneAsync(str);
        
        // With activation held off, Unity stops progress at 0.9 and keeps isDone false until
        // activation is allowed, which is why the loop below also tests progress.
        acOp.allowSceneActivation = false;

        while ( !acOp.isDone &&
            acOp.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        // Activation completes on a later frame, so isDone turns true only after this point; with
        // no callback the coroutine ends here and acOp stays set.
        acOp.allowSceneActivation = true;

        if ( null != this.callBack )
        {
            while ( true )
            {
                // The callback is read from the field on each frame rather than captured, so a
                // LoadTo call made meanwhile replaces the one invoked here; _paramData is still
                // the value passed to this load.
                if(null != this.callBack  && acOp.isDone)
                {
                    this.callBack( _paramData );
                    acOp = null;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// 当场景加载完毕后加载对应场景的UI界面
    /// </summary>
    public void LoadUISystemView()
    {
        // EmptyScene, SelectRoleScene and any other type match no case, so nothing opens for them.
        switch (this.CurrentSceneType)
        {
            case SceneType.LoginScene://登录界面层
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILoginUI,null);
                break;
            case SceneType.MainScene://homepage界面层
                // After a career-mode game the main menu is skipped: the chapter info request for
                // the selected chapter is sent and the mode is reset to NONE, so the next call
                // opens the menu normally.
                if (CoreGame.Instance.LastGameMode == battletype.BATTLETYPE_CareerMode)
                {

                    ZalviTix.NetRequest.Send_ChapterInfo( UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID);
                    CoreGame.Instance.LastGameMode = battletype.NONE;
                    return;
                }
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMainMenuView,null);
                break;

            case SceneType.BattleScene://战斗UI界面
                UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIBattlepanel,null);
                break;
        }
    }

}
