/*
 * Shows a text tip next to a clicked UI object. OpenTipsView records the clicked object, loads the
 * message text from the MessageInfo table and asks UIViewUtil to open the tip window. The open
 * callback puts the text in the label, derives the tip height, moves the tip box onto the object
 * and picks one of four arrows. The shared fields must be set in that order: content before the
 * window opens, and spheight before SettipPos and GetTipType read it. Closing goes through the
 * UITipsView_Btn_exit event, which the constructor subscribes to and Dispose unsubscribes.
 */
using System;
using UnityEngine;
using Dispatcher;

public class TipsCtrl : UISingleton<TipsCtrl>, ISystemCtrl
{
    /// <summary>
    /// Set only in the open callback, so it is null until the first tip window has been delivered.
    /// </summary>
    public UITipsView m_UITipsView;
    /// <summary>
    /// Label height plus a fixed 50 units of padding. It is used both to test for vertical room and
    /// as the upward shift for a downward tip.
    /// </summary>
    private float spheight=0;
    private GameObject currObj;
    private string content;


	public TipsCtrl()
	{
        // Dispose removes this subscription with the same event key and handler.
        DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UITipsView_Btn_exit", TipsViewExitClick);
	}
    private void TipsViewExitClick(object[] p)
    {
        m_UITipsView.CloseSecondLevelUI();
    }

	public void OpenView(UIASSETS_ID type)
	{
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
	}


    public override void Dispose()
	{
        DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UITipsView_Btn_exit", TipsViewExitClick);
	}


    private void GetUIWindowViewBase(GameObject obj)
    {
        m_UITipsView = obj.GetComponent<UITipsView>();
        m_UITipsView.lb_content.text = content;
        // Example: a label 60 high gives spheight = 60 + 22 + 28 = 110.
        spheight = m_UITipsView.lb_content.height + 22 + 28;
        // Without a recorded click target, the tip keeps its prefab position and arrows, and only
        // a log line is written.
        if(currObj != null)
        {
            SettipPos(currObj);
        }
        else
        {
            ClientLog.Instance.Log("Tips CurObj is null");
        }
    }
    /// <summary>
    /// 打开提示界面
    /// </summary>
    /// <param name="_currObj">当前点击对象</param>
    /// <param name="index">描述ID</param>
    public void OpenTipsView(GameObject _currObj,int index)
    {
        // Stored before the lookup, so it is replaced even when the message is missing and no
        // window opens.
        currObj = _currObj;
        MessageInfo _messageInfo = SingletonTable<MessageInfoManager>.Instance.GetItem(index);
        if (_messageInfo != null)
        {
            content = _messageInfo.Message;
            // Table text carries line breaks as the two characters backslash and n. They are
            // turned into real newlines before the label receives them.
            content = content.Replace("\\n", "\n");
            // Must come after content is set, because the open callback copies content into the
            // label.
            OpenView(UIASSETS_ID.UITipsView);
        }
        else
        {
            ClientLog.Instance.Log("MessageInfo is null");
        }
    }
    /// <summary>
    /// 设置提示位置
    /// </summary>
    /// <param name="curObj">当前点击对象</param>
    private void SettipPos(GameObject curObj)
    {
        // Moves the tip onto the clicked object's world x and y while keeping its own depth. The
        // checks that follow work on the resulting local position.
        m_UITipsView.tips.transform.position = new Vector3(currObj.transform.position.x, currObj.transform.position.y, m_UITipsView.tips.transform.position.z);
        // Also switches the matching arrow on, and must run after the move above because it reads
        // the new local y.
        tipType _type = GetTipType(curObj);
        if (_type==tipType.Down)
        {
            // The bound keeps the background inside the screen, computed with integer division.
            // Example: Screen.width 1280 and sp_bg.width 400 give 640 - 200 = 440, so a local x of
            // 500 is pulled back to 440.
            if (m_UITipsView.tips.transform.localPosition.x > Screen.width / 2 - m_UITipsView.sp_bg.width / 2)
            {
                // A downward tip is raised by spheight. The arrow takes the object's world x, so
                // it still points at the object after the box is clamped.
                m_UITipsView.tips.transform.localPosition = new Vector3(Screen.width / 2 - m_UITipsView.sp_bg.width / 2, m_UITipsView.tips.transform.localPosition.y + spheight, m_UITipsView.tips.transform.localPosition.z);
                m_UITipsView.triangledown.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangledown.transform.position.y, m_UITipsView.triangleup.transform.position.z);
            }
            else if (m_UITipsView.tips.transform.localPosition.x < -(Screen.width / 2 - m_UITipsView.sp_bg.width / 2))
            {
                m_UITipsView.tips.transform.localPosition = new Vector3(-Screen.width / 2 + m_UITipsView.sp_bg.width / 2, m_UITipsView.tips.transform.localPosition.y + spheight, 000000f);
                m_UITipsView.triangledown.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangledown.transform.position.y, m_UITipsView.triangledown.transform.position.z);
            }
            else
            {
                m_UITipsView.tips.transform.localPosition = new Vector3(m_UITipsView.tips.transform.localPosition.x, m_UITipsView.tips.transform.localPosition.y + spheight, m_UITipsView.tips.transform.localPosition.z);
                m_UITipsView.triangledown.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangledown.transform.position.y, m_UITipsView.triangleup.transform.position.z);
            }
        }
        else if( _type==tipType.Up)
        {
            // An upward tip keeps its y, and only x is clamped to the same bound as in the
            // downward case.
            if (m_UITipsView.tips.transform.localPosition.x > Screen.width / 2 - m_UITipsView.sp_bg.width / 2)
            {
                m_UITipsView.tips.transform.localPosition = new Vector3(Screen.width / 2 - m_UITipsView.sp_bg.width / 2, m_UITipsView.tips.transform.localPosition.y, m_UITipsView.tips.transform.localPosition.z);
                m_UITipsView.triangleup.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangleup.transform.position.y, m_UITipsView.triangleup.transform.position.z);
            }
            else if (m_UITipsView.tips.transform.localPosition.x < -(Screen.width / 2 - m_UITipsView.sp_bg.width / 2))
            {
                m_UITipsView.tips.transform.localPosition = new Vector3(-Screen.width / 2 + m_UITipsView.sp_bg.width / 2, m_UITipsView.tips.transform.localPosition.y, m_UITipsView.tips.transform.localPosition.z);
                m_UITipsView.triangleup.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangleup.transform.position.y, m_UITipsView.triangleup.transform.position.z);
            }
            else
            {
                // The box is already within bounds, so only the arrow is aligned with the object.
                m_UITipsView.triangleup.transform.position = new Vector3(currObj.transform.position.x, m_UITipsView.triangleup.transform.position.y, m_UITipsView.triangleup.transform.position.z);
            }
        }
        else if(_type==tipType.Left)
        {
           
        }
        else if (_type == tipType.Right)
        {
            
        }
    }
    /// <summary>
    ///  获得展示类型
    /// </summary>
    /// <param name="curObj">当前点击对象</param>
    /// <returns>上下左右</returns>
    private tipType GetTipType(GameObject curObj)
    {
        // Vertical placement wins whenever there is spheight of room below or above. Example:
        // Screen.height 720 puts the edges at ±360. At y = -300 with spheight 110, -410 lies past
        // the bottom edge but -190 is under the top, so the tip becomes Down and is later raised
        // to -190.
        if (m_UITipsView.tips.transform.localPosition.y - spheight > -Screen.height / 2 || m_UITipsView.tips.transform.localPosition.y + spheight < Screen.height / 2)
        {
            // Room below is checked first, so when both sides fit the result is Up.
            if (m_UITipsView.tips.transform.localPosition.y - spheight > -Screen.height / 2)
            {
                m_UITipsView.triangledown.SetActive(false);
                m_UITipsView.triangleup.SetActive(true);
                m_UITipsView.triangleleft.SetActive(false);
                m_UITipsView.triangleright.SetActive(false);
                return tipType.Up;
            }
            else
            {
                m_UITipsView.triangledown.SetActive(true);
                m_UITipsView.triangleup.SetActive(false);
                m_UITipsView.triangleleft.SetActive(false);
                m_UITipsView.triangleright.SetActive(false);
                return tipType.Down;
            }
        }
        else if (m_UITipsView.tips.transform.localPosition.x - m_UITipsView.sp_bg.width < -(Screen.width / 2))
        {
            // Reached only when neither vertical test passes. The result is Left if the box would
            // cross the left edge by a full background width, otherwise Right. Each branch enables
            // exactly one arrow.
            m_UITipsView.triangledown.SetActive(false);
            m_UITipsView.triangleup.SetActive(false);
            m_UITipsView.triangleleft.SetActive(true);
            m_UITipsView.triangleright.SetActive(false);
            return tipType.Left;
        }
        else
        {
            m_UITipsView.triangledown.SetActive(false);
            m_UITipsView.triangleup.SetActive(false);
            m_UITipsView.triangleleft.SetActive(false);
            m_UITipsView.triangleright.SetActive(true);
            return tipType.Right;
        }
    }
    

  



}
