/*
 * Drives a spinning skill made of three child points. Init reads the skill config and the caster's
 * attack range, shows the points and loads one effect asset, which is copied onto each point.
 * While OnPlaySkill has armed it, OnUpdate (called from outside each frame) spins the object. Each
 * point then sends its own attack request for the first other living car inside range, at most
 * about once per second per point. OnPlayEnd disarms the skill and hides the points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RotateSkillDetection : MonoBehaviour
{
    [SerializeField]
    private GameObject skill1;
    [SerializeField]
    private GameObject skill2;
    [SerializeField]
    private GameObject skill3;

    private SkillConfig m_SkillConfig;

    private int skillId;

    private int attackdistance;

    private bool bplayskill;

    private int m_playerId;

    private float skill1time;
    private float skill2time;
    private float skill3time;

    private GameObject skillEffectObj;

    private int[] targetplayerIds = new int[1];
    
    public void Init(int Id, int _playerId)
    {
        m_playerId = _playerId;
        m_SkillConfig = SingletonTable<SkillConfigManager>.Instance.GetItem(Id);
        attackdistance = CoreGame.Instance.GameLogicInstance.GetCar(_playerId).CarData.SkillAttackRange;
        skillId = m_SkillConfig.ID;
        SetObjActive(true);

        // The effect is requested only while skillEffectObj is still null, and the load callback
        // is what sets it, so calling Init again after the load does not spawn more copies.
        if (skillEffectObj == null)
        {
            EffectData item = SingletonTable<EffectDataManager>.Instance.GetItem((m_SkillConfig.effect1));

            if (item != null)
            {
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, item.ResourceName, LoadCarAssetCallBack, new ParamData());
            }
        }
    }

    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Unity's overloaded == makes null == this true once this component is destroyed, so a
        // load that finishes after destruction instantiates nothing.
        if (null == asset || null == this) return;

        skillEffectObj = Instantiate(asset) as GameObject;
        skillEffectObj.transform.SetMountPoint(skill1.transform);

        GameObject skillEffectObj2 = Instantiate(asset) as GameObject;
        skillEffectObj2.transform.SetMountPoint(skill2.transform);

        GameObject skillEffectObj3 = Instantiate(asset) as GameObject;
        skillEffectObj3.transform.SetMountPoint(skill3.transform);
    }

    public void OnUpdate()
    {
        if (!bplayskill)
            return;
        
        // Turns 200 degrees per second about local Y; at 0.02 s per frame that is 4 degrees.
        transform.Rotate(Vector3.up * Time.deltaTime * 200, Space.Self);

        skill1Attack();
        skill2Attack();
        skill3Attack();

    }

    void skill1Attack()
    {
        // The cooldown is set only after a target is found, so a sweep that finds nothing is
        // retried the next frame. A hit at Time.time 10.0 sets skill1time to 11.0, which blocks
        // this point until just after 11.0.
        if (Time.time > skill1time)
        {
            int attackId = GetAttackTarget(attackdistance, skill1.transform);
            if (attackId != 0)
            {
                targetplayerIds[0] = attackId;
                // The attack id sent is the skill ID times ten; for example, ID 12 gives 120.
                ZalviTix.NetRequest.Send_Attack_Msg(m_playerId, skillId * 10, targetplayerIds, true);
                skill1time = Time.time + 1;
            }
        }
    }
    
    void skill2Attack()
    {
        if (Time.time > skill2time)
        {
            int attackId = GetAttackTarget(attackdistance, skill2.transform);
            if (attackId != 0)
            {
                targetplayerIds[0] = attackId;
                ZalviTix.NetRequest.Send_Attack_Msg(m_playerId, skillId * 10, targetplayerIds, true);
                skill2time = Time.time + 1;
            }
        }
    }
    
    void skill3Attack()
    {
        if (Time.time > skill3time)
        {
            int attackId = GetAttackTarget(attackdistance, skill3.transform);
            if (attackId != 0)
            {
                targetplayerIds[0] = attackId;
                ZalviTix.NetRequest.Send_Attack_Msg(m_playerId, skillId * 10, targetplayerIds, true);
                skill3time = Time.time + 1;
            }
        }
    }

    public void OnPlaySkill()
    {
        bplayskill = true;
        SetObjActive(true);
       
    }

    public void OnPlayEnd()
    {
        bplayskill = false;
        SetObjActive(false);
    }

    void SetObjActive(bool active)
    {
        skill1.SetActive(active);
        skill2.SetActive(active);
        skill3.SetActive(active);
    }

    private int GetAttackTarget(int distance, Transform trans)
    {
        // Scans the list in order and returns the first match, not the nearest. Teams are not
        // checked here, so any living car other than the caster's qualifies.
        List<CarEventLogic> cars = CoreGame.Instance.GameLogicInstance.GetCars();
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].GetCurrHP() <= 0)
                continue;

            // Skips the caster's own car.
            if (cars[i].CarData.playerid == m_playerId)
                continue;

            if (OnAchieveAttackRange(trans.position, cars[i].CarData.entity.transform, distance))
            {
                return cars[i].CarData.playerid;
            }
        }

        return 0;
    }

    public bool OnAchieveAttackRange(Vector3 attackCenter, Transform target, int distance)
    {
        // The range test is inclusive: a car exactly attackdistance units away counts as in range.
        if (Vector3.Distance(attackCenter, target.position) <= distance)
        {
            return true;
        }
        return false;
    }

}
