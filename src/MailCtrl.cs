/*
 * Keeps the mail list window in step with mail data and handles delete and collect-all. Receive
 * and RemoveMailDic sort mails by time and rebuild three maps: MailDic holds every mail by id,
 * StayMailDic holds those with a reward attached, and mailItemDic records which visible row shows
 * which mail. The wrap content recycles a fixed set of rows, and OnUpdateItem rebinds a row to the
 * mail at its index, so UpdateMailDic can refresh a visible row by id. Collect-all sends the first
 * request itself and hands the rest to MailPromptboxCtrl.
 */
using DataTable;
using ZalviTix;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MailCtrl : UISingleton<MailCtrl>, ISystemCtrl
{
    public UIMailView m_UIMailView;

    /// <summary>
    /// Mail acted on by delete; after each rebuild it is the first mail, the one with the earliest
    /// time.
    /// </summary>
    public maildata currmaildata;

    public Dictionary<int, mailItem> mailItemDic = new Dictionary<int, mailItem>();

    public Dictionary<int, maildata> MailDic = new Dictionary<int, maildata>();

    /// <summary>
    /// Mails whose rewardid is nonzero; they feed collect-all and set the quick-collection button
    /// state.
    /// </summary>
    public Dictionary<int, maildata> StayMailDic = new Dictionary<int, maildata>();

    List<maildata> _maildataList = new List<maildata>();

    public MailCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMailView_Btn_Quickcollection", QuickcollectionClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMailView_Btn_delete", deleteClick);
    }

    void deleteClick(object[] p)
    {
        if (currmaildata == null)
        {
            UISingleton<MessageCtrl>.Instance.Show(39, UIMessageType.none);
            return;
        }

        // State 0, and state 1 with a reward, only show a message; only state 1 without a reward
        // sends the delete request, and any other state does nothing.
        if (currmaildata.state == 0)
        {
            UISingleton<MessageCtrl>.Instance.Show(40, UIMessageType.none);
        }
        else if (currmaildata.state == 1)
        {
            if (currmaildata.rewardid != 0)
            {
                UISingleton<MessageCtrl>.Instance.Show(41, UIMessageType.none);
            }
            else
            {
                NetRequest.Send_MailOperation(2, currmaildata.id);
            }
        }


    }

    void QuickcollectionClick(object[] p)
    {
        List<maildata> maildatalist = StayMailDic.Values.ToList();
        if (maildatalist == null || maildatalist.Count == 0)
        {
            return;
        }
        // With several mails, the first request goes out here and nextcount is bumped to 1, so the
        // prompt box's confirm continues from the second.
        if (maildatalist.Count > 1)
        {
            NetRequest.Send_MailOperation(1, maildatalist[0].id);
            UISingleton<MailPromptboxCtrl>.Instance.maildatalist = maildatalist;
            UISingleton<MailPromptboxCtrl>.Instance.isQuickcollection = true;
            UISingleton<MailPromptboxCtrl>.Instance.Setnextcount();
        }
        else
        {
            NetRequest.Send_MailOperation(1, maildatalist[0].id);
        }
        // Analytics for the first mail are recorded here in both cases; later mails are recorded
        // by the prompt box.
        UISingleton<MailPromptboxCtrl>.Instance.OnRewardItem(maildatalist[0]);


    }

    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMailView_Btn_Quickcollection", QuickcollectionClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMailView_Btn_delete", deleteClick);
    }

    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_UIMailView = obj.GetComponent<UIMailView>();
        m_UIMailView.MailUIWrapContent.onInitializeItem = OnUpdateItem;

        Receive(MailLogic.Instance.GetMailLst().ToArray());
    }

    /// <summary>
    /// Sorts in place into ascending time by comparing every i with every j and swapping; times
    /// 3,1,2 become 1,2,3. The same array is returned, so the caller's array is reordered.
    /// </summary>
    maildata[] sort(maildata[] playerinfo)
    {
        for (int i = 0; i < playerinfo.Length; i++)
        {
            for (int j = 0; j < playerinfo.Length; j++)
            {
                if (playerinfo[i].time < playerinfo[j].time)
                {
                    var tmp = playerinfo[i];
                    playerinfo[i] = playerinfo[j];
                    playerinfo[j] = tmp;
                }
            }
        }

        return playerinfo;
    }


    /// <summary>
    /// 接收
    /// </summary>
    /// <param name="msg"></param>
    public void Receive(maildata[] msg)
    {
        UpdateItemMail(sort(msg));
    }

    public void RemoveMailDic(int id)
    {
        if (MailDic.ContainsKey(id))
        {
            MailDic.Remove(id);

        }

        // The list is rebuilt from what remains, so removing the last mail takes the empty path of
        // UpdateItemMail.
        UpdateItemMail(sort(MailDic.Values.ToArray()));
    }

    /// <summary>
    /// Unknown ids are ignored; a known id whose row is not currently bound only updates MailDic.
    /// </summary>
    public void UpdateMailDic(int id, maildata _maildata)
    {
        if (MailDic.ContainsKey(id))
        {
            MailDic[id] = _maildata;
            mailItem item;
            if (mailItemDic.TryGetValue(id, out item))
            {
                item.Init(_maildata);
            }
        }
    }



    void UpdateItemMail(maildata[] _maildata)
    {
        // Null or empty input hides every row and shows the no-mail label; the empty wrap range
        // 1..0 is set only for a non-null array.
        if (_maildata == null || _maildata.Length == 0)
        {
            for (int i = 0; i < m_UIMailView.MailList.Count; i++)
            {
                m_UIMailView.MailList[i].gameObject.SetActive(false);

            }
            m_UIMailView.SetnomailLb(true);
            if (_maildata != null)
            {
                m_UIMailView.MailUIWrapContent.minIndex = 1;
                m_UIMailView.MailUIWrapContent.maxIndex = 0;
            }
            return;
        }

        m_UIMailView.SetnomailLb(false);

        m_UIMailView.MailUIWrapContent.SortAlphabetically();
        m_UIMailView.MailscrollView.ResetPosition();



        if (MailDic != null)
        {
            MailDic.Clear();
            MailDic = null;
        }

        if (StayMailDic != null)
        {
            StayMailDic.Clear();
            StayMailDic = null;
        }

        StayMailDic = new Dictionary<int, maildata>();
        MailDic = new Dictionary<int, maildata>();

        // For a duplicate id, MailDic keeps the first entry, while StayMailDic.Add throws if the
        // duplicate carries a reward.
        for (int j = 0; j < _maildata.Length; j++)
        {
            if (j == 0)
            {
                currmaildata = _maildata[j];
            }
            if (_maildata[j].rewardid != 0)
            {
                StayMailDic.Add(_maildata[j].id, _maildata[j]);
            }

            if (!MailDic.ContainsKey(_maildata[j].id))
            {
                MailDic.Add(_maildata[j].id, _maildata[j]);
            }


        }

        if (mailItemDic != null)
        {
            mailItemDic.Clear();
            mailItemDic = null;
        }

        mailItemDic = new Dictionary<int, mailItem>();
        // Only the first min(mail count, row count) mails are bound here; with 3 rows and 5 mails
        // the rows show mails 0 to 2, and later mails appear as OnUpdateItem recycles rows.
        if (_maildata.Length >= m_UIMailView.MailList.Count)
        {
            for (int i = 0; i < m_UIMailView.MailList.Count; i++)
            {
                m_UIMailView.MailList[i].gameObject.SetActive(true);
                m_UIMailView.MailList[i].Init(_maildata[i]);

                if (!mailItemDic.ContainsKey(_maildata[i].id))
                {
                    mailItemDic.Add(_maildata[i].id, m_UIMailView.MailList[i]);
                }

            }
        }
        else
        {
            for (int i = 0; i < _maildata.Length; i++)
            {
                m_UIMailView.MailList[i].gameObject.SetActive(true);
                m_UIMailView.MailList[i].Init(_maildata[i]);

                if (!mailItemDic.ContainsKey(_maildata[i].id))
                {
                    mailItemDic.Add(_maildata[i].id, m_UIMailView.MailList[i]);
                }

            }

            for (int j = _maildata.Length; j < m_UIMailView.MailList.Count; j++)
            {
                m_UIMailView.MailList[j].gameObject.SetActive(false);
            }
        }
        if (StayMailDic.Count <= 0)
        {
            m_UIMailView.SetQuickcollectionType(false);
        }
        else
        {
            m_UIMailView.SetQuickcollectionType(true);
        }

        if (_maildata != null)
        {
            // Wrap indices run from 1 - n to 0; with 5 mails that is -4 to 0, which OnUpdateItem
            // turns into list indices 4 to 0 with Abs.
            m_UIMailView.MailUIWrapContent.minIndex = 1 - _maildata.Length;
            m_UIMailView.MailUIWrapContent.maxIndex = 0;
        }
    }

    void OnUpdateItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (!go.activeSelf)
        {
            return;
        }

        var mc = go.GetComponent<mailItem>();
        // Indexes into MailDic's values, not into the sorted array given to UpdateItemMail.
        _maildataList = MailDic.Values.ToList();

        if (_maildataList == null || _maildataList.Count <= 0)
        {
            return;
        }
        realIndex = Mathf.Abs(realIndex);
        if (_maildataList.Count > realIndex)
        {
            // Drops any id still mapped to this recycled row before mapping the new one, so
            // UpdateMailDic does not refresh a row that now shows another mail.
            foreach (var key in mailItemDic.Where(kv => kv.Value == mc).Select(kv => kv.Key).ToList())
            {
                mailItemDic.Remove(key);
            }
            mailItemDic[_maildataList[realIndex].id] = mc;
            if (_maildataList[realIndex] != null)
            {
                mc.Init(_maildataList[realIndex]);
            }


        }
    }



}
