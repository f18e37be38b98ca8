/*
 * Fills one player slot with head icon, name and rank icon and label, or with a placeholder when
 * the slot is empty; head and rank data come from the HeadIconManager and FractionpositionManager
 * tables.
 */
using UnityEngine;

public class HeadPortraitItem:MonoBehaviour
{
    [SerializeField]
    UISprite HeadPortrait;
    [SerializeField]
    UILabel lblPlayerName;
    [SerializeField]
    UISprite iconDanGrading;
    [SerializeField]
    GameObject room;
    [SerializeField]
    UILabel lblDanGrading;


    public void Init(RoomInfo _roomInfo, bool boo)
    {
        // A null room info means an empty slot: the room marker and rank widgets are hidden and a
        // placeholder icon and name are shown.
        if (_roomInfo == null)
        {
            room.gameObject.SetActive(false);
            HeadPortrait.spriteName = "touxiang_17";
            lblPlayerName.text = "… …";
            iconDanGrading.gameObject.SetActive(false);
            lblDanGrading.gameObject.SetActive(false);
        }
        else
        {
            // boo only controls the room marker; the rank widgets are always turned back on for a
            // filled slot.
            room.gameObject.SetActive(boo);
            iconDanGrading.gameObject.SetActive(true);
            lblDanGrading.gameObject.SetActive(true);
            HeadIconData _HeadIconData = SingletonTable<HeadIconManager>.Instance.GetItem(_roomInfo.headid);
            Fractionposition _Fractionposition;
            // A duan of 0 falls back to rank entry 1.
            if (_roomInfo.duan == 0)
            {
                _Fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(1);
            }
            else
            {
                _Fractionposition = SingletonTable<FractionpositionManager>.Instance.GetItem(_roomInfo.duan);
            }
            HeadPortrait.spriteName = _HeadIconData.resource_name_middle;
            lblPlayerName.text = _roomInfo.name;
            iconDanGrading.spriteName = _Fractionposition.resname;
            lblDanGrading.text = _Fractionposition.position;
        }
    }
}
