/*
 * Matching screen view: it sets the match count text, holds the team and personal head icon lists,
 * copies the app's pause state into CoreGame, and calls MatchingCtrl's cleanup when it is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMatchingView : UIWindowViewBase
{
    #region 模式一
   
    [SerializeField]
    private UILabel MatchNum;
    public List<MatchingHeadIconItem> TeamList;
    public List<MatchingHeadIconItem> personalList;
    public GameObject luandou;
    public GameObject tuanzhan;

    #endregion
    protected override void OnStart()
    {
        base.OnStart();
        UISystemGuidanceMgr.Instance.SetTranslucenceshade();
    }

    protected override void OnGetBtnClick(GameObject go)
    {

    }

    /// <summary>
    /// Unity calls this on pause and on resume; the flag follows the paused state.
    /// </summary>
    void OnApplicationPause(bool boo)
    {
        CoreGame.Instance._bBackstage = boo;

    }
    /// <summary>
    /// 设置加载数 百分比
    /// </summary>
    /// <param name="str"></param>
    public void SetMatchNum(string str)
    {
        MatchNum.text = str;
    }
    protected override void OnOpen()
    {

    }

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        UISingleton<MatchingCtrl>.Instance.BeforeOnDestroy();
    }
}
