/*
 * Animates one reward card. Init hides its label and icon, shows the face-down background, lowers
 * the card by 200 units, turns it 180 degrees about Y, and schedules PlayAnimation after a delay
 * taken from its index. PlayAnimation raises the card back to its stored height, then turns it
 * face up. Only when both tweens finish does it look up the reward row and fill in the icon, count
 * and revealed background.
 */
using UnityEngine;
using DG.Tweening;
public class LuckyRewardItem : MonoBehaviour
{
    [SerializeField]
    UILabel lb;
    [SerializeField]
    UISprite sp_icon;

    [SerializeField]
    UISprite sp_bg;

    int id;
    float po_y;
    /// <summary>
    /// The curve runs from 0 to 1 and has slope 1 at both ends.
    /// </summary>
    AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
    float DisappearTime = 0.3f;
    float DisappearTimeR = 0.4f;
    public void Init(int _id, int index)
    {
        lb.gameObject.SetActive(false);
        sp_icon.gameObject.SetActive(false);
        sp_bg.spriteName = "shop_floor11";
        id = _id;
        // The resting height is saved before the card is lowered, so the rise tween can return it
        // there.
        po_y = transform.localPosition.y;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 200, transform.localPosition.z);
        transform.localEulerAngles = new Vector3(0, 180, 0);
        // The delay in seconds equals the card's index.
        Invoke("PlayAnimation", index * 1);
    }
    public void PlayAnimation()
    {
        Debug.Log(po_y);
        // Each tween is created paused and then started by transform.DOPlayForward. The turn tween
        // is only created in the rise tween's OnComplete, so the card turns face up after it has
        // reached its height.
        transform.DOLocalMoveY(po_y, DisappearTime).SetAutoKill(false).SetEase(curve).Pause().OnComplete(
            () =>
            {
                transform.DOLocalRotate(new Vector3(0, 0, 0), DisappearTimeR).SetAutoKill(false).SetEase(curve).Pause().OnComplete(() =>
                    {

                        RouletteData _RouletteData = SingletonTable<RouletteDataManager>.Instance.GetItem(id);
                        // If there is no row, the card stays face-down, with its label and icon
                        // hidden.
                        if (_RouletteData == null)
                            return;
                        lb.gameObject.SetActive(true);
                        sp_icon.gameObject.SetActive(true);
                        // Type 1 and type 2 use fixed icons. Any other type takes its icon from
                        // the material row named by itemid. If that row is missing, the icon keeps
                        // its last sprite.
                        if (_RouletteData.type == 1)
                        {
                            lb.text = _RouletteData.name;
                            sp_icon.spriteName = "luck_draw_chart4";
                        }
                        else if (_RouletteData.type == 2)
                        {
                            lb.text = _RouletteData.name;
                            sp_icon.spriteName = "luck_draw_chart3";
                        }
                        else
                        {
                            MaterialData _materialData = SingletonTable<MaterialDataManager>.Instance.GetItem(_RouletteData.itemid);
                            if (_materialData == null)
                            {
                                ClientLog.Instance.Log("LuckyItem _materialData is null");

                            }
                            else
                            {
                                if (_RouletteData.name == "0")
                                {
                                    lb.text = _materialData.name;
                                    sp_icon.spriteName = _materialData.icon;
                                }
                                else
                                {
                                    lb.text = _RouletteData.name;
                                    sp_icon.spriteName = _materialData.icon;
                                }

                            }

                        }
                        // The label finally shows "X" followed by the item count.
                        lb.text = "X" + _RouletteData.itemcount;


                        sp_bg.spriteName = "shop_floor10";
                    });
                transform.DOPlayForward();
            }
            );
        transform.DOPlayForward();
    }
}
