/*
 * Keeps the client's mail list in one lazily created instance and passes changes on to the mail UI
 * controllers. UpdateMailData replaces the whole list. ChangeMailData and DeleteMailData act on
 * the first entry with a matching id and ignore unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailLogic
{
    private List<maildata> _MailLst = null;
    private static MailLogic s_Insance = null;
    public static MailLogic Instance
    {
        get
        {
            if (s_Insance == null)
            {
                s_Insance = new MailLogic();
            }
            return s_Insance;
        }
    }

    public int _CurSelectMailID=0;
    public MailLogic()
    {
        _MailLst = new List<maildata>();
    }

    /// <summary>
    /// Returns the live list, so changes made by callers alter this state.
    /// </summary>
    public List<maildata> GetMailLst()
    {
        return _MailLst;
    }

    public void UpdateMailData(maildata[] items)
    {
        // Cleared before the input check, so a null or empty array leaves an empty list.
        _MailLst.Clear();
        if (items == null || items.Length == 0)
        {
            return;
        }

        for (int i = 0; i < items.Length;i++ )
        {
            _MailLst.Add(items[i]);
        }

    }

    public void AddMailData(maildata item)
    {
        _MailLst.Add(item);
    }

    public void ChangeMailData(int mailID,int state)
    {
        if (_MailLst == null || _MailLst.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _MailLst.Count; i++)
        {
            if (_MailLst[i].id == mailID)
            {
                // The stored mail object is changed in place, and that same object is handed to
                // MailCtrl.
                _MailLst[i].state = state;
                UISingleton<MailCtrl>.Instance.UpdateMailDic(mailID, _MailLst[i]);
                return;
            }
        }
    }

    public void DeleteMailData(int mailID)
    {
        if (_MailLst == null || _MailLst.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _MailLst.Count; i++)
        {
            if (_MailLst[i].id == mailID)
            {
                UISingleton<MailCtrl>.Instance.RemoveMailDic(mailID);
                if (_MailLst[i].rewardid != 0)
                {
                    // A mail with a reward opens the prompt box with that mail before it is
                    // removed from the list.
                    UISingleton<MailPromptboxCtrl>.Instance.SetData(0, _MailLst[i]);
                    UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIMailPromptboxView);
                }
                _MailLst.RemoveAt(i);
                return;
            }
        }
    }


}
