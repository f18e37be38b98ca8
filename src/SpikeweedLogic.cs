/*
 * Lazily created singleton that throttles spike damage per player before sending attack 304 to the
 * server. OnAttackEnter keys on the first id in the array; a player hit again before the stored
 * time is ignored, so a hit at t=3.0 blocks repeats until t=3.2.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;

public class SpikeweedLogic
{
    private static SpikeweedLogic instance;
    Dictionary<int, Spikeweed> targetDic = new Dictionary<int, Spikeweed>();

    public static SpikeweedLogic Insance
    {
        get
        {
            if (instance == null)
            {
                instance = new SpikeweedLogic();
            }
            return instance;
        }
    }

    float _AttackTime;

    /// <summary>
    /// 累积算法
    /// </summary>
    /// <param name="targetId"></param>
    public void OnAttackEnter(int[] targetId)
    {
        
        int playerId = targetId[0];
   
        if (targetDic.ContainsKey(playerId))
        {
            if (Time.time < targetDic[playerId].AttackTime)
            {
                return;
            }
        }
        // Each accepted hit replaces the player's entry with a new 0.2-second window.
        _AttackTime = Time.time + 0.2f;
        if (!targetDic.ContainsKey(playerId))
        {
            targetDic.Add(playerId, new Spikeweed(true, _AttackTime));
        }
        else
        {
            targetDic[playerId] = new Spikeweed(true, _AttackTime);
        }
        NetRequest.Send_Attack_Msg(0, 304, targetId,false);
    }

    public struct Spikeweed
    {
       public bool bStartAttack;
       public float AttackTime;

        public Spikeweed(bool _StartAttack,float _AttackTime)
        {
            this.bStartAttack = _StartAttack;
            this.AttackTime = _AttackTime;
        }
    }

    public void ClearData()
    {
        // Forgets all cooldowns, so the next hit on any player is accepted.
        targetDic.Clear();
    }
}
