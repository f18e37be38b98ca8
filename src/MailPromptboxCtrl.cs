/*
 * Runs the mail prompt box, which collects one mail's reward or steps through a collect-all chain.
 * SetData must run before OpenView, since the bound view is set up from the stored type and mail
 * and ReceiveClick collects that mail. During collect-all, MailCtrl fills maildatalist and sets
 * nextcount to 1, and each confirm collects the mail at nextcount until the list runs out.
 */
using ZalviTix;
using DataTable;
using UnityEngine;
using System.Collections.Generic;

public class MailPromptboxCtrl : UISingleton<MailPromptboxCtrl>, ISystemCtrl
{
    public UIMailPromptboxView m_UIMailPromptboxView;
    private maildata _maildata;
    private int _type;

    public bool isQuickcollection = false;

    public List<maildata> maildatalist;

    /// <summary>
    /// Index of the next mail in the collect-all chain; it is reset to 0 when the chain ends.
    /// </summary>
    private int nextcount = 0;

    public MailPromptboxCtrl()
    {
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMailPromptboxView_Btn_Receive", ReceiveClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMailPromptboxView_Btn_confirm", confirmClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UIMailPromptboxView_Btn_Back", BackClick);
    }

    void BackClick(object[] p)
    {
        m_UIMailPromptboxView.CloseSecondLevelUI();
    }

    void confirmClick(object[] p)
    {
        m_UIMailPromptboxView.CloseSecondLevelUI();
        if (isQuickcollection)
        {
            // Ends the chain once nextcount passes the last index: with 3 mails, the first two
            // confirms collect mails 1 and 2, and the third confirm resets the state.
            if (nextcount > maildatalist.Count - 1)
            {
                nextcount = 0;
                maildatalist = null;
                isQuickcollection = false;
                return;
            }
            NetRequest.Send_MailOperation(1, maildatalist[nextcount].id);
            OnRewardItem(maildatalist[nextcount]);
            Setnextcount();

        }

    }

    public void OnRewardItem(maildata data)
    {
        if (data != null)
        {
            // Only reward ids 1 and 2 are reported, as gold and diamonds with the mail's count;
            // other ids and null data report nothing.
            if (data.rewardid == 1)
            {
                UmengAnalytics.GetGold("邮件获得金币", data.count);
                UmengAnalytics.SetMailGoldOutput(data.title, "金币", data.count, data.count, "邮件");
            }
            else if (data.rewardid == 2)
            {
                UmengAnalytics.GetGem("邮件获得钻石", data.count);
                UmengAnalytics.SetMailGemOutput(data.title, "钻石", data.count, data.count, "邮件");
            }
        }
    }

    void ReceiveClick(object[] p)
    {
        // Sends the collect request for the mail stored by SetData, before the analytics and
        // closing the box.
        NetRequest.Send_MailOperation(1, _maildata.id);

        OnRewardItem(_maildata);
        m_UIMailPromptboxView.CloseSecondLevelUI();

    }


    public override void Dispose()
    {
        base.Dispose();
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMailPromptboxView_Btn_Receive", ReceiveClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMailPromptboxView_Btn_confirm", confirmClick);
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UIMailPromptboxView_Btn_Back", BackClick);
    }

    public void Setnextcount()
    {
        nextcount++;
    }

    public void SetData(int type, maildata maildata)
    {
        _maildata = maildata;
        _type = type;
    }
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);

    }

    public void GetUIWindowViewBase(GameObject obj)
    {
        m_UIMailPromptboxView = obj.GetComponent<UIMailPromptboxView>();
        m_UIMailPromptboxView.SetType(_type, _maildata);

    }
}
