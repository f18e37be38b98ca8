using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling announcements: server notices queue here, and the main menu's ticker shows them one
/// at a time, ShowTime seconds each, then hides. Outside the main menu and during a battle they
/// wait. (Replaces UIShowGroundMsg, whose queue was left empty.)
/// </summary>
public class ShowGroundMsg
{
    public static readonly ShowGroundMsg Instance = new ShowGroundMsg();

    private const float ShowTime = 10f;

    private Queue<string> _msgLst = new Queue<string>();
    private float _nextTime;
    private bool _bShowing;

    public void AddMsg(string msg)
    {
        _msgLst.Enqueue(msg);
    }

    public void Update()
    {
        if (!_bShowing && _msgLst.Count <= 0) return;
        if (CoreGame.Instance.InBattle() || Time.realtimeSinceStartup < _nextTime) return;
        MainMenuCtrl menu = UISingleton<MainMenuCtrl>.Instance;
        if (menu.m_UIMainMenuView == null) return;

        if (_msgLst.Count > 0)
        {
            menu.ShowGroundMsg(_msgLst.Dequeue());
            _nextTime = Time.realtimeSinceStartup + ShowTime;
            _bShowing = true;
        }
        else
        {
            menu.HideShowMsgObj();
            _bShowing = false;
        }
    }
}
