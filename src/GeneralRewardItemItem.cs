/*
 * Shows a popup listing reward entries, each an AwardData with title, sprite name, award name and
 * count. Show(list) loads the view prefab through ResourceManager and hands it to LoadUICallback,
 * which creates an instance under the center container and calls OnShow on it. OnShow wires the
 * confirm button and fills the grid. The static award list and prefab reference are shared by
 * every call: Show(string, int) appends to that list, and only the confirm button clears it,
 * destroys the instance and releases the loaded resource.
 */
using DMProtocol;
using System.Collections.Generic;
using UnityEngine;

public class AwardData
{
    public string titlename;
    public string spritename;
    public string Awardname;
    public int num;
}

public class UIGeneralRewardView : MonoBehaviour
{
    [SerializeField]
    private GameObject btn_confirm;
    [SerializeField]
    private Transform rewardGrid;

    private GameObject _SP_Award;

    /// <summary>
    /// Shared by every Show(string, int) call and emptied only on confirm, so two such calls before
    /// confirming produce one popup holding both entries.
    /// </summary>
    static List<AwardData> m_awardlst = new List<AwardData>();
    static GameObject prefabObj = null;
    public static void Show(List<AwardData> awardlst)
    {
        GameObject pObj = ResourceManager.LoadResource(
          ResourceManager.ResourceType.ResourceType_UI, UIASSETS_ID.UIGeneralRewardView.ToString()) as GameObject;
        LoadUICallback(pObj, new ParamData(awardlst));
    }

    public static void Show(int itemId, int num)
    {
    }

    /// <summary>
    /// Shows the whole accumulated list, not only the entry just added.
    /// </summary>
    public static void Show(string spritename, int num)
    {
        AwardData data = new AwardData();
        data.spritename = spritename;
        data.num = num;
        m_awardlst.Add(data);
        Show(m_awardlst);
    }

    /// <summary>
    /// Show calls this directly with the resource it just loaded; a null load returns with nothing
    /// shown.
    /// </summary>
    static public void LoadUICallback(Object bundle, ParamData data)
    {
        if (null == bundle)
        {
            return;
        }

        prefabObj = bundle as GameObject;

        GameObject pObj = Instantiate(prefabObj) as GameObject;
        // Reset the local transform so the instance sits at the container's origin at unit scale,
        // whatever the prefab stored.
        pObj.transform.parent = UISceneViewBase.Insance.Container_Center;
        pObj.transform.localPosition = Vector3.zero;
        pObj.transform.localRotation = Quaternion.identity;
        pObj.transform.localScale = Vector3.one;
        List<AwardData> awardlst = data.AwardDatalist;
        pObj.GetComponent<UIGeneralRewardView>().OnShow(awardlst);
    }

    public void OnShow(List<AwardData> awardlst)
    {
        // Plain assignment replaces any earlier handler, so calling OnShow again on the same
        // instance does not stack click handlers.
        UIEventListener.Get(btn_confirm).onClick = OnBtnConfirm;
        UpdateReward(awardlst);
    }

    void OnBtnConfirm(GameObject go)
    {
        // Emptying the shared list here makes the next Show(string, int) start fresh; the resource
        // is released only after the instance is gone.
        m_awardlst.Clear();
        DestroyImmediate(this.gameObject);
        prefabObj = null;
        ResourceManager.DeleteResource(UIASSETS_ID.UIGeneralRewardView.ToString());
    }

    private void UpdateReward(List<AwardData> awardlst)
    {
        // The grid's first child is the template for extra rows, so the grid must hold at least
        // one child or GetChild(0) throws.
        _SP_Award = rewardGrid.GetChild(0).gameObject;
        GameObject obj = null;
        for (int i = 0; i < awardlst.Count; i++)
        {
            // Existing children are reused by index and clones of the template fill the rest: with
            // 2 children and 4 awards, children 0 and 1 are reused and two clones are added.
            if (rewardGrid.childCount > i)
            {
                obj = rewardGrid.GetChild(i).gameObject;
            }
            else
            {
                obj = Instantiate(_SP_Award);
            }

            obj.transform.parent = rewardGrid;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            GameOverAwardItem item = obj.GetComponent<GameOverAwardItem>();

        }

        // Reposition runs after every row is parented, so the grid also lays out the new clones.
        rewardGrid.GetComponent<UIGrid>().Reposition();
    }
}
