/*
 * A bubble that lifts a car into the air. A trigger contact only sends a request to the server;
 * the lift itself starts when OnBeginFlutter is called with the player id. While bflutter and
 * bupward are both set, Update keeps the bubble under the car's x/z and eases the height toward
 * targethight, pushing that height to the car each frame. OnEndFlutter plays an effect, and 0.4 s
 * later WaitEffectFinish returns the car to the ground and destroys the bubble.
 */
using UnityEngine;
using System.Collections;
using DMReplay;
using System.Collections.Generic;
using DMSkillSDK;
using DMSkillSDK.Data;
using DMSkillSDK.Logic;
using DMSkillSDK.Tools;

public class BubbleEntiy : MonoBehaviour
{
    #region  数据
    private bool bflutter = false;
    private bool bupward = false;
    private CarBehaviour _CarBehaviour;
    private Vector3 position;
    private float vel;
    private float downvel;
    private float targethight = 5f;
    #endregion
    void Update()
    {
        if (bflutter && _CarBehaviour != null && bupward)
        {
            if (_CarBehaviour == null || _CarBehaviour.CarGameObj == null)
            {
                return;
            }
            position.x = _CarBehaviour.CarGameObj.transform.position.x;
            position.z = _CarBehaviour.CarGameObj.transform.position.z;

            // The SmoothDamp smoothing time is deltaTime*20. For example, at 60 fps it is about
            // 0.33 s, so a shorter frame time makes the rise faster.
            position.y = Mathf.SmoothDamp(position.y, targethight, ref vel, Time.deltaTime * 20);
            this.transform.position = position;
            // Sets the car's height every frame while rising. The release in WaitEffectFinish
            // passes true and 0 instead.
            _CarBehaviour.SetPosition_Y(false, position.y);
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent == null)
        {
            return;
        }
        CarEvent _CarEvent = other.transform.parent.GetComponent<CarEvent>();
        if (_CarEvent == null)
            return;
        if (_CarEvent.m_CarBehaviour == null)
        {
            return;
        }
        // Touching the bubble does not lift anything locally. It only sends the enter request, and
        // the lift waits for OnBeginFlutter.
        OnStartFlutter(_CarEvent.m_CarBehaviour.playerId);
    }

    private void OnStartFlutter(int playerId)
    {
        ZalviTix.NetRequest.Send_enter_bubble(playerId);
    }

    public void OnBeginFlutter(int playerId)
    {
        // Finds the car by player id through the game logic. Setting both flags together turns on
        // the movement in Update.
        _CarBehaviour = CoreGame.Instance.GameLogicInstance.GetCar(playerId).m_CarBehaviour;
        bflutter = true;
        bupward = true;
    }

    /// <summary>
    /// 播放浮在水面的特效
    /// </summary>
    public void OnEndFlutter()
    {
        PlayEffect();
    }

    private void PlayEffect()
    {
        EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(409);
        if (data == null)
            return;
        EffectMgr.Instance().PlayBattleEffect(data.ResourceName, transform.position, 1, null, null);

        StartCoroutine(WaitEffectFinish());
    }

    IEnumerator WaitEffectFinish()
    {
        yield return new WaitForSeconds(0.4f);
        // Clearing the flags stops Update from moving the car before the reference is dropped.
        // position.y goes back to the shared car height constant.
        bupward = false;
        position.y = CommonDefines._carposition_y;
        bflutter = false;
        if (_CarBehaviour != null)
        {
            _CarBehaviour.SetPosition_Y(true, 0f);
            _CarBehaviour = null;
        }
        Destroy(gameObject);
    }
}
