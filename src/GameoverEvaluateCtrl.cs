/*
 * Drives the end-of-level evaluation window. SetGameoverData stores the evaluation, closes the
 * setup and resurgence views, turns off battle controls and music, then asks the view manager to
 * open the window. The constructor subscribes to two button events on the shared UIDispatcher, and
 * Dispose unsubscribes them. When the window object arrives through OpenView's callback, the view
 * is filled from the stored evaluation. The count of changed stars is also written to
 * UICpyLevelCtrl, where the level view reads it to play its star effects.
 */
using UnityEngine;
using DMCommon;
using ZalviTix;

public class GameoverEvaluateCtrl : UISingleton<GameoverEvaluateCtrl>, ISystemCtrl
{

    public UIGameoverEvaluateView m_UIGameoverEvaluateView = null;

    public ZalviTix.s2c_cpylevel_evaluate cCpylevelEvaluate;

    public GameoverEvaluateCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGameoverEvaluateView_Btn_exit", this.GameoverEvaluateExit);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIGameoverEvaluateView_Btn_Return", this.GameoverEvaluateReturn);
    }

    /// <summary>
    /// Removal matches by delegate equality, so the same instance and method remove exactly the
    /// handlers the constructor added.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGameoverEvaluateView_Btn_Return", this.GameoverEvaluateReturn);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIGameoverEvaluateView_Btn_exit", this.GameoverEvaluateExit);
    }

    void GameoverEvaluateReturn(object[] p)
    {
        CoreGame.Instance.ExitBattle(CoreGame.Instance.ClientPlayerInstance.playerID);
    }

    void GameoverEvaluateExit(object[] p)
    {
        // Closes this window first, then opens the battle reward view in career mode.
        m_UIGameoverEvaluateView.CloseSecondLevelUI();
        UISingleton<BattleRewardCtrl>.Instance.OpenBattleRewardView(ZalviTix.battletype.BATTLETYPE_CareerMode);
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(GameObject obj)
    {
        // GameoverEvaluateExit uses this field, so it stays null until this callback has run.
        m_UIGameoverEvaluateView = obj.GetComponent<UIGameoverEvaluateView>();
        m_UIGameoverEvaluateView.InitData(cCpylevelEvaluate);
        
        //先计算加星特效个数
        UISingleton<UICpyLevelCtrl>.Instance._addStarCount = ComputeAddStarCount();
    }


    public void SetGameoverData(ZalviTix.s2c_cpylevel_evaluate _cCpylevelEvaluate)
    {
        // A null evaluation keeps the previous data and opens nothing.
        if(_cCpylevelEvaluate == null)
        {
            return ;
        }
        cCpylevelEvaluate = _cCpylevelEvaluate;
        if (UISingleton<SetupCtrl>.Instance.m_UISetupView != null)
        {
            UISingleton<SetupCtrl>.Instance.m_UISetupView.CloseSecondLevelUI();
        }
        if (UISingleton<ResurgenceCtrl>.Instance.m_UIResurgenceView != null)
        {
            UISingleton<ResurgenceCtrl>.Instance.m_UIResurgenceView.CloseSecondLevelUI();
        }
        UISingleton<BattleCtrl>.Instance.SetOperationRoot(false, true);
        BattleSoundManager.Stop_Battle_Music();
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIGameoverEvaluateView);
    }
    
	private int ComputeAddStarCount()
	{
		int oldstar = UISingleton<UICpyLevelCtrl>.Instance.GetLevelStar(cCpylevelEvaluate.levelid);
		int newStar = cCpylevelEvaluate.star;
		
		// Star fields are bitmasks. The XOR keeps the bits that differ, for example old 1 (001)
		// and new 7 (111) give 6 (110), which is 2 stars.
		int state = oldstar ^ newStar; //异或
		int _count = CountBitValue1(state);
		return _count;
		
	}
	
	//统计整数中1的个数
	private int CountBitValue1(int v)
	{
		int count = 0;
		while(v != 0)
		{
			//经典算法 高效率
			v &= (v-1);
			count += 1;
		}
		return count;
	}
	
    //根据已获得的星的个数，设定星的初始位置
	private void ComputeSliderIncrement()
	{
		CopylevelInfo ccCopyInfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.curlevelID);
		int chapterID = ccCopyInfo.chapter;
		int count = UISingleton<UICpyLevelCtrl>.Instance.GetChapterItem(chapterID)._starcount;
		
		// Fraction of a 24-star chapter, for example 18 stars gives 0.75. It becomes the slider's
		// starting value.
		UISingleton<UICpyLevelCtrl>.Instance._LastStarSliderValue = count/24.0f;
	}
}
