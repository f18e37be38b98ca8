/*
 * Animates one reward card. Init fills it face-down, and InitPos drops it below its grid slot,
 * turns it around and schedules PlayAnimation by its index. PlayAnimation raises the card back to
 * its slot, turns it face-up and then shows the reward.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class GameOverAwardItem : MonoBehaviour
{
    [SerializeField]
    UISprite AwardSpriteItem;
    [SerializeField]
    UILabel lblnum;
    [SerializeField]
    UILabel lb_title;
    [SerializeField]
    UILabel lblname;
    [SerializeField]
    GameObject mask;
    [SerializeField]
    GameObject item;
    [SerializeField]
    GameObject effect;
    bool finish;
    float po_y;
    attleAwardData _data;
    /// <summary>
    /// Eases from 0 to 1 over normalized time and is used by both tweens.
    /// </summary>
    AnimationCurve curve = new AnimationCurve
        (
            new Keyframe(0, 0, 0, 1),
            new Keyframe(1, 1, 1, 0)
        );

    float DisappearTime = 0.3f;
    float DisappearTimeR = 0.2f;
    public void Init(attleAwardData data)
    {
        _data = data;
        // A null add means the row has no bonus line, so the title label stays hidden through the
        // reveal.
        if (_data.add == null)
        {
            lb_title.gameObject.SetActive(false);
        }
        item.SetActive(false);
        mask.SetActive(true);
    }

    /// <summary>
    /// 初始化特效
    /// </summary>
    /// <param name="index">出现的顺序</param>
    public void InitPos(int index, bool bfinish = false)
    {
        finish = bfinish;
        po_y = transform.localPosition.y;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 1000, transform.localPosition.z);
        transform.localEulerAngles = new Vector3(0, 180, 0);
        // Each card starts 0.7 s after the previous one (0.3 + 0.2 + 0.2), so the card at index 3
        // starts at 2.1 s.
        Invoke("PlayAnimation", index * (DisappearTime + DisappearTimeR + 0.2f));
    }

    public void PlayAnimation()
    {
         // Tweens are created paused and started with DOPlayForward on the transform. The rotation
         // is built only when the rise ends, so the two tweens run one after the other.
         transform.DOLocalMoveY(po_y, DisappearTime).SetAutoKill(false).SetEase(curve).Pause().OnComplete(() =>
            {
                transform.DOLocalRotate(Vector3.zero, DisappearTimeR).SetAutoKill(false).SetEase(curve).Pause().OnComplete(() =>
                {
                    if (_data != null)
                    {
                        item.SetActive(true);
                        mask.SetActive(false);
                        AwardSpriteItem.spriteName = _data.spritename;
                        if (_data.add != null)
                        {
                            lb_title.gameObject.SetActive(true);
                            lb_title.text = _data.add;
                        }
                        // A zero amount hides the name label and leaves the count label unset.
                        if (_data.num == 0)
                        {
                            lblname.gameObject.SetActive(false);
                        }
                        else
                        {
                            lblname.text = _data.titlename;
                            lblnum.text = "X" + _data.num;
                        }
                        effect.SetActive(true);
                        // Only the last card of a list carries finish, so the view is told once,
                        // when the final card is revealed.
                        if (finish)
                        {
                            UISingleton<BattleRewardCtrl>.Instance.m_BattleRewardView.Setluckyfinish(true);
                        }
                    }
                });
                transform.DOPlayForward();
            });
         transform.DOPlayForward();
    }
}

/// <summary>
/// One display row. add holds optional bonus text and is null when the row has none.
/// </summary>
public class attleAwardData
{
    public string titlename;
    public string spritename;
    public int num;
    public string add;
}
