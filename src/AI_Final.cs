/*
 * Drives one AI car by choosing a single target at each decision step and handing it to the car's
 * AI operation, together with a skill callback. Update is the entry point. While a task is active
 * it only waits out _fDealTime of real time. Otherwise it runs one priority chain, picked by how
 * many cars are in the match. Each check_ method both tests for a target and, on success, commits
 * the car to it. The _bTask and _fCurTime pair is the state shared between decisions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AI_Final
{
    private CarEventLogic _currentCar;                                      // 当前车辆
    /// <summary>
    /// Real-time stamp taken when the current task was committed; reset to 0 when the wait ends.
    /// </summary>
    private float _fCurTime = 0f;
    /// <summary>
    /// True while a target is committed; Update then skips every check until _fDealTime has passed.
    /// </summary>
    private bool _bTask = false;
    private GameObject _target = null;

    /// <summary>
    /// Horizontal search radius for treasure boxes, and below it the radius for mana gemstones and
    /// the seconds a committed task holds.
    /// </summary>
    private float _fDis_TreasureBox = 30f;
    private float _fDis_Gemstone = 50f;
    private float _fDealTime = 5f;

    public AI_Final(CarEventLogic car)
    {
        _currentCar = car;
    }

    /// <summary>
    /// 检测宝箱
    /// </summary>
    /// <returns></returns>
    private bool check_TreasureBox()
    {
        Dictionary<int, GameObject> dicBoxs = TreasureBoxManager.Instance().getTreasureBoxs();
        if (null == dicBoxs)
        {
            return false;
        }
        List<GameObject> allObjs = dicBoxs.Values.ToList<GameObject>();
        for (int i = 0; i < allObjs.Count; i++)
        {
            // The box position takes the car's own height so check_Distance measures only
            // horizontal distance; the first active box within 30 units, in dictionary order,
            // wins.
            Vector3 posBox = new Vector3(allObjs[i].transform.position.x, _currentCar.CarData.entity.transform.position.y, allObjs[i].transform.position.z);
            if (check_Distance(posBox, _fDis_TreasureBox) && allObjs[i].activeInHierarchy)
            {
                // The target is handed over with TurnCallBack_TreasureBox as its action, and
                // _target records the chosen object.
                _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(allObjs[i].transform, new Action(TurnCallBack_TreasureBox));
                _target = allObjs[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 检测水晶
    /// </summary>
    /// <returns></returns>
    private bool check_BigGemstone()
    {
        Dictionary<int, GameObject> dicGem = GemstoneManager.Instance().m_GemstoneLst;
        if (null == dicGem)
        {
            return false;
        }

        List<GameObject> allObjs = dicGem.Values.ToList<GameObject>();
        for (int i = 0; i < allObjs.Count; i++)
        {
            // No distance limit applies here: the first active gemstone whose name contains "2" is
            // taken wherever it is.
            if (allObjs[i].name.Contains("2") && allObjs[i].activeInHierarchy)
            {
                _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(allObjs[i].transform, new Action(TurnCallBack_Gemstone));
                _target = allObjs[i];
                return true;
            }
        }

        return false;
    }

    private bool check_ManaGemstone()
    {
        Dictionary<int, GameObject> dicGem = GemstoneManager.Instance().m_GemstoneLst;
        if (null == dicGem)
        {
            return false;
        }

        List<GameObject> allObjs = dicGem.Values.ToList<GameObject>();
        for (int i = 0; i < allObjs.Count; i++)
        {
            // Flattened to the car's height like the boxes; a gemstone qualifies only within 50
            // units, active, and with "3" in its name.
            Vector3 posGem = new Vector3(allObjs[i].transform.position.x, _currentCar.CarData.entity.transform.position.y, allObjs[i].transform.position.z);
            if (check_Distance(posGem, _fDis_Gemstone))
            {
                if (allObjs[i].name.Contains("3") && allObjs[i].activeInHierarchy)
                {
                    _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(allObjs[i].transform, new Action(TurnCallBack_Gemstone));
                    _target = allObjs[i];
                    return true;
                }
            }
        }

        return false;
    }

    private bool check_Mana()
    {
        float fCurHp = _currentCar.GetCurrHP();
        float fCurMp = _currentCar.GetCurrMP();
        // Ratio of HP to MP, e.g. HP 40 and MP 100 gives 0.4, which passes; HP 20 and MP 100 gives
        // 0.2, which fails.
        float fRate = fCurHp / fCurMp;
        if (fRate > 0.3f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检测附近玩家AI
    /// </summary>
    /// <returns></returns>
    private bool check_Car()
    {
        List<CarEventLogic> carLogic = CoreGame.Instance.GameLogicInstance.GetCars();
        if (null == carLogic)
        {
            return false;
        }
        for (int i = 0; i < carLogic.Count; i++)
        {
            //排除自己
            if (_currentCar.CarData.playerid == carLogic[i].CarData.playerid)
            {
                continue;
            }

            // Outside single mode, cars on the same team are skipped; in single mode every other
            // car is a candidate.
            if (CoreGame.Instance.GameMode != GameDefine_Globe.GAME_MODE.GAME_MODE_SINGLE)
            {
                //排除友方
                if (_currentCar.CarData.team == carLogic[i].CarData.team)
                {
                    continue;
                }
            }

            //排除空
            if (carLogic[i] == null || carLogic[i].CarData == null || carLogic[i].CarData.entity == null)
            {
                return false;
            }

            Vector3 targetPos = new Vector3(carLogic[i].CarData.entity.transform.position.x, carLogic[i].CarData.entity.transform.position.y, carLogic[i].CarData.entity.transform.position.z);
            // Skill 1 range is tested before skill 2, so a car inside both ranges gets the
            // normal-skill callback; with ranges 10 and 20, a car 8 away triggers Attack1 and one
            // 15 away Attack2.
            if (Vector3.Distance(targetPos, _currentCar.CarData.entity.transform.position) <= _currentCar.GetAttackDistanceSkill(_currentCar.m_CarSkillOperationMgr.m_SkillId1))
            {
                _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(carLogic[i].CarData.entity.transform, new Action(TurnCallBack_Attack1));
                return true;
            }
            if (Vector3.Distance(targetPos, _currentCar.CarData.entity.transform.position) <= _currentCar.GetAttackDistanceSkill(_currentCar.m_CarSkillOperationMgr.m_SkillId2))
            {
                _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(carLogic[i].CarData.entity.transform, new Action(TurnCallBack_Attack2));
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 检测附近玩家
    /// </summary>
    /// <returns></returns>
    private bool check_Player()
    {
        List<CarEventLogic> carLogic = CoreGame.Instance.GameLogicInstance.GetCars();
        if (null == carLogic)
        {
            return false;
        }
        for (int i = 0; i < carLogic.Count; i++)
        {
            //排除自己
            if (_currentCar.CarData.playerid == carLogic[i].CarData.playerid)
            {
                continue;
            }

            if (CoreGame.Instance.GameMode != GameDefine_Globe.GAME_MODE.GAME_MODE_SINGLE)
            {
                //排除友方
                if (_currentCar.CarData.team == carLogic[i].CarData.team)
                {
                    continue;
                }
            }

            //排除空
            if (carLogic[i] == null || carLogic[i].CarData == null || carLogic[i].CarData.entity == null)
            {
                return false;
            }
            Vector3 targetPos = new Vector3(carLogic[i].CarData.entity.transform.position.x, carLogic[i].CarData.entity.transform.position.y, carLogic[i].CarData.entity.transform.position.z);
            if (Vector3.Distance(carLogic[i].CarData.entity.transform.position, _currentCar.CarData.entity.transform.position) <= _currentCar.GetAttackDistanceSkill(_currentCar.m_CarSkillOperationMgr.m_SkillId1))
            {
                // Same range logic as check_Car, but only cars not driven by AI are taken; an AI
                // car in range is passed over.
                if (!carLogic[i].IsAICar)
                {
                    _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(carLogic[i].CarData.entity.transform, new Action(TurnCallBack_Attack1));
                    return true;
                }
            }
            if(Vector3.Distance(targetPos, _currentCar.CarData.entity.transform.position) <= _currentCar.GetAttackDistanceSkill(_currentCar.m_CarSkillOperationMgr.m_SkillId2))
            {
                if (!carLogic[i].IsAICar)
                {
                    _currentCar.m_CarBehaviour.m_CarAIOperation.OnAIForwardTarget(carLogic[i].CarData.entity.transform, new Action(TurnCallBack_Attack2));
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 检测玩家数量
    /// </summary>
    /// <returns></returns>
    private int check_PlayerCount()
    {
        List<CarEventLogic> carLogic = CoreGame.Instance.GameLogicInstance.GetCars();
        // The count includes this car itself.
        return carLogic.Count;
    }

    /// <summary>
    /// 范围检测
    /// </summary>
    /// <param name="target"></param>
    /// <param name="fJuge"></param>
    /// <returns></returns>
    private bool check_Distance(Vector3 target, float fJuge)
    {
        // Without a car there is no position to measure from, so nothing counts as in range.
        if (_currentCar == null)
        {
            return false;
        }

        if (Vector3.Distance(_currentCar.CarData.entity.transform.position, target) <= fJuge)
        {
            return true;
        }

        return false;
    }

    public void Update()
    {
        if (_bTask)
        {
            // Uses real time, so time scale does not stretch the wait; a task committed at 12.0 s
            // lets new checks run from the first Update at or after 17.0 s.
            if (Time.realtimeSinceStartup - _fCurTime >= _fDealTime)
            {
                _bTask = false;
                _fCurTime = 0f;
            }
            return;
        }

        // Four or more cars, counting this one, selects the crowded-match chain: big gemstone,
        // then treasure box, then attack, then mana gemstone.
        if (check_PlayerCount() > 3)
        {
            if(check_BigGemstone())
            {
                _bTask = true;
                _fCurTime = Time.realtimeSinceStartup;
            }
            else if (check_TreasureBox())//优先吃宝箱
            {
                _bTask = true;
                _fCurTime = Time.realtimeSinceStartup;
            }
            else if (check_Mana()) //吃蓝浆
            {
                // If check_Mana passes but no enemy is in range, the chain stops here and mana
                // gemstones are not tried this frame.
                if (check_Car())
                {
                    _bTask = true;
                    _fCurTime = Time.realtimeSinceStartup;
                }
            }
            else if (check_ManaGemstone()) //吃蓝晶
            {
                _bTask = true;
                _fCurTime = Time.realtimeSinceStartup;
            }
        }
        else //小于四个人的情况
        {
            // With three or fewer cars, human players are preferred over any enemy car, and mana
            // gemstones are the fallback only when check_Mana fails.
            if(check_Mana())//吃蓝浆
            {
                if (check_Player()) //吃玩家
                {
                    _bTask = true;
                    _fCurTime = Time.realtimeSinceStartup;
                }
                else if (check_Car())
                {
                    _bTask = true;
                    _fCurTime = Time.realtimeSinceStartup;
                }
            }
            else if (check_ManaGemstone())
            {
                _bTask = true;
                _fCurTime = Time.realtimeSinceStartup;
            }
        }
    }


    /// <summary>
    /// Treasure box, gemstone and skill-1 targets all end in the normal skill.
    /// </summary>
    void TurnCallBack_TreasureBox()
    {
        _currentCar.OnReleaseNormalSkill();
    }

    void TurnCallBack_Gemstone()
    {
        _currentCar.OnReleaseNormalSkill();
    }

    void TurnCallBack_Attack1()
    {
        _currentCar.OnReleaseNormalSkill();
    }

    /// <summary>
    /// Only skill-2 range targets release the other skill, through OnReleaseSkill.
    /// </summary>
    void TurnCallBack_Attack2()
    {
        _currentCar.OnReleaseSkill();
    }
}
