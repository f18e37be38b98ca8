/*
 * Fills one car slot. A null attribute shows the empty placeholder and hides the icon and the
 * optional level label; otherwise the slot shows the car's icon and the player's own level for
 * that car.
 */
using UnityEngine;

public class CheckpointInfoDataItem : MonoBehaviour
{
    [SerializeField]
    private UISprite itemicon;
    [SerializeField]
    private UISprite itemiconnull;
    [SerializeField]
    private UILabel level;

    public void Init(BumperCarAttribute _bumperCarAttribute)
    {
        if (_bumperCarAttribute == null)
        {
            itemiconnull.gameObject.SetActive(true);
            itemicon.gameObject.SetActive(false);
            if (level != null)
            {
                level.gameObject.SetActive(false);
            }
        }
        else
        {
            itemiconnull.gameObject.SetActive(false);
            itemicon.gameObject.SetActive(true);
            if (level != null)
            {
                level.gameObject.SetActive(true);
            }
            itemicon.spriteName = _bumperCarAttribute.UIShowIcon;
            if (level != null)
            {
                // The level comes from the player's owned car with the same ID, not from the
                // attribute row; the prefix reads "level".
                level.text = "等级" + CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_bumperCarAttribute.ID).level.ToString();
            }
        }
    }
}
