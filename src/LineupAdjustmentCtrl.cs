/*
 * Keeps the copy-level lineup of up to three cars and turns lineup requests from the UI into
 * network requests. OpenView asks the window utility to open the view, and once it has loaded,
 * GetUIWindowViewBase caches the view and fills it with the owned cars and the current lineup.
 * ToBattle and ExitToBattle read the lineup cached by UpdateLineupAdjustmentMyItem, so that method
 * must have run with a non-null lineup first. Changes go out through NetRequest, and the cached
 * lineup is not edited here.
 */
using ZalviTix;
using System.Linq;
using UnityEngine;

public class LineupAdjustmentCtrl : UISingleton<LineupAdjustmentCtrl>, ISystemCtrl
{

    private UILineupAdjustmentView m_UILineupAdjustmentView;

    private s2c_copylevel_cars _cCopylevelCars;

    public int battleCarID;

    public bool bBattle;
    public void OpenView(UIASSETS_ID type)
    {
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }
    /// <summary>
    /// Callback that receives the loaded window object. It caches the view component and fills it
    /// at once.
    /// </summary>
    private void GetUIWindowViewBase(GameObject obj)
    {
        m_UILineupAdjustmentView = obj.GetComponent<UILineupAdjustmentView>();
        UpdateLineupAdjustmentMyItem();
    }

    public void UpdateLineupAdjustmentMyItem()
    {
        // Returns before refreshing the cache when the view is not open, so _cCopylevelCars keeps
        // whatever it held before.
        if (m_UILineupAdjustmentView == null) return;
        _cCopylevelCars = CoreGame.Instance.ClientPlayerInstance.GetcCopylevelCars();
        if (_cCopylevelCars == null)
            return;
        stMyCar[] cars = CoreGame.Instance.ClientPlayerInstance.GetAllCars().Values.ToArray();
        m_UILineupAdjustmentView.SetUI(cars, _cCopylevelCars);
    }

    void UpdateAllCars()
    {

    }

    /// <summary>
    /// Clears the last added car and its flag when the window closes.
    /// </summary>
    public void BeforeClose()
    {
        battleCarID = 0;
        bBattle = false;
    }

    /// <summary>
    /// Puts carID into the first empty slot, checking car1, car2, then car3, where 0 means empty.
    /// Nothing is sent if the car is already in any slot or if all three slots are full. For
    /// example, lineup (7, 0, 9) with carID 4 sends (7, 4, 9).
    /// </summary>
    public void ToBattle(int carID)
    {
        if(_cCopylevelCars.car1 == carID
            || _cCopylevelCars.car2 == carID
            || _cCopylevelCars.car3 == carID)
        {
            return;
        }
        
        if (_cCopylevelCars.car1 == 0)
        {
            NetRequest.Send_CpyLevel_Cars(carID, _cCopylevelCars.car2, _cCopylevelCars.car3);
            battleCarID = carID;
            bBattle = true;
        }
        else if(_cCopylevelCars.car2 == 0)
        {
            NetRequest.Send_CpyLevel_Cars(_cCopylevelCars.car1, carID, _cCopylevelCars.car3);
            battleCarID = carID;
            bBattle = true;
        }
        else if(_cCopylevelCars.car3 == 0)
        {
            NetRequest.Send_CpyLevel_Cars(_cCopylevelCars.car1, _cCopylevelCars.car2, carID);
            battleCarID = carID;
            bBattle = true;
        }
        else
        {

        }
    }

    /// <summary>
    /// Sends the lineup with 0 in the first slot that holds carID. If carID is in no slot, nothing
    /// is sent, and battleCarID is left as it was in every case.
    /// </summary>
    public void ExitToBattle(int carID)
    {
        if (_cCopylevelCars.car1 == carID)
        {
            bBattle = false;
            NetRequest.Send_CpyLevel_Cars(0, _cCopylevelCars.car2, _cCopylevelCars.car3);
        }
        else if (_cCopylevelCars.car2 == carID)
        {
            bBattle = false;
            NetRequest.Send_CpyLevel_Cars(_cCopylevelCars.car1, 0, _cCopylevelCars.car3);
        }
        else if (_cCopylevelCars.car3 == carID)
        {
            bBattle = false;
            NetRequest.Send_CpyLevel_Cars(_cCopylevelCars.car1, _cCopylevelCars.car2, 0);
        }
    }

}
