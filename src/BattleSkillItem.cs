/*
 * Runs a slot-machine style roll for one skill choice and sends the chosen skill when clicked.
 * SetStart stores the target skill and a delay. Update counts the delay down, then scrolls the
 * icon downward each frame and swaps in a random skill icon on every wrap. After five wraps it
 * shows the target icon, settles back at the starting height and reveals the skill name.
 * OnClickSend is ignored while the roll runs; afterwards it flies an effect sprite toward a fixed
 * UI spot, removes it after a second and sends the selection to the server.
 */
using UnityEngine;

public class BattleSkillItem : MonoBehaviour {
    /// <summary>
    /// Current height of the roll in whole units. It moves by speed once per frame, not per second.
    /// </summary>
    int positony;
    int initialy;
    int speed = 20;

    /// <summary>
    /// Number of wraps in the current roll; it is reset only when it reaches five.
    /// </summary>
    int count;
    /// <summary>
    /// dealy is the configured delay in seconds; dealytime is the running countdown and is reset to
    /// dealy when it expires.
    /// </summary>
    float dealy = 1.0f;
    float dealytime = 1.0f;
    string targetName;
    int skillid;

    /// <summary>
    /// isStartTime means the delay countdown is running, isStart means the icon is scrolling, and
    /// isStop means the final icon is shown and the item is descending back to initialy.
    /// </summary>
    bool isStop;
    bool isStart;
    bool isStartTime;

    // 新技能位置偏移
    Vector3 car_pos = new Vector3(0, 62, 0);
    Vector3 Skill_pos = new Vector3(485, -87, 0);

    int grade;

    [SerializeField]
    UISprite skillicon;
    [SerializeField]
    GameObject clickObj;
    [SerializeField]
    UILabel SkillName;

    public GameObject SkillEffect;
    GameObject effectobj;

    public void SetStart(int _grade, string _targetName, float _dealy, int _skillid, string skillName)
    {
        isStartTime = true;
        isStop = false;
        targetName = _targetName;
        grade = _grade;
        dealy = _dealy;
        dealytime = _dealy;
        skillid = _skillid;
        SkillName.gameObject.SetActive(false);
        SkillName.text = skillName;
    }


    // Use this for initialization
	void Start () {
        positony = (int)this.transform.localPosition.y;
        initialy = (int)this.transform.localPosition.y;
        UIEventListener.Get(clickObj).onClick = OnClickSend;
	}

    void OnClickSend(GameObject go)
    {
        // A skill id of 0 means there is nothing to send, and clicks during the roll are ignored.
        if (!isStart&&skillid!=0)
        {
            if (effectobj != null)
            {
                Destroy(effectobj);
            }
            effectobj = Instantiate(SkillEffect) as GameObject;
            effectobj.transform.parent = UISingleton<BattleCtrl>.Instance.m_UIBattleView.operationRoot.transform;
            effectobj.transform.localScale = Vector3.one;
            effectobj.transform.position = this.transform.position;
            effectobj.GetComponent<UISprite>().spriteName = targetName;
            effectobj.SetActive(true);

            TweenPosition dd = effectobj.GetComponent<TweenPosition>();
            dd.from = dd.transform.localPosition;

            if (skillid == 901)
            {
                // Ids 901 to 903 fly the effect to car_pos. If GetHaemalStrand finds no entry for
                // the local player, the method returns before the close timer and the server
                // request.
                if (HaemalStrandManager.Instance().GetHaemalStrand(CoreGame.Instance.ClientPlayerInstance.playerID) == null)
                    return;
                dd.to = car_pos;
            }
            else if (skillid == 902)
            {
                if (HaemalStrandManager.Instance().GetHaemalStrand(CoreGame.Instance.ClientPlayerInstance.playerID) == null)
                    return;
                dd.to = car_pos;
            }
            else if (skillid == 903)
            {
                if (HaemalStrandManager.Instance().GetHaemalStrand(CoreGame.Instance.ClientPlayerInstance.playerID) == null)
                    return;
                dd.to = car_pos;
            }
            else
            {
                dd.to = Skill_pos;
            }
            Invoke("CloseSkillEffect", 1.0f);

            // The grade is stored on the upgrade queue before the request is sent.
            SkillUpgradequeue.Instance.currgrade = grade;
            ZalviTix.NetRequest.Send_SelectSkill(skillid);
        }
    }

    public Vector3 WorldToUI(Vector3 point)
    {
        // Projects a world point to the screen with the main camera, then back into world space
        // through the UI camera, giving a position usable by UI objects.
        Vector3 view = Camera.main.WorldToScreenPoint(point);
        var pos = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(view);
        return pos;
    }

    void CloseSkillEffect()
    {
        if (effectobj != null)
        {
            effectobj.SetActive(false);
            Destroy(effectobj);
            effectobj = null;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(isStartTime)
        {
            dealytime -= Time.deltaTime;
            if (dealytime < 0)
            {
                isStart = true;
                dealytime = dealy;
                isStartTime = false;
            }
        }
		if(isStart)
        {
            // Example with speed 20, starting at 0: after six frames the value is -120, which
            // wraps to 100 and counts one pass.
            positony -= speed;
            if (positony < -100)
            {
                positony = 100;
                count++;
                if (count >= 5)
                {
                    isStop = true;
                    count = 0;

                    skillicon.spriteName = targetName;

                }
                else
                {
                    skillicon.spriteName = GetSkillName();
                }
            }

            this.transform.localPosition = new Vector3(this.transform.localPosition.x, positony, this.transform.localPosition.z);

            // After the fifth wrap the icon keeps descending from 100 until it reaches initialy,
            // then snaps there, ends the roll and shows the name.
            if (isStop)
            {
                if (this.transform.localPosition.y <= initialy)
                {
                    this.transform.localPosition = new Vector3(this.transform.localPosition.x,initialy, this.transform.localPosition.z);
                    isStart = false;
                    SkillName.gameObject.SetActive(true);
                
                }
            }
        }
        
	}



    public string GetSkillName()
    {
        SkillConfig[] parselist = SingletonTable<SkillConfigManager>.Instance.GetAllItem();
        // The int overload excludes the upper bound, so with 10 entries the index runs from 1 to 8
        // and the first and last entries are never picked.
        int rand = (int)UnityEngine.Random.Range(1, parselist.Length-1);

        return parselist[rand].icon;

    }


}
