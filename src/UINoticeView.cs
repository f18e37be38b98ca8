/*
 * Notice popup: shows one NoticeInfo's name and content and a "don't show again" checkbox, whose
 * state lives in NoticeCtrl.BPrompt with Prompt as its visual mark. The close button raises
 * UINoticeView_Btn_Close, which NoticeCtrl handles by recording the tick and moving to the next
 * notice.
 */
using UnityEngine;
using System;


public class UINoticeView : UIWindowViewBase
{
    /// <summary>
    /// 公告名称
    /// </summary>
    [SerializeField]
    UILabel lb_NoTiceName;
    /// <summary>
    /// 公告内容
    /// </summary>
    [SerializeField]
    UILabel lb_content;
    /// <summary>
    /// 背景
    /// </summary>
    [SerializeField]
    UITexture NoTiceBg;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField]
    GameObject Btn_Close;
    /// <summary>
    /// 勾选框
    /// </summary>
    [SerializeField]
    GameObject Btn_Prompt;
    [SerializeField]
    GameObject Prompt;
    protected override void OnStart()
    {
        base.OnStart();
        UIEventListener.Get(Btn_Prompt).onClick = PromptClick;
    }

    /// <summary>
    /// Flips the shared flag and the mark together, so BPrompt and Prompt stay in step.
    /// </summary>
    private void PromptClick(GameObject go)
    {
        if (UISingleton<NoticeCtrl>.Instance.BPrompt == true)
        {
            SetPrompt(false);
        }
        else
        {
            SetPrompt(true);
        }
    }

    public void SetPrompt(bool boo)
    {
        UISingleton<NoticeCtrl>.Instance.BPrompt = boo;
        Prompt.SetActive(boo);
    }
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
    }

    protected override void OnOpen()
    {
    }
    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_Close != null && go.name.Equals(Btn_Close.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UINoticeView_Btn_Close");
        }
    }

    public void InitData(NoticeInfo _noticeInfo)
    {
        // The box is unticked for each new notice, so a tick applies only to the notice it was
        // given on.
        SetPrompt(false);
        // Table text stores line breaks as the two characters backslash and n; here they become
        // real newlines.
        string content = _noticeInfo.content.Replace("\\n", "\n");
        string Name = _noticeInfo.name.Replace("\\n", "\n");
        lb_content.text = content;
        lb_NoTiceName.text = Name;

        RefreshBox();
    }

    void RefreshBox()
    {
        // The collider is resized to the label's size after the text changes, so its area matches
        // the new content.
        lb_content.transform.GetComponent<BoxCollider>().size = new Vector3(lb_content.width, lb_content.height, 0);
    }
}
