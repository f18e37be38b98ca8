/*
 * Shows one lineup slot. Given a car attribute, it shows the car's show icon and level; given
 * null, it shows the empty-slot object. Clicking objClick asks LineupAdjustmentCtrl to take that
 * car out of the lineup, and on an empty slot the click does nothing.
 */
using UnityEngine;

public class LineupAdjustmentMyItem : MonoBehaviour {

    [SerializeField]
    private UISprite itemicon;
    [SerializeField]
    private UILabel level;

    [SerializeField]
    private GameObject objClick;

    [SerializeField]
    private GameObject noBattle;

    [SerializeField]
    private GameObject Battle;

    private BumperCarAttribute bumperCarAttribute;
	void Awake () 
    {
        UIEventListener.Get(objClick).onClick = ExitClick;
	}
	
	private void ExitClick (GameObject go) 
	{
        if(bumperCarAttribute == null)
        {
            return;
        }
        UISingleton<LineupAdjustmentCtrl>.Instance.ExitToBattle(bumperCarAttribute.ID);
		
	}

    public void Init(BumperCarAttribute _bumperCarAttribute)
    {
        bumperCarAttribute = _bumperCarAttribute;
        if (_bumperCarAttribute != null)
        {
            noBattle.SetActive(false);
            Battle.SetActive(true);
            itemicon.spriteName = _bumperCarAttribute.UIShowIcon;
            // The level is read from the player's owned-car record with the same ID and appended
            // to the label prefix.
            level.text = "等级"+CoreGame.Instance.ClientPlayerInstance.GetSingleCar(_bumperCarAttribute.ID).level.ToString();
        }
        else
        {
            noBattle.SetActive(true);
            Battle.SetActive(false);
        }
    }
}
