/*
 * Drives the car exchange window. It keeps a list of CarTable entries and an index into it; each
 * move sends the selected car id and owned count to CarsShopCtrl and asks the view to draw that
 * car's CarConvert row. Gold prices and the material flag come from outside through SetCurrCarId
 * and SetbMaterialEnough, and the exchange and sell buttons open the popup with them only while
 * the flag is set. SetData must run before the arrows, OnReceiveConvertCar or the window callback,
 * because all of them index m_CarTables. A convert reply marks the current car as owned in the
 * cached table and redraws it.
 */
using System;
using UnityEngine;

public class CarExchangeCtrl : UISingleton<CarExchangeCtrl>, ISystemCtrl
{
	/// <summary>
	/// Set only in GetUIWindowViewBase; OnSellOutSucceed and OnReceiveConvertCar do nothing while
	/// it is null.
	/// </summary>
	private UICarExchangeView m_UICarExchangeView;

	private int CurrCarId;

	private int CurrHave;

	private int CurrConvertGold;

	private int CurrSaleGold;

	private CarTable[] m_CarTables;

	/// <summary>
	/// Position of the current car in m_CarTables, kept between 0 and m_sum - 1 by SetData and the
	/// arrow handlers.
	/// </summary>
	private int m_IdIndex;

	private int m_sum;

	private stMyCar[] stMyCars;

	/// <summary>
	/// False until SetbMaterialEnough is called; it gates both the exchange and the sell popups.
	/// </summary>
	private bool bMaterialEnough;

	private bool bSaveOpen;

	public CarExchangeCtrl()
	{
		// None of the six handlers reads the object[] payload from the dispatcher.
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_exchangebtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnExchange));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_replenishbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnReplenish));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_selloutbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnSellout));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_carexchangetipbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnCarexchangetipbtn));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_leftArrowbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnLeftArrow));
		DispatcherBase<UIDispatcher, object[], string>.Instance.AddEventLisntener("UICarExchangeView_rightArrowbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnRightArrow));
	}

	private void OnRightArrow(object[] p)
	{
		// Example: with m_sum 5 and index 3, num becomes 4 and the fifth car is shown; at index 4
		// the click is ignored. OnOpenItem draws through the view, so the window must already be
		// open.
		if (this.m_IdIndex >= this.m_sum - 1)
		{
			return;
		}
		int num = this.m_IdIndex + 1;
		if (num >= this.m_sum - 1)
		{
			num = this.m_sum - 1;
		}
		this.UpdateItem(num);
		this.OnOpenItem();
	}

	private void OnLeftArrow(object[] p)
	{
		// At index 0 the click is ignored; from index 1 it moves to 0.
		if (this.m_IdIndex <= 0)
		{
			return;
		}
		int num = this.m_IdIndex - 1;
		if (num <= 0)
		{
			num = 0;
		}
		this.UpdateItem(num);
		this.OnOpenItem();
	}

	private void OnCarexchangetipbtn(object[] p)
	{
		UISingleton<TipsCtrl>.Instance.OpenTipsView(this.m_UICarExchangeView.carexchangetipbtn, 3006);
	}

	private void OnSellout(object[] p)
	{
		if (!this.bMaterialEnough)
		{
			// Message 48 is shown instead of the popup. Otherwise the popup opens in sell mode
			// (false) with CurrSaleGold.
			UISingleton<MessageCtrl>.Instance.Show(48, UIMessageType.none);
			return;
		}
		this.m_UICarExchangeView.m_CarExchangePopupbox.SetUI(this.CurrCarId, false, this.CurrSaleGold);
	}

	private void OnReplenish(object[] p)
	{
		UISingleton<MaterialShopCtrl>.Instance.OpenMaterial(MaterialType.Component);
	}

	public void OnSellOutSucceed()
	{
		if (this.m_UICarExchangeView == null)
		{
			return;
		}
		this.OnOpenItem();
	}

	public void OnReceiveConvertCar(ZalviTix.s2c_syn_convert_car msg)
	{
		if (this.m_UICarExchangeView == null)
		{
			return;
		}
		if (msg == null || msg.car == null)
		{
			return;
		}
		// Particles play for msg.car, but ownership is set on CurrCarId. UpdateItem then reads
		// have = 1 back from the table and forwards it to CarsShopCtrl before the redraw.
		this.m_UICarExchangeView.OnPlayParticleSystem(msg.car);
		this.SetConvertCar(this.CurrCarId);
		this.UpdateItem(this.m_IdIndex);
		this.OnOpenItem();
	}

	private void SetConvertCar(int carId)
	{
		// Only the first entry with a matching carId is marked; with no match the table stays
		// unchanged.
		for (int i = 0; i < this.m_CarTables.Length; i++)
		{
			if (carId == this.m_CarTables[i].carId)
			{
				this.m_CarTables[i].have = 1;
				break;
			}
		}
	}

	private void OnExchange(object[] p)
	{
		if (!this.bMaterialEnough)
		{
			// Message 49 is shown instead of the popup. Otherwise the popup opens in exchange mode
			// (true) with CurrConvertGold.
			UISingleton<MessageCtrl>.Instance.Show(49, UIMessageType.none);
			return;
		}
		this.m_UICarExchangeView.m_CarExchangePopupbox.SetUI(this.CurrCarId, true, this.CurrConvertGold);
	}

	public void SetData(int index, int have, CarTable[] _CarIds)
	{
		// An index at or past the end is ignored and the earlier state is kept. Nothing is drawn
		// here; drawing happens when the window opens.
		if (index >= _CarIds.Length)
		{
			return;
		}
		this.m_IdIndex = index;
		this.m_CarTables = _CarIds;
		this.m_sum = _CarIds.Length;
		this.UpdateItem(this.m_IdIndex);
	}

	private void UpdateItem(int index)
	{
		// Reloads CurrCarId from the table, which replaces any id set by SetCurrCarId. The gold
		// values are left as they were.
		this.CurrCarId = this.m_CarTables[index].carId;
		this.CurrHave = this.m_CarTables[index].have;
		this.m_IdIndex = index;
		UISingleton<CarsShopCtrl>.Instance.SetCurrCarId(this.CurrCarId, this.CurrHave);
	}

	public void OpenView(UIASSETS_ID type)
	{
		UISingleton<UIViewUtil>.Instance.OpenWindow(type, new Action<UnityEngine.GameObject>(this.GetUIWindowViewBase));
	}

	private void GetUIWindowViewBase(UnityEngine.GameObject obj)
	{
		// Callback from OpenWindow. It stores the view and then draws whatever car UpdateItem last
		// selected.
		this.m_UICarExchangeView = obj.GetComponent<UICarExchangeView>();
		this.OnOpenItem();
	}

	private void OnOpenItem()
	{
		CarConvert item = SingletonTable<CarConvertManager>.Instance.GetItem(this.CurrCarId);
		// The struct pairs the owned count with the convert row, so the view gets both in one
		// call.
		CarExchangeCtrl.OwnCarShop ownCarShop = default(CarExchangeCtrl.OwnCarShop);
		ownCarShop.have = this.CurrHave;
		ownCarShop.data = item;
		this.m_UICarExchangeView.OnCatItem(this.CurrCarId, ownCarShop);
	}

	public void SetbMaterialEnough(bool active)
	{
		this.bMaterialEnough = active;
	}

	public void SetCurrCarId(int _carId, int convertGold, int saleGold)
	{
		// Overwrites CurrCarId. The two gold values are the ones later passed to the exchange and
		// sell popups.
		this.CurrCarId = _carId;
		this.CurrConvertGold = convertGold;
		this.CurrSaleGold = saleGold;
	}

	public int GetMaterial(int materialId)
	{
		// Reads the current player's count for one material id through CoreGame.
		return CoreGame.Instance.ClientPlayerInstance.GetSingleMaterialCount(materialId);
	}

	public void SetEmpty()
	{
	}

	/// <summary>
	/// The listeners added in the constructor, arrow buttons included, are removed here.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_exchangebtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnExchange));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_replenishbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnReplenish));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_selloutbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnSellout));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_carexchangetipbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnCarexchangetipbtn));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_leftArrowbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnLeftArrow));
		DispatcherBase<UIDispatcher, object[], string>.Instance.RemoveEventListener("UICarExchangeView_rightArrowbtn", new DispatcherBase<UIDispatcher, object[], string>.OnActionHandler(this.OnRightArrow));
	}

	/// <summary>
	/// Value handed to the view's OnCatItem: have is the owned count from CarTable and data is the
	/// CarConvert row for the car.
	/// </summary>
	public struct OwnCarShop
	{
		public int have;

		public CarConvert data;
	}

	private enum performance
	{
		none,
		power,
		blood,
		balance
	}
}
