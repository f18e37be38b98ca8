/*
 * Displays one chapter entry in the chapter list and reacts to clicks on it. Init fills the icon,
 * name, lock, selection and level-limit markers from caller values, and stores the open and level
 * flags that OnClickBtn checks later. A click on an open chapter with no level limit records its
 * id as the current selection in UICpyLevelCtrl, sends a chapter info request and asks the view to
 * refresh the chapter backgrounds.
 */
using ZalviTix;
using UnityEngine;

public class UIChapterItem : MonoBehaviour {

    [SerializeField]
    UISprite _spImg;

    [SerializeField]
    UILabel _lblChapterName;

    [SerializeField]
    GameObject _objSuo;

    [SerializeField]
    GameObject _objSelect;

    [SerializeField]
    GameObject _btnClick;

    [SerializeField]
    GameObject _objLevelLimit;

    [SerializeField]
    UILabel _lblLevelLimit;

    [SerializeField]
    GameObject _objMark;

    bool _bOpen = false;

    public int _chapterID;
    bool _bLevel = false;

    void Start()
    {
        // Clicks only reach OnClickBtn after Unity has run Start on this component.
        UIEventListener.Get(_btnClick).onClick = OnClickBtn;
    }

    private void OnClickBtn(GameObject go)
    {
        // The level limit is checked before the open flag, so a chapter that is both closed and
        // level-limited shows message 1012.
        if (_bLevel == true)
        {
            //显示提示信息
            UISingleton<MessageCtrl>.Instance.Show(1012);
            return;
        }

        if (_bOpen == false)
        {
            //显示提示信息
            UISingleton<MessageCtrl>.Instance.Show(1014);
            return;
        }
        // The selection is stored first, so ChangeChapterItemBg and later Init calls on other
        // items see this chapter as current.
        UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID = _chapterID;
        NetRequest.Send_ChapterInfo(_chapterID);
        
        UISingleton<UICpyLevelCtrl>.Instance.m_UICpyLevelView.ChangeChapterItemBg(_chapterID);
    }

    public void Init(int chapterID,string imgName,string chapterName,bool bOpen,bool bLevel,int level)
    {
        // A missing reference stops Init early, before the open flag, chapter id and level flag
        // are stored.
        if (null == _spImg) return;
        _spImg.spriteName = imgName;

        if (null == _lblChapterName) return;
        _lblChapterName.text = chapterName;

        if (null == _objSuo) return;
        _objSuo.SetActive(!bOpen);

        _bOpen = bOpen;
        _chapterID = chapterID;
        // The selection marker follows the controller's current chapter, so items built after a
        // click show the new choice.
        bool bSelect = UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID == chapterID;
        _objSelect.SetActive(bSelect);
        _objLevelLimit.SetActive(bLevel);
        _lblLevelLimit.text = "角色达到" + level.ToString() + "解锁";

        _bLevel = bLevel;

        // The mark shows in exactly the two cases that OnClickBtn refuses: closed, or
        // level-limited.
        if (bOpen == false || bLevel == true)
            _objMark.SetActive(true);
        else
            _objMark.SetActive(false);
    }

    public void SetSelect(bool bSelect)
    {
        if (null == _objSelect) return;

            _objSelect.SetActive(bSelect);
    }
}
