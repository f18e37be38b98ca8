/*
 * Runs the car park window, which has two tabs: every shop car and the player's owned cars.
 * SetData caches the server list, and opening the window runs RefreshCarData. That builds
 * CarparShopDataDic keyed by carid and MyShopDataDic from entries with have == 1, binds the pooled
 * CarparkpanellItem views in sorted order, and hooks OnUpdateItem so scrolled items rebind.
 * _CarparkpanellItems maps each carid to the item showing it, so buy and go-battle replies can
 * refresh that item and patch both dictionaries. m_CurType records the active tab; it picks the
 * list OnUpdateItem sorts and makes a click on the active tab do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarParkCtrl : UISingleton<CarParkCtrl>, ISystemCtrl
{
	public UICarparkView m_UICarparkView;

	/// <summary>
	/// Set at the end of RefreshCarData and RefreshMeCarData.
	/// </summary>
	private CurType m_CurType;

	/// <summary>
	/// Read only when the window opens, in GetUIWindowViewBase.
	/// </summary>
	private shopdata[] _shopdatas;

	public Dictionary<int, shopdata> MyShopDataDic = new Dictionary<int, shopdata>();

	public Dictionary<int, shopdata> CarparShopDataDic = new Dictionary<int, shopdata>();

	/// <summary>
	/// carid mapped to the pooled item now showing that car. UpdateItem rebuilds it and
	/// OnUpdateItem remaps it as items are recycled.
	/// </summary>
	public Dictionary<int, CarparkpanellItem> _CarparkpanellItems = new Dictionary<int, CarparkpanellItem>();

	/// <summary>
	/// Last sorted list built by OnUpdateItem, indexed there by realIndex.
	/// </summary>
	private List<shopdata> _shopdataList = new List<shopdata>();

	public CarParkCtrl()
	{
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarparkpanel_Btn_shop", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.CarParkShop));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarparkpanel_Btn_meCatpark", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.CarParkMeCarPark));
	}

	public void CloseView()
	{
		if (this.m_UICarparkView == null)
		{
			return;
		}
		this.m_UICarparkView.CloseSecondLevelUI();
	}

	private void CarParkShop(object[] p)
	{
		if (this.m_CurType == CurType.shopCar)
		{
			return;
		}
		// The shop tab sends a shop-info request rather than reading the cached dictionary; the
		// scroll position is reset right away.
		ZalviTix.NetRequest.Send_GetShopinfo_Msg();
		this.m_UICarparkView.m_ScrollVIew.ResetPosition();
	}

	private void CarParkMeCarPark(object[] p)
	{
		if (this.m_CurType == CurType.MeCar)
		{
			return;
		}
		// The owned tab is rebuilt from the cached MyShopDataDic with no request.
		this.RefreshMeCarData(this.MyShopDataDic.Values.ToList<shopdata>());
		this.m_UICarparkView.m_ScrollVIew.ResetPosition();
	}

	private void UpdateBuyAndBattle(shopdata _shopdata)
	{
		// A shop entry is replaced only if its carid is already known. The owned entry is always
		// added or replaced, so any car passed here joins the owned tab whatever its have value
		// is.
		if (this.CarparShopDataDic.ContainsKey(_shopdata.carid))
		{
			this.CarparShopDataDic[_shopdata.carid] = _shopdata;
		}
		if (this.MyShopDataDic.ContainsKey(_shopdata.carid))
		{
			this.MyShopDataDic[_shopdata.carid] = _shopdata;
		}
		else
		{
			this.MyShopDataDic.Add(_shopdata.carid, _shopdata);
		}
	}

	/// <summary>
	/// Both dictionaries are rebuilt from scratch. A duplicate carid keeps its first entry in both
	/// dictionaries.
	/// </summary>
	public void RefreshCarData(shopdata[] lst)
	{
		if (lst == null)
		{
			return;
		}
		// The button states mark the shop tab as active.
		this.m_UICarparkView.Btn_shop.SetActive(false);
		this.m_UICarparkView.Btn_shopno.SetActive(true);
		this.m_UICarparkView.Btn_meCatpark.SetActive(true);
		this.m_UICarparkView.Btn_meCatparkno.SetActive(false);
		if (this.CarparShopDataDic != null)
		{
			this.CarparShopDataDic.Clear();
			this.CarparShopDataDic = null;
		}
		this.CarparShopDataDic = new Dictionary<int, shopdata>();
		if (this.MyShopDataDic != null)
		{
			this.MyShopDataDic.Clear();
			this.MyShopDataDic = null;
		}
		this.MyShopDataDic = new Dictionary<int, shopdata>();
		for (int i = 0; i < lst.Length; i++)
		{
			if (!this.CarparShopDataDic.ContainsKey(lst[i].carid))
			{
				this.CarparShopDataDic.Add(lst[i].carid, lst[i]);
			}
			if (lst[i].have == 1 && !this.MyShopDataDic.ContainsKey(lst[i].carid))
			{
				this.MyShopDataDic.Add(lst[i].carid, lst[i]);
			}
		}
		// maxIndex is taken from the distinct shop cars, so the scroll range covers every shop car
		// even when there are fewer pooled items.
		this.UpdateItem(this.sortShopdata(this.CarparShopDataDic.Values.ToList<shopdata>()));
		this.m_UICarparkView.m_UIWrapContent.minIndex = 0;
		this.m_UICarparkView.m_UIWrapContent.maxIndex = this.CarparShopDataDic.Count - 1;
		this.m_UICarparkView.m_UIWrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(this.OnUpdateItem);
		this.m_CurType = CurType.shopCar;
	}

	public void RefreshMeCarData(List<shopdata> lst)
	{
		if (lst == null)
		{
			return;
		}
		this.m_UICarparkView.Btn_shop.SetActive(true);
		this.m_UICarparkView.Btn_shopno.SetActive(false);
		this.m_UICarparkView.Btn_meCatpark.SetActive(false);
		this.m_UICarparkView.Btn_meCatparkno.SetActive(true);
		for (int i = 0; i < lst.Count; i++)
		{
			// int.MaxValue is replaced with -1, so these cars come after all non-negative seconds
			// in the descending sortShopdataTime; seconds 30, int.MaxValue, 5 end up as 30, 5, -1.
			// shopdata is a class here, so the change also shows in MyShopDataDic.
			if (lst[i].second == 2147483647)
			{
				lst[i].second = -1;
			}
		}
		this.UpdateItem(this.sortShopdataTime(lst));
		this.m_UICarparkView.m_UIWrapContent.minIndex = 0;
		// onInitializeItem is not set here. The OnUpdateItem handler set by RefreshCarData stays
		// hooked and branches on m_CurType.
		this.m_UICarparkView.m_UIWrapContent.maxIndex = lst.Count - 1;
		this.m_CurType = CurType.MeCar;
	}

	public void BuySucceed(shopdata shop)
	{
		// Only a car that currently has a bound item is redrawn; the dictionaries are updated
		// either way.
		if (this._CarparkpanellItems.ContainsKey(shop.carid))
		{
			this._CarparkpanellItems[shop.carid].Init(shop, new CarparkpanellItem.CarInfoCallback(this.infoCallBack));
		}
		this.UpdateBuyAndBattle(shop);
		ClientLog.Instance.Log(string.Format("购买{0}成功", shop.carid.ToString()));
	}

	public void GobattleSucceed(shopdata[] shop)
	{
		// Each entry is handled like a purchase, but a log line is written only for cartype 1.
		for (int i = 0; i < shop.Length; i++)
		{
			if (this._CarparkpanellItems.ContainsKey(shop[i].carid))
			{
				this._CarparkpanellItems[shop[i].carid].Init(shop[i], new CarparkpanellItem.CarInfoCallback(this.infoCallBack));
			}
			this.UpdateBuyAndBattle(shop[i]);
			if (shop[i].cartype == 1)
			{
				ClientLog.Instance.Log(string.Format("{0}出战成功", shop[i].carid.ToString()));
			}
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarparkpanel_Btn_shop", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.CarParkShop));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarparkpanel_Btn_meCatpark", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.CarParkMeCarPark));
	}

	public void SetData(shopdata[] shopdatas)
	{
		this._shopdatas = shopdatas;
	}

	public void OpenView(UIASSETS_ID type)
	{
		UISingleton<UIViewUtil>.Instance.OpenWindow(type, new Action<UnityEngine.GameObject>(this.GetUIWindowViewBase));
	}

	public void GetUIWindowViewBase(UnityEngine.GameObject obj)
	{
		this.m_UICarparkView = obj.GetComponent<UICarparkView>();
		this.RefreshCarData(this._shopdatas);
	}

	/// <summary>
	/// The pooled items are filled in order. When there are more items than cars, the leftover ones
	/// are hidden until a later call needs them again.
	/// </summary>
	private void UpdateItem(List<shopdata> _shopdatas)
	{
		// Order and scroll position are reset first, so pooled item i receives list entry i.
		this.m_UICarparkView.m_UIWrapContent.SortAlphabetically();
		this.m_UICarparkView.m_ScrollVIew.ResetPosition();
		if (this._CarparkpanellItems != null)
		{
			this._CarparkpanellItems.Clear();
			this._CarparkpanellItems = null;
		}
		this._CarparkpanellItems = new Dictionary<int, CarparkpanellItem>();
		// With more cars than items, only the first Count cars are bound here. OnUpdateItem binds
		// the rest as the list scrolls.
		if (_shopdatas.Count >= this.m_UICarparkView.CarparkpanellItems.Count)
		{
			for (int i = 0; i < this.m_UICarparkView.CarparkpanellItems.Count; i++)
			{
				this.m_UICarparkView.CarparkpanellItems[i].gameObject.SetActive(true);
				this.m_UICarparkView.CarparkpanellItems[i].Init(_shopdatas[i], new CarparkpanellItem.CarInfoCallback(this.infoCallBack));
				this._CarparkpanellItems.Add(_shopdatas[i].carid, this.m_UICarparkView.CarparkpanellItems[i]);
			}
		}
		else
		{
			for (int j = 0; j < _shopdatas.Count; j++)
			{
				this.m_UICarparkView.CarparkpanellItems[j].gameObject.SetActive(true);
				this.m_UICarparkView.CarparkpanellItems[j].Init(_shopdatas[j], new CarparkpanellItem.CarInfoCallback(this.infoCallBack));
				this._CarparkpanellItems.Add(_shopdatas[j].carid, this.m_UICarparkView.CarparkpanellItems[j]);
			}
			for (int k = _shopdatas.Count; k < this.m_UICarparkView.CarparkpanellItems.Count; k++)
			{
				this.m_UICarparkView.CarparkpanellItems[k].gameObject.SetActive(false);
			}
		}
	}

	private void OnUpdateItem(UnityEngine.GameObject go, int wrapIndex, int realIndex)
	{
		// Items hidden by UpdateItem are skipped.
		if (!go.activeSelf)
		{
			return;
		}
		CarparkpanellItem component = go.GetComponent<CarparkpanellItem>();
		// The whole list is re-sorted on every callback so realIndex uses the same order as
		// UpdateItem. Example: carids 7, 3, 5 sort to 3, 5, 7, and realIndex 2 binds car 7.
		if (this.m_CurType == CurType.MeCar)
		{
			this._shopdataList = this.sortShopdataTime(this.MyShopDataDic.Values.ToList<shopdata>());
		}
		else if (this.m_CurType == CurType.shopCar)
		{
			this._shopdataList = this.sortShopdata(this.CarparShopDataDic.Values.ToList<shopdata>());
		}
		if (this._shopdataList == null || this._shopdataList.Count <= 0)
		{
			return;
		}
		// Any car this item is mapped under is removed before realIndex is added, so a recycled
		// item is not left mapped under the car it showed before.
		foreach (int oldCarid in this._CarparkpanellItems.Where(kv => kv.Value == component).Select(kv => kv.Key).ToList<int>())
		{
			this._CarparkpanellItems.Remove(oldCarid);
		}
		// A realIndex past the end of the list leaves the item unbound; it has already been
		// unmapped above.
		if (this._shopdataList.Count > realIndex)
		{
			if (!this._CarparkpanellItems.ContainsKey(this._shopdataList[realIndex].carid))
			{
				this._CarparkpanellItems.Add(this._shopdataList[realIndex].carid, component);
			}
			if (this._shopdataList[realIndex] != null)
			{
				component.Init(this._shopdataList[realIndex], new CarparkpanellItem.CarInfoCallback(this.infoCallBack));
			}
		}
	}

	private void infoCallBack(ParamData _paramData)
	{
		// iParam is used as a ShopData id, its carID selects the attribute row, and the
		// comma-separated skills string is split for the info panel.
		ShopData item = SingletonTable<ShopDataManager>.Instance.GetItem(_paramData.iParam);
		BumperCarAttribute item2 = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(item.carID);
		string[] skill = item2.skills.Split(new char[]
		{
			','
		});
		this.m_UICarparkView.carinfo.gameObject.SetActive(true);
		this.m_UICarparkView.CarinfoAnimation.Play("UICarparkpanelCarinfo");
		this.m_UICarparkView.carinfo.SetInfo(skill);
	}

	private List<shopdata> sortShopdataTime(List<shopdata> _ints)
	{
		// Sorts the list in place by second, from high to low, and returns the same list. It
		// compares each position with every later one. Example: 5, 30, -1 becomes 30, 5, -1 after
		// i = 0 swaps 5 and 30.
		List<shopdata> list = _ints;
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i; j < list.Count; j++)
			{
				if (list[i].second < list[j].second)
				{
					shopdata value = list[i];
					list[i] = list[j];
					list[j] = value;
				}
			}
		}
		return list;
	}

	private List<shopdata> sortShopdata(List<shopdata> _ints)
	{
		// Sorts in place by ascending carid. Example: 7, 3, 5 becomes 3, 7, 5 after i = 0 swaps 7
		// and 3, then 3, 5, 7 after i = 1 swaps 7 and 5.
		List<shopdata> list = _ints;
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = i; j < list.Count; j++)
			{
				if (list[i].carid > list[j].carid)
				{
					shopdata value = list[i];
					list[i] = list[j];
					list[j] = value;
				}
			}
		}
		return list;
	}

	public void Destroy()
	{
		// Clears and nulls every cached collection. The dispatcher listeners are removed only by
		// Dispose.
		if (this._shopdataList != null)
		{
			this._shopdataList.Clear();
			this._shopdataList = null;
		}
		if (this.MyShopDataDic != null)
		{
			this.MyShopDataDic.Clear();
			this.MyShopDataDic = null;
		}
		if (this.CarparShopDataDic != null)
		{
			this.CarparShopDataDic.Clear();
			this.CarparShopDataDic = null;
		}
		if (this._CarparkpanellItems != null)
		{
			this._CarparkpanellItems.Clear();
			this._CarparkpanellItems = null;
		}
	}
}
