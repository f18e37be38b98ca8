/*
 * Shows a car model for one cell of a horizontally scrolled carousel. Init starts an asynchronous
 * load of the car asset whenever the id changes. The load callback places the model under
 * showmodelroot and may start a second load that attaches a rider model. Each frame, Update
 * measures how far the cell is from the carousel center and scales the model up as it nears the
 * center. When the cell enters the central band, Update reports the car id and index once through
 * the Init callback and tells DragCarModel where to settle.
 */
using UnityEngine;
using System;

public class CarShopShowModelItem : MonoBehaviour
{
    public Action OnLoadCallBack;
    [SerializeField]
    private DragCarModel m_DragCarModel;
    [SerializeField]
    public GameObject showmodelroot;
    [HideInInspector]
    public GameObject _CarObj;
    private float cellWidth = 100.0f;
    private float size = 150;
    private float centerx;
    /// <summary>
    /// Receives the car id and child index when this cell reaches the center.
    /// </summary>
    private Action<int, int> CallBack;
    private Vector3 localPosition = Vector3.zero;
    [SerializeField]
    private GameObject effect_ui_cheliangzhanshi;
    private float itemx;
    private float pos_x;
    private float targetx;
    void Update()
    {
        if (_CarObj == null) return;
        if (Time.time < _time) return;

        // Horizontal offset of this cell from the center: the parent's local x plus the cell's
        // local x.
        itemx = this.transform.parent.localPosition.x + this.transform.localPosition.x;

        // The central band extends 40% of cellWidth on each side, exclusive; e.g. with cellWidth
        // 100 it is -40 to 40 without the ends.
        if (itemx > -cellWidth * 0.4f && itemx < cellWidth * 0.4f)
        {
            if (CallBack != null && bCellWidth)
            {
                // This target puts the cell at the center; e.g. index 2 with cellWidth 100 gives
                // -200.
                targetx = -childIndex * cellWidth;
                m_DragCarModel.GetReceivePosition(targetx);

                if (effect_ui_cheliangzhanshi != null)
                {
                    effect_ui_cheliangzhanshi.SetActive(true);
                }

                CallBack(CarId, childIndex);

                // bCellWidth makes the callback fire once per entry into the band; leaving the
                // band re-arms it.
                bCellWidth = false;
            }
        }
        else
        {
            if (effect_ui_cheliangzhanshi != null && effect_ui_cheliangzhanshi.activeInHierarchy)
            {
                effect_ui_cheliangzhanshi.SetActive(false);
            }
            bCellWidth = true;
        }

        float value = (cellWidth - Mathf.Abs(itemx));
        if (value <= 0)
        {
            value = 0;
        }

        // Scale runs from 1.5 at the center down to 1 at one cellWidth or more away; e.g.
        // cellWidth 100 and x 30 give 70 / 100 * 0.5 + 1 = 1.35.
        float k = value / cellWidth * 0.5f + 1.0f;

        _CarObj.transform.localScale = Vector3.one * (k);
    }
    private int CarId = 0;
    /// <summary>
    /// Update does nothing until this time, which Init sets 0.2 seconds ahead.
    /// </summary>
    private float _time = 0f;
    /// <summary>
    /// ParamData of the latest load. Callbacks carrying any other instance are ignored, so an older
    /// load that finishes late does not replace the newer car.
    /// </summary>
    private ParamData m_PendingCarParam;
    private bool bCellWidth;
    private int childIndex;
    public void OnChildIndex(int _childIndex)
    {
        childIndex = _childIndex;
    }
    public void SetLoadCallBack(Action _OnLoadCallBack)
    {
        OnLoadCallBack = _OnLoadCallBack;
    }
    public void Init(int carId, float _cellWidth, Action<int, int> _CallBack)
    {
        _time = (float)Time.time + 0.2f;
        bCellWidth = true;
        CallBack = _CallBack;

        cellWidth = _cellWidth;
        size = cellWidth * 3 * 0.5f;

        // Only a different id reloads; the same id keeps the current model. CarId starts at 0, so
        // a first Init with 0 loads nothing.
        if (CarId != carId)
        {
            if (_CarObj != null)
            {
                GameObject.Destroy(_CarObj);
            }
            m_PendingCarParam = null;

            BumperCarAttribute config = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(carId);
            if (config != null)
            {
                m_PendingCarParam = new ParamData(config.role);
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, config.resource_name, new LoadAssetCallBack(LoadCarAssetCallBack), m_PendingCarParam);
            }
        }
        CarId = carId;

    }
    /// <summary>
    /// 资源加载的回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param> 
    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (showmodelroot == null)
            return;
        if (null == asset)
            return;
        if (param != m_PendingCarParam)
            return;
        if (_CarObj != null)
            GameObject.Destroy(_CarObj);
        _CarObj = GameObject.Instantiate(asset) as GameObject;
        _CarObj.transform.parent = showmodelroot.transform;
        _CarObj.transform.localPosition = Vector3.zero;
        _CarObj.transform.localRotation = Quaternion.identity;
        _CarObj.transform.localScale = Vector3.one;

        // The Rigidbody is removed so that physics does not move the display model.
        if (_CarObj.GetComponent<Rigidbody>() != null)
        {
            Destroy(_CarObj.GetComponent<Rigidbody>());
        }
        // The iParam of the pending ParamData is passed on as the fitting id.
        Setequipment(param.iParam);
    }

    public void Setequipment(int resID)
    {
        FittingData itemdata = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (itemdata == null)
        {
            return;
        }
        // Only fitting type 1 loads a role model; other types add nothing.
        if (itemdata.type == 1)
        {
            if (itemdata != null)
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, itemdata.modename, new LoadAssetCallBack(LoadCharacterAssetCallBack), new ParamData(resID));
        }
    }
    /// <summary>
    /// 资源加载的回调
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="param"></param> 
    private void LoadCharacterAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (showmodelroot == null)
            return;
        if (null == asset)
            return;

        // If the car model is gone by the time the load finishes, no rider is created.
        if (_CarObj == null)
            return;
        GameObject go = GameObject.Instantiate(asset) as GameObject;
        // The rider is attached under the car's child named renwu.
        go.transform.parent = _CarObj.transform.Find("renwu");
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

}
