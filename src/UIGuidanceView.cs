/*
 * Drives the tutorial overlay: the dialog boxes, the explanation label, the pointer, the shade and
 * the left/right operation hints, each switched by a public setter. Text passed to SetlblDialog or
 * SetlblExplain is split into single characters and typed out by Update. It adds at most one
 * character per frame, and no faster than one every 0.02 seconds. Both setters share the same
 * character buffer and index, so calling either one restarts the typing. Update also ticks
 * UIGuidanceMgr.Instance, which therefore advances only while this view is active and enabled.
 */
using UnityEngine;

public class UIGuidanceView : MonoBehaviour
{
    public System.Action<GameObject> OnConfirmCallBack;
    public UIPanel UIRoot;
    public Transform GuidanceParent;
    [SerializeField]
    UISprite ExplainImg;
    [SerializeField]
    public GameObject ConfirmBtn;
    [SerializeField]
    GameObject DialogBox;
    [SerializeField]
    GameObject dialog01;
    [SerializeField]
    UILabel lblDialog1;
    [SerializeField]
    UISprite iconTitleDialog1;
    [SerializeField]
    UISprite iconDialog1;
    [SerializeField]
    GameObject dialog02;
    [SerializeField]
    UISprite iconDialog2;
    [SerializeField]
    UILabel lblDialog2;
    [SerializeField]
    GameObject OperateExplain;
    [SerializeField]
    UILabel lblExplain;
    [SerializeField]
    public GameObject PointTo;
    [SerializeField]
    GameObject shade;
    [SerializeField]
    UISprite BGGuidanceDialog;

    [SerializeField]
    GameObject RightOperate;
    [SerializeField]
    GameObject LeftOperate;

    public GameObject passiveSkillWidget;

    private string[] dialogs;
    private string updatedialog;
    private bool bupdatedialog;
    private float _updatetime;
    private int index;

    void Start()
    {
        bupdatedialog = false;
        // NGUI click listener; assigning onClick replaces any handler already on the button.
        UIEventListener.Get(ConfirmBtn).onClick = OnConfirmBtn;
    }

    void Update()
    {
        UpdateDialog();

        UIGuidanceMgr.Instance.Update();
    }

    /// <summary>
    /// The click sound plays even when no confirm callback is set.
    /// </summary>
    public void OnConfirmBtn(GameObject obj)
    {
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 1);
        if (OnConfirmCallBack != null)
        {
            OnConfirmCallBack(obj);
        }
    }

    public void SetExplainImg(string spriteName)
    {
        ExplainImg.spriteName = spriteName;
    }

    public void SetlblDialog(string DialogContent)
    {
        index = 0;
        updatedialog = string.Empty;
        // Each character becomes one typing step. For example, "Go!" gives three steps and is
        // fully shown after three frames or about 0.06 seconds, whichever is longer.
        dialogs = new string[DialogContent.Length];
        char[] stringchar = DialogContent.ToCharArray();
        for (int i = 0; i < stringchar.Length; i++)
        {
            dialogs[i] = stringchar[i].ToString();
        }
        // Labels in inactive dialogs keep their old text; UpdateDialog likewise writes only to
        // labels that are active at that moment.
        if (dialog01.activeInHierarchy)
        {
            lblDialog1.text = string.Empty;
        }
        if (dialog02.activeInHierarchy)
        {
            lblDialog2.text = string.Empty;
        }

        bupdatedialog = true;
    }


    public void SetlblExplain(string ExplainContent)
    {
        index = 0;
        updatedialog = string.Empty;
        dialogs = new string[ExplainContent.Length];
        char[] stringchar = ExplainContent.ToCharArray();
        for (int i = 0; i < stringchar.Length; i++)
        {
            dialogs[i] = stringchar[i].ToString();
        }
        bupdatedialog = true;

        lblExplain.text = string.Empty;

    }

    private void UpdateDialog()
    {
        if (bupdatedialog && Time.time > _updatetime)
        {
            // Once index passes the last character, the flag clears and typing stops until a
            // setter runs again. Every active label receives the same accumulated text.
            if (index >= dialogs.Length)
            {
                bupdatedialog = false;
                return;
            }


            updatedialog += dialogs[index];

            if (dialog01.activeInHierarchy)
            {
                lblDialog1.text = updatedialog;
            }
            if (dialog02.activeInHierarchy)
            {
                lblDialog2.text = updatedialog;
            }
            if (lblExplain.gameObject.activeInHierarchy)
            {
                lblExplain.text = updatedialog;
            }

            index++;

            _updatetime = Time.time + 0.02f;
        }
    }

    public void SetIconDialog1(int index)
    {
        // Only the values 3, 8 and 15 change the title, icon and background sprites; any other
        // value leaves the previous sprites in place.
        if (index == 3)
        {
            iconTitleDialog1.spriteName = "guide_written_words";
            iconDialog1.spriteName = "guide_rocker";
            BGGuidanceDialog.spriteName = "guide_moving_graph";
        }
        else if (index == 8)
        {
            iconTitleDialog1.spriteName = "guide_written_words1";
            iconDialog1.spriteName = "guide_skill01";
            BGGuidanceDialog.spriteName = "guide_skill_map";
        }
        else if (index == 15)
        {
            iconTitleDialog1.spriteName = "guide_written_words2";
            iconDialog1.spriteName = "guide_skill02";
            BGGuidanceDialog.spriteName = "guide_sprint_diagram";
        }
    }


    public void SetIconDialog2(int index)
    {
        // Values other than 1 and 19 fall back to a sprite named "0".
        if (index == 1)
        {
            iconDialog2.spriteName = "guide_bullet_character";
        }
        else if (index == 19)
        {
            iconDialog2.spriteName = "guide_bullet_character1";
        }
        else
        {
            iconDialog2.spriteName = "0";
        }
    }

    public void SetPointToPosition(Vector3 position)
    {
        PointTo.transform.localPosition = position;
    }

    public void SetPointTo(bool show)
    {
        PointTo.SetActive(show);
    }

    public void SetDialogBox(bool show, int index = 0)
    {
        DialogBox.SetActive(show);
        // When show is true, index 1 or 2 picks the visible dialog; the default 0 or any other
        // value leaves both children as they were.
        if (show)
        {
            if (index == 1)
            {
                dialog01.SetActive(true);
                dialog02.SetActive(false);
            }
            else if (index == 2)
            {
                dialog02.SetActive(true);
                dialog01.SetActive(false);
            }
        }
    }

    public void SetOperateExplain(bool show)
    {
        OperateExplain.SetActive(show);
    }

    public void Setshade(bool show)
    {
        shade.SetActive(show);
    }

    public void SetLeftOperate(bool active)
    {
        LeftOperate.SetActive(active);
    }

    public void SetRightOperate(bool active)
    {
        RightOperate.SetActive(active);
    }

    public void SetPassiveSkillWidget(bool active)
    {
        passiveSkillWidget.SetActive(active);
    }

    public void OnStopFlicker()
    {
        // Each tween's alpha is set to 1 before the tween is destroyed, so the hint stays fully
        // opaque instead of freezing mid-fade. The null checks let this run more than once.
        TweenAlpha LTw = LeftOperate.GetComponent<TweenAlpha>();
        if(LTw!= null)
        {
            LTw.value = 1;
            Destroy(LTw);
        }
        TweenAlpha RTw = RightOperate.GetComponent<TweenAlpha>();
        if(RTw !=null)
        {
            RTw.value = 1;
            Destroy(RTw);
        }
    }
}
