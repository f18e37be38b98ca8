/*
 * One selectable avatar in a picker. InitData sets its sprite and renames the GameObject to the
 * avatar id. A click parses that name back, sends the change request and calls HideReIconobj on
 * PlayerInfoCtrl when one exists. UpdateSelectState shows the tick when the player view's current
 * avatar id matches this item.
 */
using System;
using UnityEngine;

public class ChangeHeadIconItem : MonoBehaviour 
{
    [SerializeField]
    private UIButton _btnSelectHeadIcon;
    [SerializeField]
    private GameObject _objGou;
    [SerializeField]
    private UISprite HeadIconItem;

    private int _RoleHeadIconID;
    private int ID;

    private void Start()
    {
        UIEventListener.Get(_btnSelectHeadIcon.gameObject).onClick = OnClickChangeHeadIconBtn;
    }

    void OnClickChangeHeadIconBtn(GameObject go)
    {
        // The id is read from the GameObject name, so InitData must have run first; a name that is
        // not an integer makes int.Parse throw.
        int strID = int.Parse(this.name);
        _RoleHeadIconID = strID;
        ZalviTix.NetRequest.Send_ChangeHead(_RoleHeadIconID);
        if(UISingleton<PlayerInfoCtrl>.Instance!=null)
        {
            UISingleton<PlayerInfoCtrl>.Instance.HideReIconobj();
        }
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
    }

    /// <summary>
    /// 接收到图片，设置图片显示，初始化选择按钮
    /// </summary>
    /// <param name="HeadIconId"></param>
    /// <param name="iconname"></param>
    /// <param name="selfid"></param>
	public void InitData(int HeadIconId,string iconname,int selfid)
	{
		// Without the sprite, the item keeps its old name and ID stays 0.
		if (null == HeadIconItem)
			return;
        LoadAllIcon(iconname);
        this.name = HeadIconId.ToString();
        ID = HeadIconId;
       
	}

    public void UpdateSelectState()
    {
        if(UISingleton<PlayerInfoCtrl>.Instance.m_UIPlayerInfoView._RoleHeadIconID == this.ID)
        {
            _objGou.SetActive(true);
        }
        else
        {
            _objGou.SetActive(false);
        }
    }

    private void LoadAllIcon(string iconanme)
    {
        HeadIconItem.spriteName = iconanme;

    }

    void LoadIconCallBack(UnityEngine.Object obj, ParamData param)
    {
    }

}
