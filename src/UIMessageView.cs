/*
 * Shows a popup message in one of two layouts: a bare label that fades out and closes by itself,
 * or a panel with an OK button and an optional Cancel button. SetUI chooses the layout from
 * UIMessageType, and clicks on OK or Cancel become dispatcher events. Closing either layout calls
 * MessageCtrl.OnDequeue.
 */
using UnityEngine;
using System;
using System.Collections;
public class UIMessageView : UIWindowViewBase
{
    #region field
    //弹出消息框 OK按钮

    [SerializeField]
    private GameObject OKbtn;
    //弹出消息框 Cancel按钮
    [SerializeField]
    private GameObject Cancelbtn;
    #endregion field


    #region property
    //弹出消息框 Label(No OKbtn/Cancelbtn)
    [SerializeField]
    private UILabel lblMessageEmptybtn;

    //弹出消息框 Label(OK/Cancelbtn)
    [SerializeField]
    private UILabel lblMessageHavebtn;


    //弹出消息框 对象空按钮
    [SerializeField]
    private GameObject Emptybtnmessage;

    //弹出消息框 对象有OK/Cancelbtn
    [SerializeField]
    private GameObject Havebtnmessage;

    [SerializeField]
    private UIGrid functionbtnGrid;
    #endregion property

    #region MonoMethod
    //选择目标Label
    private UILabel targetlblMessage;
    /// <summary>
    /// The base handler runs first; then OK and Cancel are matched by name, ignoring case, and
    /// dispatched.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);
        if ((null != OKbtn) && go.name.Equals(OKbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMessageView_OKbtn");
        }
        else if ((null != Cancelbtn) && go.name.Equals(Cancelbtn.name, StringComparison.CurrentCultureIgnoreCase))
        {
            UIDispatcher.Instance.Dispatch("UIMessageView_Cancelbtn");
        }
    }

    /// <summary>
    /// 设置在消息框中的显示
    /// </summary>
    public void SetUI(string message, UIMessageType type = UIMessageType.none)
    {
        // UIMessageType.none picks the self-closing label. OKBtn hides Cancel, Ok_CanelBtn shows
        // it, and any other type leaves Cancel as it was.
        if (type == UIMessageType.none)
        {//设置无按钮

            Emptybtnmessage.SetActive(true);
            StartCoroutine(OnPlayTweenAplha());

            targetlblMessage = lblMessageEmptybtn;

        }
        else
        {//有按钮
            Havebtnmessage.SetActive(true);

            targetlblMessage = lblMessageHavebtn;
            if (type == UIMessageType.OKBtn)
            {//有Ok按钮

                SetCancelbtn(false);
            }
            else if (type == UIMessageType.Ok_CanelBtn)
            {//有Ok，和Cancel按钮
                SetCancelbtn(true);

            }
        }

        // The message is passed as the format argument, not as the format string, so any braces in
        // it are printed as they are.
        targetlblMessage.text = string.Format("{0}", message);
    }

    /// <summary>
    /// 关闭 消息框无按钮
    /// </summary>
    public void CloseNoneView()
    {

        // Dequeues only if the label was active, so the fade callback and a direct call cannot
        // both dequeue for one message.
        if (Emptybtnmessage.activeInHierarchy)
        {
            Emptybtnmessage.SetActive(false);
            UISingleton<MessageCtrl>.Instance.OnDequeue();
        }
    }


    /// <summary>
    /// 关闭 Ok/Cancel消息框
    /// </summary>
    public void CloseOk_Canel()
    {
        if (Havebtnmessage.activeInHierarchy)
        {
            Havebtnmessage.SetActive(false);
            UISingleton<MessageCtrl>.Instance.OnDequeue();
        }
    }

    #endregion

    #region privateMethod
    /// <summary>
    /// 设置取消按钮，自动重新排序按钮
    /// </summary>
    /// <param name="active"></param>
    private void SetCancelbtn(bool active)
    {
        // The grid is repositioned after the toggle so the remaining buttons close up the gap.
        Cancelbtn.SetActive(active);

        functionbtnGrid.Reposition();
    }







    IEnumerator OnPlayTweenAplha()
    {
        TweenAlpha alpha = Emptybtnmessage.GetComponent<TweenAlpha>();

        // When the fade finishes, CloseNoneView hides the label and dequeues.
        EventDelegate.Add(alpha.onFinished, () =>
        {

            CloseNoneView();
        });

        alpha.ResetToBeginning();

        // The fade starts 0.2 seconds after the reset, so the message stays at its starting state
        // for that long.
        yield return new WaitForSeconds(0.2f);

        alpha.PlayForward();
    }

    #endregion

    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();

        // Drops the label reference, then calls MessageCtrl.SetEmpty after the base class
        // teardown.
        targetlblMessage = null;
        UISingleton<MessageCtrl>.Instance.SetEmpty();
    }


    protected override void OnOpen()
    {

    }
}
