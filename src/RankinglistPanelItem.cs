/*
 * Shows one ranking row with a name and score, using a separate name label for type 1 rows.
 */
using UnityEngine;

public class RankinglistPanelItem : MonoBehaviour
{
    [SerializeField]
    private UILabel Lb_name;

    [SerializeField]
    private UILabel Lb_nameme;

    [SerializeField]
    private UILabel Lb_Score;

    public void Init(string _name, int _Score,int type = 0)
    {
        // Names longer than 5 characters are cut: a 7-character name becomes its first 5
        // characters plus three dots.
        if(_name.Length > 5)
        {
            _name = _name.Substring(0, 5) + "...";
        }

        if (type == 1)
        {
            Lb_name.gameObject.SetActive(false);
            Lb_nameme.gameObject.SetActive(true);
            Lb_nameme.text = _name; 
        }
        else
        {
            Lb_name.gameObject.SetActive(true);
            Lb_nameme.gameObject.SetActive(false);
            Lb_name.text = _name;
        }
        Lb_Score.text = _Score.ToString();
    }
}
