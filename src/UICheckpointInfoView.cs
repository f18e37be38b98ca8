/*
 * Renders the checkpoint details window: the level's enemy cars, the player's three chosen cars,
 * three clearance conditions lit from the earned-star mask, and the rewards parsed from the level
 * table. Its buttons are forwarded by name as dispatcher events for CheckpointInfoCtrl. When
 * guidance is on and UICpyLevelCtrl's bFrist flag is set, a guide overlay with its own buttons
 * appears and OnUpdate types out a dialog. Finishing the first dialog sets the controller's
 * bStart, so the next opening shows the second guide step.
 */
using ZalviTix;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UICheckpointInfoView : UIWindowViewBase
{
    [SerializeField]
    public GameObject Btn_Changelineup;
    [SerializeField]
    public GameObject Btn_StartCheckpoint;
    [SerializeField]
    private UILabel reward_lb;

    /// <summary>
    /// Slots are filled by position. enemyList needs at least as many entries as the level lists
    /// enemies, and mycarList and ClearanceconditionsList each need three.
    /// </summary>
    public List<CheckpointInfoDataItem> enemyList;
    public List<CheckpointInfoDataItem> mycarList;
    public List<ClearanceconditionItem> ClearanceconditionsList;

    /// <summary>
    /// One object per reward group, each with itemicon and itemname children that Reward finds by
    /// name.
    /// </summary>
    public List<GameObject> rewardList;

    [SerializeField]
    private GameObject Btn_Changelineupguid;
    [SerializeField]
    private GameObject Btn_StartCheckpointguid;
    [SerializeField]
    private GameObject PointTo;

    [SerializeField]
    private GameObject GuidanceParent;
    private UICpyLevelCtrl.LevelData levelData;

    protected override void OnOpen()
    {
        if(!CommonDefines.bGuidance)
        {
            return;
        }
        // The overlay and the guide button handlers are set up only while bFrist is true.
        if (UISingleton<UICpyLevelCtrl>.Instance.bFrist)
        {
            GuidanceParent.SetActive(UISingleton<UICpyLevelCtrl>.Instance.bFrist);
            // Step one points at the lineup-change guide button with the first dialog and hides
            // the start guide button. Step two, below, points at the start guide button with the
            // second dialog. Both reset the typed text so each opening types from the first
            // character.
            if (!UISingleton<CheckpointInfoCtrl>.Instance.bStart)
            {
                dialogs = dialogs1;
                bupdatedialog = true;
		        Btn_StartCheckpointguid.gameObject.SetActive(false);
                PointTo.transform.position = Btn_Changelineupguid.transform.position;
		        updatedialog.Remove(0, updatedialog.Length);
                index = 0;
            }
            else
            {
                bupdatedialog = true;
                dialogs = dialogs2;
                Btn_Changelineupguid.gameObject.SetActive(false);
                PointTo.transform.position = Btn_StartCheckpointguid.transform.position;
                updatedialog.Remove(0, updatedialog.Length);
                index = 0;
            }
            UIEventListener.Get(Btn_Changelineupguid).onClick = ChangelineupguidClick;
            UIEventListener.Get(Btn_StartCheckpointguid).onClick = StartCheckpointguidClick;
        }

    }

    /// <summary>
    /// The guide buttons call the actions directly rather than through the dispatcher; with no
    /// level cached by InitStar, this click does nothing.
    /// </summary>
    private void StartCheckpointguidClick(GameObject go)
    {
        if (levelData == null)
        {
            return;
        }
        ZalviTix.NetRequest.Send_Enter_CpyLevel(levelData._levelID);
    }

    private void ChangelineupguidClick(GameObject go)
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UILineupAdjustmentView);
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_Changelineup != null && go.name.Equals(Btn_Changelineup.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICheckpointInfoView_Btn_Changelineup");
        }
        // Two separate checks, not an else-if, so a click is tested against both button names.
        if (Btn_StartCheckpoint != null && go.name.Equals(Btn_StartCheckpoint.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICheckpointInfoView_Btn_StartCheckpoint");
        }
    }

    public void InitDataBattleCar(s2c_copylevel_cars _cCopylevelCars)
    {
        if (_cCopylevelCars == null)
        {
            return;
        }

        // An ID of 0 shows the empty placeholder and a known car ID shows that car. An unknown
        // nonzero ID leaves the slot as it was.
        if (_cCopylevelCars.car1 != 0)
        {
            BumperCarAttribute s1 = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car1);
            if (s1 != null)
            {
                mycarList[0].Init(s1);
            }
        }
        else
        {
            mycarList[0].Init(null);
        }
        if (_cCopylevelCars.car2 != 0)
        {
            BumperCarAttribute s2 = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car2);
            if (s2 != null)
            {
                mycarList[1].Init(s2);
            }
        }
        else
        {
            mycarList[1].Init(null);
        }
        if (_cCopylevelCars.car3 != 0)
        {
            BumperCarAttribute s3 = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(_cCopylevelCars.car3);
            if (s3 != null)
            {
                mycarList[2].Init(s3);
            }
        }
        else
        {
            mycarList[2].Init(null);
        }
    }

    public void InitStar(UICpyLevelCtrl.LevelData _levelData)
    {
        if (_levelData == null)
        {
            return;
        }
        levelData = _levelData;
        int copylevelid = _levelData._levelID;
        int state = _levelData._starstate;

        CopylevelInfo copylevelInfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(copylevelid);
        if (copylevelInfo == null)
        {
            return;
        }
        // enemyinfo is a comma-separated list of monster IDs. Each resolves through its monster
        // row to a car row and fills the slot at the same position; a missing row skips that slot
        // without clearing it. int.Parse throws on an entry that is not a number.
        string[] text = copylevelInfo.enemyinfo.Split(',');
        for (int j = 0; j < text.Length; j++)
        {
            MonstersInfo item = SingletonTable<MonstersInfoManager>.Instance.GetItem(int.Parse(text[j]));
            if (item == null)
            {
                continue;
            }
            BumperCarAttribute bumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(item.carid);
            if (bumperCarAttribute == null)
            {
                continue;
            }
            enemyList[j].Init(bumperCarAttribute);
        }
        // Slots past the listed enemies show the empty placeholder; with 2 enemies and 5 slots,
        // slots 2 to 4 are cleared.
        for (int j = text.Length; j < enemyList.Count; j++)
        {
            enemyList[j].Init(null);
        }

        // The star state is a bit mask with one bit per condition: state 5 (binary 101) lights
        // conditions 1 and 3 and leaves 2 dark.
        bool star1 = (state & 1) != 0;
        bool star2 = (state & 2) != 0;
        bool star3 = (state & 4) != 0;

        if (star1)
        {
            ClearanceconditionsList[0].Init(true, copylevelInfo.dscr1);
        }
        else
        {
            ClearanceconditionsList[0].Init(false, copylevelInfo.dscr1);
        }
        if (star2)
        {
            ClearanceconditionsList[1].Init(true, copylevelInfo.dscr2);
        }
        else
        {
            ClearanceconditionsList[1].Init(false, copylevelInfo.dscr2);
        }
        if (star3)
        {
            ClearanceconditionsList[2].Init(true, copylevelInfo.dscr3);
        }
        else
        {
            ClearanceconditionsList[2].Init(false, copylevelInfo.dscr3);
        }

        // Any earned star shows the regular reward under the normal-clearance heading; with none
        // earned, the first-clearance reward is shown.
        if (star1 || star2 || star3)
        {
            reward_lb.text = "正常过关奖励";
            Reward(copylevelInfo.reward);
        }
        else
        {
            reward_lb.text = "首次通关奖励";
            Reward(copylevelInfo.onceReward);
        }
    }

    private void Reward(string str)
    {
        // Groups are separated by semicolons, each written as type,id,count. Type 1 is gold, 2
        // diamonds, 3 or 4 a material row, 5 a fitting row, 6 a car row, 7 experience and 8
        // badges; the id is read only for table types. Example: "1,0,100;3,12,2" fills slot 0 with
        // gold x100 and slot 1 with material 12's icon and name x2.
        string[] zu = str.Split(';');
        for (int i = 0; i < zu.Length; i++)
        {
            rewardList[i].SetActive(true);
            string[] items = zu[i].Split(',');

            for (int j = 0; j < items.Length; j++)
            {
                // Every group needs at least three fields, since the count is always read from
                // index 2. A type outside 1 to 8, or a table ID with no row, leaves the slot with
                // its earlier icon and text.
                if (int.Parse(items[0]) == 1)
                {
                    rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = "5";
                    rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = "金币x" + items[2];
                }
                else if (int.Parse(items[0]) == 2)
                {
                    rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = "4";
                    rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = "钻石x" + items[2];
                }
                else if (int.Parse(items[0]) == 3 || int.Parse(items[0]) == 4)
                {
                    MaterialData materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(int.Parse(items[1]));
                    if (materialData != null)
                    {
                        rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = materialData.icon;
                        rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = materialData.name + "x" + items[2];
                    }
                }
                else if (int.Parse(items[0]) == 5)
                {
                    FittingData fittingData = SingletonTable<FittingDataManager>.Instance.GetItem(int.Parse(items[1]));
                    if (fittingData != null)
                    {
                        rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = fittingData.icon;
                        rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = fittingData.name + "x" + items[2];
                    }
                }
                else if (int.Parse(items[0]) == 6)
                {
                    BumperCarAttribute bumperCarAttribute = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(int.Parse(items[1]));
                    if (bumperCarAttribute != null)
                    {
                        rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = bumperCarAttribute.icon;
                        rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = bumperCarAttribute.name + "x" + items[2];
                    }
                }
                else if (int.Parse(items[0]) == 7)
                {
                    rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = "8";
                    rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = "经验x" + items[2];
                }
                else if (int.Parse(items[0]) == 8)
                {
                    rewardList[i].transform.Find("itemicon").GetComponent<UISprite>().spriteName = "6";
                    rewardList[i].transform.Find("itemname").GetComponent<UILabel>().text = "徽章x" + items[2];
                }
            }

        }
        // Slots beyond the group count are hidden, so rewardList needs at least as many slots as
        // there are groups.
        for (int i = zu.Length; i < rewardList.Count; i++)
        {
            rewardList[i].SetActive(false);
        }
    }

    //替身人偶对话文本
    [SerializeField]
    private UILabel _dialogs;
    /// <summary>
    /// Typewriter state: the text typed so far, the time the next character is due, and that
    /// character's index in dialogs.
    /// </summary>
    StringBuilder updatedialog = new StringBuilder();

    private bool bupdatedialog;
    private float _updatetime;
    private int index;

    private string dialogs1 = "敌人的数量很多，我们需要更多的车辆战斗。";
    private string dialogs2 = "来试试自己的技术吧";
    private string dialogs = string.Empty;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateDialog();
    }

    private void UpdateDialog()
    {
        if (bupdatedialog)
        {
            // A character is added when the frame time passes the due time, which then moves 0.02
            // seconds ahead, so at most one character appears per frame. At 60 frames per second
            // that is one every second frame, about 30 characters per second.
            if (Time.time > _updatetime)
            {
                if (index >= dialogs.Length)
                {
                    bupdatedialog = false;
                    if (!UISingleton<CheckpointInfoCtrl>.Instance.bStart)
                    {
                        UISingleton<CheckpointInfoCtrl>.Instance.bStart = true;
                    }
                    return;
                }
                updatedialog.Append(dialogs[index]);
                _dialogs.text = updatedialog.ToString();
                index++;
                _updatetime = Time.time + 0.02f;
            }
        }
    }
}
