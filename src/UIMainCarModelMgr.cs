/*
 * Displays the player's current car on the main menu and dresses it with its fitted parts. The
 * constructor creates the six part slots and calls OnStart. OnStart takes the model root from the
 * main menu view and loads the car asset; its callback finds the mount points and requests the
 * fittings. Each fitting type loads through its own callback, which instantiates the model under
 * its slot's mount point and moves it to the UI layer. The headdress mount lives inside the
 * character model, so the last fitting is requested only after the character loads. The owner must
 * call Update each frame to drive the idle turntable.
 */
using System;
using UnityEngine;

    public class UIMainCarModelMgr
    {
        private MainMenuCtrl m_MainMenuCtrl;
        private GameObject m_CarRoot;
        /// <summary>
        /// Id of the car currently shown. It starts at 0, so SetCarModel loads only when the
        /// player's carID differs from it.
        /// </summary>
        private int _carId;
        private GameObject _CarObj;

    public PartsShopCarModeInfo Character;
    public PartsShopCarModeInfo Engine;
    public PartsShopCarModeInfo Balloon;
    public PartsShopCarModeInfo Accelerate;
    public PartsShopCarModeInfo Decorate;
    public PartsShopCarModeInfo Headdress;




    /// <summary>
    /// Fitting ids of the current car from the last successful InitCurr; LoadHeaddress reads them
    /// again.
    /// </summary>
    private int[] intlist;
        /// <summary>
        /// Time after which auto rotation resumes. It is 0 at start, so the model turns
        /// immediately.
        /// </summary>
        private float _autoTime;
        private bool bAutoRotation;

        public UIMainCarModelMgr(MainMenuCtrl _MainMenuCtrl)
        {
            m_MainMenuCtrl = _MainMenuCtrl;

        // The slots must exist before OnStart, because the car callback writes their mount points.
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

        OnStart();
        }

        public void OnStart()
        {
            // Everything below treats the root's first child as the turntable that holds the car
            // and receives rotation.
            m_CarRoot = m_MainMenuCtrl.m_UIMainMenuView.CarModelRoot;
            SetCarRoot(true);
            SetCarModel();


        }

        public void OnDragCarModel(GameObject go, Vector2 delta)
        {
            // A horizontal drag turns the model about its local Y axis at half a degree per unit
            // of delta. For example, delta.x = 10 turns it 5 degrees the opposite way and pauses
            // auto rotation for one second.
            float f = delta.x * 0.5f;
            Vector3 x = new Vector3(m_CarRoot.transform.GetChild(0).localEulerAngles.x, m_CarRoot.transform.GetChild(0).localEulerAngles.y - f, m_CarRoot.transform.GetChild(0).localEulerAngles.z);
            Quaternion r = Quaternion.Euler(x);
            m_CarRoot.transform.GetChild(0).localRotation = r;

            this._autoTime = Time.time + 1f;
            bAutoRotation = false;
        }

        public void Update()
        {
            if (Time.time > _autoTime)
            {
                bAutoRotation = true;
                OnAutoRotation();
            }
        }

       private void OnAutoRotation()
        {
            if (bAutoRotation)
            {
            if (m_CarRoot == null)
            {
                return;
            }

            // Continuous turn of 22 degrees per second once the drag pause has expired; at 60 fps
            // that is about 0.37 degrees per frame.
            Vector3 angle = new Vector3(m_CarRoot.transform.GetChild(0).localEulerAngles.x, m_CarRoot.transform.GetChild(0).localEulerAngles.y - Time.deltaTime* 22f, m_CarRoot.transform.GetChild(0).localEulerAngles.z);
                Quaternion r = Quaternion.Euler(angle);
                m_CarRoot.transform.GetChild(0).localRotation = r;
            }
        }

    public void SetCarModel()
    {

        int carid = CoreGame.Instance.ClientPlayerInstance.carID;

        if (_carId != carid)
        {
            _carId = carid;
            // The old car is destroyed now, before its replacement loads; its attached part models
            // go with it as children.
            if (_CarObj != null)
            {
                GameObject.Destroy(_CarObj);
            }

            BumperCarAttribute bc = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(carid);

            if (bc != null)
            {
                // Loading is asynchronous, and no model is shown if the table has no row for this
                // car id.
                AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Car, bc.resource_name, LoadCarAssetCallBack);
            }

        }
    }

    private void LoadCarAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (m_CarRoot == null)
        {
            return;
        }
        // Destroys any car model instantiated in the meantime, so only one copy sits under the
        // turntable.
        if (_CarObj != null)
        {
            GameObject.Destroy(_CarObj);
        }
        // The local transform is reset so the car sits exactly at the turntable origin at its
        // prefab's own size.
        _CarObj = GameObject.Instantiate(asset) as GameObject;
        _CarObj.transform.parent = m_CarRoot.transform.GetChild(0);
        _CarObj.transform.localPosition = Vector3.zero;
        _CarObj.transform.localRotation = Quaternion.identity;
        _CarObj.transform.localScale = Vector3.one;
        _CarObj.layer = LayerMask.NameToLayer("UI");

        // The Rigidbody is removed so physics cannot move or drop the display model.
        if (_CarObj.GetComponent<Rigidbody>() != null)
        {
            GameObject.Destroy(_CarObj.GetComponent<Rigidbody>());
        }

        // GetComponentsInChildren includes the root's own Transform, so the layer change covers
        // the whole hierarchy.
        Transform[] trans = _CarObj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        // Every car prefab must contain children with these exact names. The accelerate slot uses
        // the car root itself, and the headdress mount is set later from the character model.
        Character.ObjPoint = _CarObj.transform.Find("renwu").gameObject;
        Balloon.ObjPoint= _CarObj.transform.Find("qiqiu").gameObject;
        Engine.ObjPoint= _CarObj.transform.Find("yinqing").gameObject;
        Accelerate.ObjPoint = _CarObj;
        Decorate.ObjPoint = _CarObj.transform.Find("chetouzhuangshi").gameObject;

        InitCurr();
    }

    public void Setequipment(int resID)
        {

        // The type selects the asset category and callback: 1 character, 2 engine effect (loaded
        // from effect_ui), 3 balloon, 5 decorate, 6 headdress. Other types, and ids missing from
        // the table, load nothing.
        FittingData fitData = SingletonTable<FittingDataManager>.Instance.GetItem(resID);
        if (fitData == null)
        {
            return;
        }
        //气球类型
        if (fitData.type == 3)
        {
            // Types 1 to 3 pass the resource id, which their callbacks read as iParam. Types 5 and
            // 6 pass the FittingData row, read as _FittingData.id, so each request and its
            // callback must stay paired.
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fitData.modename, LoadBalloonAssetCallBack,new ParamData(resID));
        }
        else if (fitData.type == 1)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Role, fitData.modename, LoadCharacterAssetCallBack, new ParamData(resID));
        }
        else if (fitData.type == 2)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, fitData.effect_ui, LoadEngineAssetCallBack, new ParamData(resID));
        }
        else if (fitData.type == 5)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fitData.modename, LoadDecorateAssetCallBack, new ParamData(fitData));
        }
        //头饰
        else if (fitData.type == 6)
        {
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Parts, fitData.modename, LoadHeaddressAssetCallBack, new ParamData(fitData));
        }

    }

    private void LoadHeaddressAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (m_CarRoot == null)
        {
            return;
        }
        // This needs Headdress.ObjPoint, which only the character callback sets; the headdress
        // request is issued from there, so the mount exists by then.
        Headdress.CurResID = param._FittingData.id;

        Headdress.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        Headdress.CurGameObject.transform.parent = Headdress.ObjPoint.transform;
        Headdress.CurGameObject.transform.localPosition = Vector3.zero;
        Headdress.CurGameObject.transform.localRotation = Quaternion.identity;
        Headdress.CurGameObject.transform.localScale = Vector3.one;
        Headdress.CurGameObject.layer = LayerMask.NameToLayer("UI");

        Transform[] trans = Headdress.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }


    }

    /// <summary>
    /// Same placement as the other parts, attached directly to the car root; it expects a
    /// FittingData parameter.
    /// </summary>
    private void LoadAccelerateAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (m_CarRoot == null)
        {
            return;
        }
        Accelerate.CurResID = param._FittingData.id;

        Accelerate.CurGameObject = GameObject.Instantiate(asset) as GameObject;

        Accelerate.CurGameObject.transform.parent = Accelerate.ObjPoint.transform;
        Accelerate.CurGameObject.transform.localPosition = Vector3.zero;
        Accelerate.CurGameObject.transform.localRotation = Quaternion.identity;
        Accelerate.CurGameObject.transform.localScale = Vector3.one;
        Accelerate.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Transform[] trans = Accelerate.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadDecorateAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (null == asset)
        {
            return;
        }
        if (m_CarRoot == null)
        {
            return;
        }
        Decorate.CurResID = param._FittingData.id;

         Decorate.CurGameObject = GameObject.Instantiate(asset) as GameObject;

        Decorate.CurGameObject.transform.parent = Decorate.ObjPoint.transform;
        Decorate.CurGameObject.transform.localPosition = Vector3.zero;
        Decorate.CurGameObject.transform.localRotation = Quaternion.identity;
        Decorate.CurGameObject.transform.localScale = Vector3.one;
        Decorate.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Transform[] trans = Decorate.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

    }

    private void InitCurr()
    {
        // If the player does not own the current car, nothing is fitted and intlist keeps its
        // previous value.
        if (CoreGame.Instance.ClientPlayerInstance.GetAllCars().ContainsKey(CoreGame.Instance.ClientPlayerInstance.carID) == false)
        {
            ClientLog.Instance.Log("GlobalDataMgr.Insance.stMyCarDic noContainsKey" + CoreGame.Instance.ClientPlayerInstance.carID);
                      return;
        }
        intlist = CoreGame.Instance.ClientPlayerInstance.GetAllCars()[CoreGame.Instance.ClientPlayerInstance.carID].fittings;
       


        // Every fitting except the last is requested here. For example, fittings {11, 22, 33, 44}
        // request 11, 22 and 33 now, and 44 is requested by LoadHeaddress after the character
        // model loads.
        for (int i = 0; i < intlist.Length-1; i++)
        {
            if (intlist != null)
            {
                Setequipment(intlist[i]);
            }
        }
    }

   

    private void LoadEngineAssetCallBack(UnityEngine.Object asset, ParamData param)
        {
            if (null == asset)
            {
                return;
            }
            if (m_CarRoot == null)
            {
                return;
            }
        Engine.CurResID = param.iParam;

        Engine.CurGameObject = GameObject.Instantiate(asset) as GameObject;

        Engine.CurGameObject.transform.parent = Engine.ObjPoint.transform;
        Engine.CurGameObject.transform.localPosition = Vector3.zero;
        Engine.CurGameObject.transform.localRotation = Quaternion.identity;
        Engine.CurGameObject.transform.localScale = Vector3.one;
        Engine.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Transform[] trans = Engine.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadBalloonAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (m_CarRoot == null)
        {
            return;
        }
        if (null == asset|| Balloon.ObjPoint==null)
        {
            return;
        }


        Balloon.CurGameObject = GameObject.Instantiate(asset) as GameObject;
        Balloon.CurGameObject.transform.parent = Balloon.ObjPoint.transform;
        Balloon.CurGameObject.transform.localPosition = Vector3.zero;
        Balloon.CurGameObject.transform.localRotation = Quaternion.identity;
        Balloon.CurGameObject.transform.localScale = Vector3.one;
        Balloon.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Balloon.CurResID = param.iParam;

        Transform[] trans = Balloon.CurGameObject.GetComponentsInChildren<Transform>();
        Animator ani = Balloon.CurGameObject.GetComponent<Animator>();
        if(ani!=null)
        {
            // A balloon with an Animator starts its looping state right away.
            ani.Play("Initialloop");
        }
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    private void LoadCharacterAssetCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (m_CarRoot == null)
        {
            return;
        }
        if (null == asset || Character.ObjPoint==null)
        {
            return;
        }
        Character.CurGameObject = GameObject.Instantiate(asset) as GameObject;
      
        Character.CurGameObject.transform.parent = Character.ObjPoint.transform;
        Character.CurGameObject.transform.localPosition = Vector3.zero;
        Character.CurGameObject.transform.localRotation = Quaternion.identity;
        Character.CurGameObject.transform.localScale = Vector3.one;
        Character.CurGameObject.layer = LayerMask.NameToLayer("UI");
        Character.CurResID = param.iParam;
        // The character's bone path provides the headdress mount, so every character prefab must
        // contain it before the headdress load below.
        Headdress.ObjPoint = Character.CurGameObject.transform.Find("Bone001/Bone002/toushi").gameObject;
        Transform[] trans = Character.CurGameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trans.Length; i++)
        {
            trans[i].gameObject.layer = LayerMask.NameToLayer("UI");
        }

        LoadHeaddress();

    }

    /// <summary>
    /// Uses the last entry of intlist, so it depends on InitCurr having run for the current car.
    /// </summary>
    private void LoadHeaddress()
    {      
        Setequipment(intlist[intlist.Length - 1]);
    }

    public void SetCarRoot(bool active)
    {
        // Does nothing while no model root has been found.
        if (m_CarRoot != null)
        {
            m_CarRoot.SetActive(active);
        }
    }
}
