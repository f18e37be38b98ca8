/*
 * Shows a reward panel. Init gives each reward id to the item at the same position and opens the
 * panel. The cancel button closes it, sets both shop cat animations back to Catilde and refreshes
 * the currency display.
 */
using System.Collections.Generic;
using UnityEngine;

public class LuckyReward : MonoBehaviour
{
    public GameObject BtnCananl;

    [SerializeField]
    List<LuckyRewardItem> itemlist = new List<LuckyRewardItem>();
    void Awake()
    {
        UIEventListener.Get(BtnCananl).onClick = ExitClick;
    }
    void ExitClick(GameObject go)
    {
        if (UISingleton<MaterialShopCtrl>.Instance.m_UIMaterialShopView == null)
            return;
        gameObject.SetActive(false);
        UISingleton<MaterialShopCtrl>.Instance.m_UIMaterialShopView.matleft.SetCat(CatType.Catilde);
        UISingleton<MaterialShopCtrl>.Instance.m_UIMaterialShopView.matRight.SetCat(CatType.Catilde);
        UISingleton<CurrencyResCtrl>.Instance.RefreshNum();
    }

    public void Init(int[] items)
    {

        for (int i = 0; i < items.Length; i++)
        {

            // items must not be longer than itemlist. Passing i staggers the reveals: item 0
            // starts at once and item 2 after two seconds.
            itemlist[i].Init(items[i], i);
        }
        this.gameObject.SetActive(true);
    }
}
