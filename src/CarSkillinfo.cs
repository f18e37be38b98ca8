/*
 * Fills a popup with the icon, name and description of two skills looked up by id in the skill
 * table, and hides the popup when its exit button or its background is clicked.
 */
using UnityEngine;

public class CarSkillinfo : MonoBehaviour {

    public UISprite skillsp1;
    public UILabel lb_skillname1;
    public UILabel lb_skillinfo1;
    public UISprite skillsp2;
    public UILabel lb_skillname2;
    public UILabel lb_skillinfo2;

    public GameObject btnexit;
    public GameObject bg;

	void Awake () 
    {
        UIEventListener.Get(btnexit).onClick = OnExitClick;
        UIEventListener.Get(bg).onClick = OnExitClick;
	}

    private void OnExitClick(GameObject go)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Expects at least two entries that parse as integers; entry 0 fills the first set of widgets
    /// and entry 1 fills the second.
    /// </summary>
    public void SetInfo(string[] _strings)
    {
        SkillConfig skillconfig1 =  SingletonTable<SkillConfigManager>.Instance.GetItem(int.Parse(_strings[0]));
        skillsp1.spriteName = skillconfig1.icon;
        lb_skillname1.text = skillconfig1.name;
        lb_skillinfo1.text = skillconfig1.dscr;

        SkillConfig skillconfig2 = SingletonTable<SkillConfigManager>.Instance.GetItem(int.Parse(_strings[1]));
        skillsp2.spriteName = skillconfig2.icon;
        lb_skillname2.text = skillconfig2.name;
        lb_skillinfo2.text = skillconfig2.dscr;
    }

}
