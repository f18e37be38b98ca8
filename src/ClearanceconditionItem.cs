/*
 * Shows one clearance condition with the same text either way: the u1 sprite with a gold tint when
 * its star is earned, otherwise the u2 sprite in white.
 */
using UnityEngine;

public class ClearanceconditionItem : MonoBehaviour
{
    [SerializeField]
    public UISprite itemicon;
    [SerializeField]
    public UILabel content;

    public void Init(bool bstart, string _content)
    {
        if (bstart)
        {
            itemicon.spriteName = "level_information_u1";
            content.text = _content;
            content.color = new Color(1.0f, 0.88f, 0.36f, 1.0f);
        }
        else
        {
            itemicon.spriteName = "level_information_u2";
            content.text = _content;
            content.color = Color.white;
        }
    }
}
