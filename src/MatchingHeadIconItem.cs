/*
 * Fills a matchmaking slot with a player's head icon, name and rank, looked up in tables.
 */
using UnityEngine; 

public class MatchingHeadIconItem : MonoBehaviour
{
    public UISprite headIconItem;
	public UISprite duaniconname;
	public UILabel lb_name;
	public UILabel lb_dan;
	public GameObject effect;
	public GameObject lb;
    private bool bplayeffect;
	
    public void Init(matchdata _data)
    {
		lb.SetActive(false);
        // The effect is switched on only at the first Init of this instance; later calls leave it
        // as it is.
        if (!bplayeffect)
        {
            effect.SetActive(true);
            bplayeffect = true;
        }
		HeadIconData _HeadIconData = SingletonTable<HeadIconManager>.Instance.GetItem(_data.headid);
		// The head icon is set only for slot ids up to 5; higher slots keep their current sprite.
		if (_data.slotid <=5)
		{
			headIconItem.spriteName= _HeadIconData.resource_name_middle;
		}
		lb_name.text = _data.name;
		Fractionposition _Fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(_data.duan);
        // An unknown rank leaves the rank icon and label unchanged.
        if (_Fractionposition != null)
        {
            duaniconname.spriteName = _Fractionposition.resname;
            lb_dan.text = _Fractionposition.position;
        }
	}
}
