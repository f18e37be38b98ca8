/*
 * Drives the 3D car preview in the parts shop: SetInit loads the car model for a stMyCar, and the
 * car's load callback finds an anchor child for each part slot and then equips the car's fittings.
 * Setequipment maps a fitting's type to one of six PartsShopCarModeInfo slots, removes that slot's
 * old model and loads the new asset asynchronously. Each load callback instantiates the model
 * under the slot's anchor, moves every node to the UI layer and shows the part's icon on the view.
 * The headdress anchor is a bone on the character model, so the headdress, always the last
 * fitting, is equipped only after the character has loaded. The preview turns by dragging, and
 * turns on its own once dragging has stopped for a second.
 */
using UnityEngine;

public class PartsShopCarModeCtrl
{
    /// <summary>
    /// The instantiated car model, or null before the first car load completes and after
    /// DestoryCurrCarObj.
    /// </summary>
    public GameObject CurrCarObj;
    public stMyCar currstMyCar;
    /// <summary>
    /// Its first child is the node that dragging and auto-rotation turn, and the car model is
    /// parented under that child, so it turns with it.
    /// </summary>
    public GameObject m_CarRoot;
    public PartsShopCtrl m_PartsShopCtrl;
    /// <summary>
    /// One slot per part kind, each holding its anchor object (ObjPoint), the current model and the
    /// id of the fitting shown; an id of 0 means the slot is empty.
    /// </summary>
    public PartsShopCarModeInfo Character;
    public PartsShopCarModeInfo Engine;
    public PartsShopCarModeInfo Balloon;
    public PartsShopCarModeInfo Accelerate;
    public PartsShopCarModeInfo Decorate;
    public PartsShopCarModeInfo Headdress;
    /// <summary>
    /// Time after which auto-rotation resumes; it starts at 0, so the model turns on its own from
    /// the first Update until the first drag.
    /// </summary>
    private float _autoTime;
    /// <summary>
    /// Set by Update just before it calls OnAutoRotation, and cleared by a drag.
    /// </summary>
    private bool bAutoRotation;

    /// <summary>
    /// The slot fields have no initializers, so each null check passes here and every slot starts
    /// as a fresh, empty PartsShopCarModeInfo with no anchor.
    /// </summary>
    public PartsShopCarModeCtrl(PartsShopCtrl _partsShopCtrl)
    {
        m_PartsShopCtrl = _partsShopCtrl;
        m_CarRoot = _partsShopCtrl.m_UIPartsShopView.m_CarRoot;
        if (Character == null)
        {
            Character = new PartsShopCarModeInfo();
        }
        if (Engine == null)
        {
            Engine = new PartsShopCarModeInfo();
        }
        if (Balloon == null)
        {
            Balloon = new PartsShopCarModeInfo();
        }
        if (Accelerate == null)
        {
            Accelerate = new PartsShopCarModeInfo();
        }
        if (Decorate == null)
        {
            Decorate = new PartsShopCarModeInfo();
        }
        if (Headdress == null)
        {
            Headdress = new PartsShopCarModeInfo();
        }
    }

    /// <summary>
    /// Tears down the old car and all its parts at once, then starts the async car load. Nothing is
    /// loaded when the car id has no attribute row or its role has no fitting row, so the preview
    /// stays empty.
    /// </summary>
    public void SetInit(stMyCar _cardata)
    {
        currstMyCar = _cardata;
        DestoryCurrCarObj();
        BumperCarAttribute item = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(currstMyCar.carid);
        FittingData roleData = (item != null) ? SingletonTable<FittingDataManager>.Instance.GetItem(item.role) : null;
        if ((item != null) && (roleData != null))
        {
            // The ParamData built from the role is passed along but LoadCarAssetCallBack does not
            // read it; the role's fitting reaches the preview only through the car's fittings
            // list.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, item.resource_name, new LoadAssetCallBack(LoadCarAssetCallBack), new ParamData(roleData.role));
        }
    }

    /// <summary>
    /// Re-reads the root from the view, so a root that the view assigns or replaces after
    /// construction is picked up.
    /// </summary>
    public void OnStart()
    {
        m_CarRoot = m_PartsShopCtrl.m_UIPartsShopView.m_CarRoot;
    }

    /// <summary>
    /// Turns the model about its local Y axis by half the horizontal drag; for example a drag of 40
    /// pixels to the right lowers the yaw by 20 degrees. Auto-rotation is held off until one second
    /// after the latest drag event.
    /// </summary>
    public void OnDragCarModel(GameObject go, Vector2 delta)
    {
        float num = delta.x * 0.5f;
        Vector3 euler = new Vector3(m_CarRoot.transform.GetChild(0).localEulerAngles.x, m_CarRoot.transform.GetChild(0).localEulerAngles.y - num, m_CarRoot.transform.GetChild(0).localEulerAngles.z);
        Quaternion quaternion = Quaternion.Euler(euler);
        m_CarRoot.transform.GetChild(0).localRotation = quaternion;
        this._autoTime = Time.time + 1f;
        this.bAutoRotation = false;
    }

    /// <summary>
    /// Must be called once per frame by the owner. After the idle second has passed it turns the
    /// model every frame until the next drag.
    /// </summary>
    public void Update()
    {
        if (Time.time > this._autoTime)
        {
            this.bAutoRotation = true;
            this.OnAutoRotation();
        }
    }

    /// <summary>
    /// Turns at 22 degrees per second regardless of frame rate; at 60 frames per second a frame
    /// adds about 0.37 degrees.
    /// </summary>
    private void OnAutoRotation()
    {
        if (this.bAutoRotation)
        {
            Vector3 euler = new Vector3(m_CarRoot.transform.GetChild(0).localEulerAngles.x, m_CarRoot.transform.GetChild(0).localEulerAngles.y - (Time.deltaTime * 22f), m_CarRoot.transform.GetChild(0).localEulerAngles.z);
            Quaternion quaternion = Quaternion.Euler(euler);
            m_CarRoot.transform.GetChild(0).localRotation = quaternion;
        }
    }

    /// <summary>
    /// Re-equips the fittings of an updated car without reloading the car model or, in the first
    /// step, the character.
    /// </summary>
    public void Refresh(stMyCar _stMyCar)
    {
        currstMyCar = _stMyCar;
        InitCurr(true);
    }

    /// <summary>
    /// Removes the model for a fitting's slot; an unknown id does nothing, and type 1 has no branch
    /// here, so the character is never removed this way.
    /// </summary>
    public void Unloadequipment(int resID)
    {
        FittingData item = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (item != null)
        {
            if (item.type == 3)
            {
                DestoryBalloon();
            }
            else if (item.type == 2)
            {
                DestoryEngine();
            }
            else if (item.type == 4)
            {
                DestoryAccelerate();
            }
            else if (item.type == 5)
            {
                DestoryDecorate();
            }
            else if (item.type == 6)
            {
                DestoryHeaddress();
            }
        }
    }

    /// <summary>
    /// Fitting types map to slots as follows: 1 character, 2 engine, 3 balloon, 4 accelerate, 5
    /// decorate, 6 headdress; any other type, or an id with no row, does nothing. Engine and
    /// accelerate load the effect_ui asset as an effect, the rest load modename.
    /// </summary>
    public void Setequipment(int resID)
    {
        FittingData item = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (item != null)
        {
            if (item.type == 3)
            {
                // Equipping the id already shown skips both the destroy and the reload, which
                // Refresh relies on to keep the current character.
                if (Balloon.CurResID != resID)
                {
                    DestoryBalloon();
                    // Loading is asynchronous. The old part is gone right away, and the new one
                    // appears only when the callback runs. The callback does not check that this
                    // id is still the one wanted: with two quick fits, the one loaded last stays.
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, item.modename, new LoadAssetCallBack(LoadBalloonAssetCallBack), new ParamData(item));
                }
            }
            else if (item.type == 1)
            {
                if (Character.CurResID != resID)
                {
                    DestoryCharacter();
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, item.modename, new LoadAssetCallBack(LoadCharacterAssetCallBack), new ParamData(item));
                }
            }
            else if (item.type == 2)
            {
                if (Engine.CurResID != resID)
                {
                    DestoryEngine();
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, item.effect_ui, new LoadAssetCallBack(LoadEngineAssetCallBack), new ParamData(item));
                }
            }
            else if (item.type == 4)
            {
                if (Accelerate.CurResID != resID)
                {
                    DestoryAccelerate();
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, item.effect_ui, new LoadAssetCallBack(LoadAccelerateAssetCallBack), new ParamData(item));
                }
            }
            else if (item.type == 5)
            {
                if (Decorate.CurResID != resID)
                {
                    DestoryDecorate();
                    AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, item.modename, new LoadAssetCallBack(LoadDecorateAssetCallBack), new ParamData(item));
                }
            }
            else if (item.type == 6)
            {
                // Unlike the other kinds there is no same-id check, so a headdress is always
                // destroyed and loaded again.
                DestoryHeaddress();
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, item.modename, new LoadAssetCallBack(LoadHeaddressAssetCallBack), new ParamData(item));
            }
        }
    }

    /// <summary>
    /// Does nothing until a character has loaded, since only then is the headdress anchor set; a
    /// null asset leaves the slot empty.
    /// </summary>
    private void LoadHeaddressAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Headdress != null) && (this.Headdress.ObjPoint != null))
        {
            if (null != asset)
            {
                // Clears any model placed in the slot since the load was requested, so the slot
                // never holds two models.
                this.DestoryHeaddress();
                this.Headdress.CurResID = param._FittingData.id;
                this.Headdress.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Headdress.CurGameObject.transform.parent = this.Headdress.ObjPoint.transform;
                this.Headdress.CurGameObject.transform.localPosition = Vector3.zero;
                this.Headdress.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Headdress.CurGameObject.transform.localScale = Vector3.one;
                this.Headdress.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Headdresskicon(true, param._FittingData.icon);
                // GetComponentsInChildren includes the root itself, so the loop puts the whole
                // hierarchy on the UI layer.
                Transform[] componentsInChildren = this.Headdress.CurGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Its anchor is the car model itself, so this part is placed at the car's origin.
    /// </summary>
    private void LoadAccelerateAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Accelerate != null) && (this.Accelerate.ObjPoint != null))
        {
            if (null != asset)
            {
                this.DestoryAccelerate();
                this.Accelerate.CurResID = param._FittingData.id;
                this.Accelerate.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Accelerate.CurGameObject.transform.parent = this.Accelerate.ObjPoint.transform;
                this.Accelerate.CurGameObject.transform.localPosition = Vector3.zero;
                this.Accelerate.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Accelerate.CurGameObject.transform.localScale = Vector3.one;
                this.Accelerate.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Accelerateicon(true, param._FittingData.icon);
                Transform[] componentsInChildren = this.Accelerate.CurGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Like the other slot callbacks: needs the anchor found on the car model, replaces any current
    /// model and resets its local transform to the anchor's.
    /// </summary>
    private void LoadDecorateAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Decorate != null) && (this.Decorate.ObjPoint != null))
        {
            if (null != asset)
            {
                this.DestoryDecorate();
                this.Decorate.CurResID = param._FittingData.id;
                this.Decorate.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Decorate.CurGameObject.transform.parent = this.Decorate.ObjPoint.transform;
                this.Decorate.CurGameObject.transform.localPosition = Vector3.zero;
                this.Decorate.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Decorate.CurGameObject.transform.localScale = Vector3.one;
                this.Decorate.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Decorateicon(true, param._FittingData.icon);
                Transform[] componentsInChildren = this.Decorate.CurGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Sets the engine's icon on the view through the mask setter, which DestoryEngine clears with
    /// false and null.
    /// </summary>
    private void LoadEngineAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Engine != null) && (this.Engine.ObjPoint != null))
        {
            if (null != asset)
            {
                this.DestoryEngine();
                this.Engine.CurResID = param._FittingData.id;
                this.Engine.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Engine.CurGameObject.transform.parent = this.Engine.ObjPoint.transform;
                this.Engine.CurGameObject.transform.localPosition = Vector3.zero;
                this.Engine.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Engine.CurGameObject.transform.localScale = Vector3.one;
                this.Engine.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Enginemask(true, param._FittingData.icon);
                Transform[] componentsInChildren = this.Engine.CurGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Same placement as the other slots, plus starting the Initialloop state when the model has an
    /// Animator on its root.
    /// </summary>
    private void LoadBalloonAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Balloon != null) && (this.Balloon.ObjPoint != null))
        {
            if (null != asset)
            {
                this.DestoryBalloon();
                this.Balloon.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Balloon.CurGameObject.transform.parent = this.Balloon.ObjPoint.transform;
                this.Balloon.CurGameObject.transform.localPosition = Vector3.zero;
                this.Balloon.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Balloon.CurGameObject.transform.localScale = Vector3.one;
                this.Balloon.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.Balloon.CurResID = param._FittingData.id;
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Balloonmask(true, param._FittingData.icon);
                Transform[] componentsInChildren = this.Balloon.CurGameObject.GetComponentsInChildren<Transform>();
                Animator component = this.Balloon.CurGameObject.GetComponent<Animator>();
                if (component != null)
                {
                    component.Play("Initialloop");
                }
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
            }
        }
    }

    /// <summary>
    /// Loading a character sets the headdress anchor to a bone inside it and then equips the
    /// headdress. The anchor therefore points into the newest character model, and replacing the
    /// character also replaces where the headdress goes.
    /// </summary>
    private void LoadCharacterAssetCallBack(Object asset, ParamData param)
    {
        if ((this.Character != null) && (this.Character.ObjPoint != null))
        {
            if (null != asset)
            {
                this.DestoryCharacter();
                this.Character.CurGameObject = Object.Instantiate(asset) as GameObject;
                this.Character.CurGameObject.transform.parent = this.Character.ObjPoint.transform;
                this.Character.CurGameObject.transform.localPosition = Vector3.zero;
                this.Character.CurGameObject.transform.localRotation = Quaternion.identity;
                this.Character.CurGameObject.transform.localScale = Vector3.one;
                this.Character.CurGameObject.layer = LayerMask.NameToLayer("UI");
                this.Character.CurResID = param._FittingData.id;
                this.m_PartsShopCtrl.m_UIPartsShopView.Setsp_Charactermask(true, param._FittingData.icon);
                Transform[] componentsInChildren = this.Character.CurGameObject.GetComponentsInChildren<Transform>();
                // This bone path must exist in every character model.
                this.Headdress.ObjPoint = this.Character.CurGameObject.transform.Find("Bone001/Bone002/toushi").gameObject;
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
                }
                // Uses the last entry of the car's fittings list as the headdress fitting.
                this.LoadHeaddress();
            }
        }
    }

    /// <summary>
    /// Replaces any car already shown, attaches the new one under the turning node and assigns the
    /// slot anchors before equipping, because each part callback returns early while its anchor is
    /// null.
    /// </summary>
    private void LoadCarAssetCallBack(Object asset, ParamData param)
    {
        if (null != asset)
        {
            if (this.CurrCarObj != null)
            {
                Object.Destroy(this.CurrCarObj);
            }
            this.CurrCarObj = Object.Instantiate(asset) as GameObject;
            this.CurrCarObj.transform.parent = this.m_CarRoot.transform.GetChild(0);
            this.CurrCarObj.transform.localPosition = Vector3.zero;
            this.CurrCarObj.transform.localRotation = Quaternion.identity;
            this.CurrCarObj.transform.localScale = Vector3.one;
            this.CurrCarObj.layer = LayerMask.NameToLayer("UI");
            // Removes the Rigidbody so physics does not move or drop the shop preview.
            if (this.CurrCarObj.GetComponent<Rigidbody>() != null)
            {
                Object.Destroy(this.CurrCarObj.GetComponent<Rigidbody>());
            }
            Transform[] componentsInChildren = this.CurrCarObj.GetComponentsInChildren<Transform>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer("UI");
            }
            // Each named child must exist under the car model for its slot to get an anchor.
            this.Character.ObjPoint = this.CurrCarObj.transform.Find("renwu").gameObject;
            this.Balloon.ObjPoint = this.CurrCarObj.transform.Find("qiqiu").gameObject;
            this.Engine.ObjPoint = this.CurrCarObj.transform.Find("yinqing").gameObject;
            this.Decorate.ObjPoint = this.CurrCarObj.transform.Find("chetouzhuangshi").gameObject;
            this.Accelerate.ObjPoint = this.CurrCarObj;
            // A fresh car has no character yet, so the full path runs and the character callback
            // later equips the headdress.
            this.InitCurr(false);
        }
    }

    /// <summary>
    /// Equips every fitting except the last, which is kept for the headdress. For fittings [a, b,
    /// c, d] it equips a, b and c here, and d goes through LoadHeaddress. When isRefresh is false
    /// the character is also removed, so the character callback brings the headdress in.
    /// </summary>
    private void InitCurr(bool isRefresh)
    {
        if (!isRefresh)
        {
            DestoryCharacter();
        }
        // The headdress is not destroyed here; LoadHeaddress replaces it, and its model sits under
        // the character's bone.
        DestoryEngine();
        DestoryBalloon();
        DestoryAccelerate();
        DestoryDecorate();
        for (int i = 0; i < (this.currstMyCar.fittings.Length - 1); i++)
        {
            this.Setequipment(this.currstMyCar.fittings[i]);
        }
        // On a refresh with the same character id, Setequipment skips the character and no
        // callback runs, so the headdress is equipped here directly. It is skipped while the
        // character model has not loaded yet.
        if (isRefresh && (this.Character.CurGameObject != null) && (this.currstMyCar.fittings.Length > 0))
        {
            this.LoadHeaddress();
        }
    }

    /// <summary>
    /// Requires a non-empty fittings list.
    /// </summary>
    private void LoadHeaddress()
    {
        this.Setequipment(this.currstMyCar.fittings[this.currstMyCar.fittings.Length - 1]);
    }

    /// <summary>
    /// Parts are cleared first so each slot's view icon is reset, then the car goes. The headdress
    /// model is a child of the character model, so destroying the character takes it along.
    /// </summary>
    public void DestoryCurrCarObj()
    {
        DestoryCharacter();
        DestoryEngine();
        DestoryBalloon();
        DestoryAccelerate();
        DestoryDecorate();
        if (CurrCarObj != null)
        {
            Object.Destroy(CurrCarObj);
            CurrCarObj = null;
        }
    }

    /// <summary>
    /// Each Destory method acts only when a model is shown. It resets the id to 0, so equipping any
    /// fitting afterwards counts as a change, and it hides the slot's icon on the view.
    /// </summary>
    public void DestoryCharacter()
    {
        if (Character.CurGameObject != null)
        {
            Character.CurResID = 0;
            Object.Destroy(Character.CurGameObject);
            Character.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Charactermask(false, null);
        }
    }

    public void DestoryEngine()
    {
        if (Engine.CurGameObject != null)
        {
            Engine.CurResID = 0;
            Object.Destroy(Engine.CurGameObject);
            Engine.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Enginemask(false, null);
        }
    }

    public void DestoryBalloon()
    {
        if (Balloon.CurGameObject != null)
        {
            Balloon.CurResID = 0;
            Object.Destroy(Balloon.CurGameObject);
            Balloon.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Balloonmask(false, null);
        }
    }

    private void DestoryDecorate()
    {
        if (Decorate.CurGameObject != null)
        {
            Decorate.CurResID = 0;
            Object.Destroy(Decorate.CurGameObject);
            Decorate.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Decorateicon(false, null);
        }
    }

    private void DestoryHeaddress()
    {
        if (Headdress.CurGameObject != null)
        {
            Headdress.CurResID = 0;
            Object.Destroy(Headdress.CurGameObject);
            Headdress.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Headdresskicon(false, null);
        }
    }

    private void DestoryAccelerate()
    {
        if (Accelerate.CurGameObject != null)
        {
            Accelerate.CurResID = 0;
            Object.Destroy(Accelerate.CurGameObject);
            Accelerate.CurGameObject = null;
            m_PartsShopCtrl.m_UIPartsShopView.Setsp_Accelerateicon(false, null);
        }
    }
}

/// <summary>
/// Pairs a stMyFitting with the ishave flag; neither field is read in this file.
/// </summary>
public class ShopDataInfo
{
    public stMyFitting _Fitting;
    public bool ishave;
}
