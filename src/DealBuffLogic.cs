/*
 * Turns buff start and end events for one car into control changes, a stored speed modifier and an
 * attached visual effect. DealShow looks the buff up in the buff table, applies its control effect
 * through the car's operation or skill managers, then shows or removes the effect. Effects load
 * asynchronously, and a counter bumped on every removal discards loads that finish too late.
 */
using System;
using UnityEngine;

public class DealBuffLogic
{
    public GameObject EffectObj;
    public GameObject CarEntity;
    private CarEventLogic m_CarEventLogic;
    private int Addbuffvelvalue;
    /// <summary>
    /// PlayEffect captures this token and DeleteEffect increments it. Example: PlayState bumps it
    /// to 1 and starts a load tagged 1; a second PlayState bumps it to 2, so when the first load
    /// returns, 1 != 2 and it is dropped.
    /// </summary>
    private int m_EffectRequest;

    public DealBuffLogic(CarEventLogic _CarEventLogic)
    {
        m_CarEventLogic = _CarEventLogic;
        CarEntity = _CarEventLogic.CarData.entity;
    }

    private void PlayEffect(int buffid)
    {
        int effectid = SingletonTable<BuffDataManager>.Instance.GetItem(buffid).effectid;
        string name = SingletonTable<EffectDataManager>.Instance.GetItem(effectid).ResourceName;

        int request = m_EffectRequest;
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, name,
                            (asset, param) => { if (request == m_EffectRequest) LoadCallBack(asset, param); }
                            , new ParamData(this.CarEntity));
    }

    /// <summary>
    /// Parents the new instance under param.Obj, which PlayEffect built from CarEntity, and zeroes
    /// its local position and rotation with unit scale so it sits on the car.
    /// </summary>
    private void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        GameObject effect = (GameObject)GameObject.Instantiate(asset);

        effect.transform.parent = param.Obj.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localEulerAngles = Vector3.zero;
        effect.transform.localScale = Vector3.one;

        EffectObj = effect;
    }

    private void DeleteEffect()
    {
        m_EffectRequest++;
        if (EffectObj != null)
        {
            UnityEngine.Object.Destroy(EffectObj);
            EffectObj = null;
        }
    }

    /// <summary>
    /// Deleting first keeps at most one effect attached and invalidates any pending load.
    /// </summary>
    private void PlayState(int buffid)
    {
        DeleteEffect();
        PlayEffect(buffid);
    }

    private void DeleteState(int buffid)
    {
        DeleteEffect();
    }

    private void OnBuffEffectShow(int buffid,bool bshow)
    {
        if (bshow)
        {
            PlayState(buffid);
        }
        else
        {
            DeleteState(buffid);
        }
    }

    /// <summary>
    /// Unknown buff ids return before any change. Dizziness and immobilized both block control
    /// while active, chaos passes -1 while active and 1 when it ends, and every known buff also
    /// gets its effect shown or removed.
    /// </summary>
    public void DealShow(int buffid, bool b)
    {
        BuffData Data = SingletonTable<BuffDataManager>.Instance.GetItem(buffid);
        if (Data == null)
        {
            return;
        }
        if (m_CarEventLogic.CarData.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            ClientLog.Instance.LogError("SetCanOperation ......... bbuff = " + b);
        }
        BUFFTYPE _type = (BUFFTYPE)Data.buff;
        switch (_type)
        {
            case BUFFTYPE.BUFFTYPE_DIZZINESS:
                this.SetCanOperation(b);
                break;
            case BUFFTYPE.BUFFTYPE_CHAOS:
                int _baa = (b) ? (-1) : (1);
                this.SetOppositeOperation((short)_baa);
                break;
            case BUFFTYPE.BUFFTYPE_IMMOBILIZED:
                this.SetCanOperation(b);
                break;
            case BUFFTYPE.BUFFTYPE_ROTATESKILL:
                OnPlayRotateSkill(b);
                break;
            default:
                break;
        }
        OnBuffEffectShow(buffid, b);
    }

    /// <summary>
    /// Unlike DealShow, the buff id is cast straight to BUFFTYPE with no table lookup.
    /// </summary>
    public void DealValue(int buffid,int value)
    {
        BUFFTYPE _type = (BUFFTYPE)buffid;
        switch (_type)
        {
            case BUFFTYPE.BUFFTYPE_ADDSPEED:
                DealV(value);
                break;
            case BUFFTYPE.BUFFTYPE_MINUSSPEED:
                DealV(value);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The log runs before the assignment, so it prints the previous value.
    /// </summary>
    public void DealV(int value)
    {
        if (m_CarEventLogic.CarData.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            ClientLog.Instance.LogError("SetCanOperation ......... Addbuffvelvalue = " + Addbuffvelvalue);
        }
        Addbuffvelvalue = value;
    }

    /// <summary>
    /// Scales by 0.01: 30 gives 0.3, -20 gives -0.2, and 0 before any speed buff.
    /// </summary>
    public float Getbuffvelvalue()
    {
        return Addbuffvelvalue * 0.01f;
    }

    /// <summary>
    /// Inverts the flag: true here, meaning the buff is active, disables operation on the car.
    /// </summary>
    public void SetCanOperation(bool canOperation)
    {
        if (m_CarEventLogic.CarData.playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            ClientLog.Instance.LogError("SetCanOperation ......... canOperation = " + canOperation);
        }
        this.m_CarEventLogic.m_CarBehaviour.m_CarOperationMgr.SetCanOperation(!canOperation);
    }

    public void SetOppositeOperation(short _Opposite)
    {
        this.m_CarEventLogic.m_CarBehaviour.m_CarOperationMgr.SetOppositeOperation(_Opposite);
    }

    private void OnPlayRotateSkill(bool bplay)
    {
        this.m_CarEventLogic.m_CarSkillOperationMgr.OnPlayRotateSkill(bplay);
    }
}
