/*
 * Drives the car shop window. It lays out one model item per car in a reused grid, shows the
 * chosen car's price, stats and two skills, and turns button clicks into named dispatcher events.
 * Car lists arrive from the caller through OnShowModelItems or the power, blood and balance
 * handlers. Each item's select callback then feeds OnShowCarItem, which fills the detail panel and
 * reports the car back to CarsShopCtrl. OwnCarDatas keeps the shown list in grid-child order, and
 * UpdateBuysucceedItem relies on that order to mark a bought car owned, play a short effect and
 * redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UICarsShopView : UIWindowViewBase
    {
        [SerializeField]
        private GameObject carmanagebtn;
        [SerializeField]
        public GameObject purchasebtn;
        [SerializeField]
        public GameObject powerbtn;
        [SerializeField]
        public GameObject bloodbtn;
        [SerializeField]
        public GameObject balancebtn;
        [SerializeField]
        private GameObject powerRedRot;
        [SerializeField]
        private GameObject bloodRedRot;
        [SerializeField]
        private GameObject balanceRedRot;
        [SerializeField]
        public GameObject assemblebtn;
        [SerializeField]
        public GameObject leftArrowbtn;
        [SerializeField]
        public GameObject rightArrowbtn;
        [SerializeField]
        private GameObject redRot;

        private GameObject[] performanceBtns;

        [SerializeField]
        private UISlider iconpowerSlider;
        [SerializeField]
        private UILabel lblpowervalue;
        [SerializeField]
        private UISlider iconbloodSlider;
        [SerializeField]
        private UILabel lblbloodvalue;
        [SerializeField]
        private UISlider iconenergySlider;
        [SerializeField]
        private UILabel lblenergyvalue;
        [SerializeField]
        private UISlider iconvelocitySlider;
        [SerializeField]
        private UILabel lblvelocityvalue;
        [SerializeField]
        private UILabel lblCarName;
        [SerializeField]
        private UILabel lblSkillName1;
        [SerializeField]
        private UILabel lblSkillDesc1;
        [SerializeField]
        private UISprite SkillIcon1;
        [SerializeField]
        private UILabel lblSkillName2;
        [SerializeField]
        private UILabel lblSkillDesc2;
        [SerializeField]
        private UISprite SkillIcon2;
        [SerializeField]
        private UILabel lblcurrency;
        [SerializeField]
        private GameObject iconcurrency1;
        [SerializeField]
        private GameObject iconcurrency2;
        
        [SerializeField]
        private AdvenceListContent AdvenceContent;
        [SerializeField]
        private UIScrollView ScrollView;
        [SerializeField]
        private UIGrid ItemGrid;

        [SerializeField]
        public DragCarModel m_DragCarModel;
        [SerializeField]
        private Camera modelcamera;
        [SerializeField]
        private GameObject Pointlight;

        /// <summary>
        /// Mirrors the last list shown, with index i matching grid child i; UpdateBuysucceedItem
        /// replaces entries in it.
        /// </summary>
        private CarsShopCtrl.OwnCarShop[] OwnCarDatas;
        /// <summary>
        /// Copy of OwnCarDatas rebuilt after a purchase and handed to CarsShopCtrl; BeforeClose
        /// sets it to null.
        /// </summary>
        private List<CarsShopCtrl.OwnCarShop> OwnCarShopLst;

        /// <summary>
        /// Latest purchase effect; OnDeleteEffect destroys whatever this holds when its wait ends.
        /// </summary>
        private GameObject m_Effect;

        private int loadCount;
        

        protected override void OnStart()
        {
            base.OnStart();
            // Registers with the guidance manager under this view's asset id.
            UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UICarsShopView, this);
            performanceBtns = new GameObject[]
            {
                powerbtn,
                bloodbtn,
                balancebtn,
            };
           
        }

        protected override void OnGetBtnClick(GameObject go)
        {
            base.OnGetBtnClick(go);
            // Buttons are matched by GameObject name, ignoring case, so the first branch whose
            // button has the clicked name wins, and an unassigned button is skipped. Each match
            // only dispatches a "UICarsShopView_" event string; the action itself happens wherever
            // that event is handled.
            if (purchasebtn != null && go.name.Equals(purchasebtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_purchasebtn");
            }
            else if (powerbtn != null && go.name.Equals(powerbtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_powerbtn");
            }
            else if (bloodbtn != null && go.name.Equals(bloodbtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_bloodbtn");
            }
            else if (balancebtn != null && go.name.Equals(balancebtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_balancebtn");
            }
            else if (carmanagebtn != null && go.name.Equals(carmanagebtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_carmanagebtn");
            }
            else if (assemblebtn != null && go.name.Equals(assemblebtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_assemblebtn");
            }
            else if (leftArrowbtn != null && go.name.Equals(leftArrowbtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_leftArrowbtn");
            }
            else if (rightArrowbtn != null && go.name.Equals(rightArrowbtn.name, StringComparison.CurrentCultureIgnoreCase))
            {
                DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICarsShopView_rightArrowbtn");
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public void SetModelCamera()
        {
            // Hides the point light, moves the camera to x -293 and cuts the viewport width from
            // 0.678 to 0.162 of the screen; OnRecoverModelCamera puts back x 0, width 0.678 and
            // the light.
            Pointlight.SetActive(false);
            modelcamera.transform.localPosition = new Vector3(-293, 52, -1100);
            modelcamera.rect = new Rect(0.04f, 0f, 0.162f, 1f);
        }

        public void OnRecoverModelCamera()
        {
            Pointlight.SetActive(true);
            modelcamera.transform.localPosition = new Vector3(0, 52, -1100);
            modelcamera.rect = new Rect(0.04f, 0f, 0.678f, 1f);
        }

        public void SetGuideCameraActive(bool active)
        {
            modelcamera.gameObject.SetActive(active);
        }

        public void SetRedRot(bool active)
        {
            redRot.SetActive(active);
        }

        #region 赛车模型排列
        /// <summary>
        /// Child 0 of the grid is the template, so the grid needs at least one child even for an
        /// empty list. Children are reused in order, clones are made only for cars beyond the child
        /// count, and children past the list are hidden. With 2 cars and 3 children, child 2 is
        /// hidden; with 5 cars and 3 children, two clones are added. Passing breposition as false
        /// refreshes items without mounting or repositioning them.
        /// </summary>
        public void OnShowModelItems(List<CarsShopCtrl.OwnCarShop> _CarDatas,bool breposition = true)
        {
            loadCount = _CarDatas.Count;
            OwnCarDatas = _CarDatas.ToArray();
            GameObject m_objModelBase = ItemGrid.transform.GetChild(0).gameObject;
            GameObject objmodel = null;
            int iLoop = 0;
            for (int i = 0; i < _CarDatas.Count; i++)
            {
                if (i < ItemGrid.transform.childCount)
                {
                    objmodel = ItemGrid.transform.GetChild(i).gameObject;
                }
                else
                {
                    objmodel = UnityEngine.Object.Instantiate(m_objModelBase);
                }
                if (!objmodel.activeInHierarchy)
                {
                    objmodel.SetActive(true);
                }
                if (breposition)
                {
                    // Mounts the item under the grid so Reposition below lays it out with the
                    // others.
                    ExtendMethod.SetMountPoint(objmodel.transform, ItemGrid.transform);
                }
                CarShopShowModelItem car = objmodel.GetComponent<CarShopShowModelItem>();
                // Gives the item its list index, which its select callback hands back for
                // SetCarIndex.
                car.OnChildIndex(i);
                OnShowCarItemCallBack(car, _CarDatas[i], objmodel);
                iLoop++;
            }
            // iLoop equals the car count here, so only surplus children are hidden.
            for (int i = iLoop; i < ItemGrid.transform.childCount; i++)
            {
                ItemGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
            if (breposition)
            {
                ItemGrid.Reposition();
            }
            
        }

        /// <summary>
        /// Grid child i is taken as the item for OwnCarDatas[i], the order OnShowModelItems builds.
        /// The matching entry is replaced by a new one with have set to 1 and the same data.
        /// </summary>
        public void UpdateBuysucceedItem(int carId)
        {
            if (OwnCarDatas == null)
                return;
            GameObject item = null;
            for (int i = 0; i < OwnCarDatas.Length; i++)
            {
                if (OwnCarDatas[i].data.carid == carId)
                {
                    var dt = new CarsShopCtrl.OwnCarShop();
                    dt.have = 1;
                    dt.data = OwnCarDatas[i].data;
                    OwnCarDatas[i] = dt;
                    item = ItemGrid.transform.GetChild(i).gameObject;
                    break;
                }
            }
            // If effect 337 has no table row, the method returns here, before the list is rebuilt
            // or the buttons are switched.
            EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(337);
            if (data == null)
                return;
            CarShopShowModelItem car = item.GetComponent<CarShopShowModelItem>();
            AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, data.ResourceName, LoadCallBack, new ParamData(car.showmodelroot));
            OwnCarShopLst = null;
            OwnCarShopLst = new List<CarsShopCtrl.OwnCarShop>(OwnCarDatas);
            // Redraws without repositioning, so the layout stays put. Each item is re-initialised,
            // and its callback now captures the owned entry.
            OnShowModelItems(OwnCarShopLst, false);
            UISingleton<CarsShopCtrl>.Instance.SetCarTables(OwnCarShopLst);
            carmanagebtn.SetActive(true);
            purchasebtn.SetActive(false);
        }

        void LoadCallBack(UnityEngine.Object asset, ParamData param)
        {
            // Puts the effect under the model root's parent with a small offset, then moves every
            // transform in it to the Default layer.
            m_Effect = GameObject.Instantiate(asset) as GameObject;
            var obj = param.Obj;
            m_Effect.transform.parent = obj.transform.parent;
            m_Effect.transform.localPosition = new Vector3(-0.1f, 0.2f, 0f);
            Transform[] tranforms = m_Effect.GetComponentsInChildren<Transform>();
            for (int i = 0; i < tranforms.Length; i++)
            {
                (tranforms[i]).gameObject.layer = LayerMask.NameToLayer("Default");
            }
            // The effect stays for three seconds before OnDeleteEffect removes it.
            StartCoroutine(OnDeleteEffect());
        }

        IEnumerator OnDeleteEffect()
        {
            yield return new WaitForSeconds(3);
            if (m_Effect != null)
            {
                Destroy(m_Effect);
            }
        }

        public int GetLoadCount()
        {
            return loadCount;
        }

        public float GetCellWidth()
        {
            return ItemGrid.cellWidth;
        }

        void OnShowCarItemCallBack(CarShopShowModelItem carmodel, CarsShopCtrl.OwnCarShop cardata,GameObject catItem)
        {
           
            // The select callback captures cardata and catItem from this call, so it shows the
            // data as it stood when the list was last drawn. The car id it receives is not used.
            carmodel.SetLoadCallBack(()=>{
            });
            carmodel.Init(cardata.data.carid, ItemGrid.cellWidth, (carId,childIndex) => {
                UISingleton<CarsShopCtrl>.Instance.SetCarIndex(childIndex);
                OnShowCarItem(cardata,catItem);
            });
        }
        #endregion

        #region 性能选择
        private void SetTargetBtn(GameObject target)
        {
            // The highlight is the child named Background2. The previous button loses it and the
            // new one gains it, so at most one performance button is lit. The target must have
            // such a child.
            if (m_TargetBtn != null)
            {
                m_TargetBtn.transform.Find("Background2").gameObject.SetActive(false);
            }
            target.transform.Find("Background2").gameObject.SetActive(true);
            m_TargetBtn = target;
        }
        private GameObject m_TargetBtn;
        /// <summary>
        /// Each performance handler highlights its button, then redraws the grid with repositioning
        /// from the list the caller supplies.
        /// </summary>
        public void OnBalanceCar(List<CarsShopCtrl.OwnCarShop> _CarDatas)
        {
            SetTargetBtn(balancebtn);
            UpdateCarlst(_CarDatas);
        }
        public void OnBloodCar(List<CarsShopCtrl.OwnCarShop> _CarDatas)
        {
            SetTargetBtn(bloodbtn);
            UpdateCarlst(_CarDatas);
        }
        public void OnPowerCar(List<CarsShopCtrl.OwnCarShop> _CarDatas)
        {
            SetTargetBtn(powerbtn);
            UpdateCarlst(_CarDatas);
        }

        private void UpdateCarlst(List<CarsShopCtrl.OwnCarShop> _CarDatas)
        {
            OnShowModelItems(_CarDatas);
        }

        #endregion

        void OnShowCarItem(CarsShopCtrl.OwnCarShop cardata,GameObject catItem)
        {  
            // tokenType 0 shows the first currency icon; any other value shows the second.
            if (cardata.data.tokenType == 0)
            {
                iconcurrency1.SetActive(true);
                iconcurrency2.SetActive(false);
            }
            else 
            {
                iconcurrency1.SetActive(false);
                iconcurrency2.SetActive(true);
            }
            // have equal to 1 marks an owned car, which gets the manage button; any other value
            // gets the purchase button.
            if (cardata.have == 1)
            {
                carmanagebtn.SetActive(true);
                purchasebtn.SetActive(false);
            }
            else 
            {
                purchasebtn.SetActive(true);
                carmanagebtn.SetActive(false);
            }     
            UISingleton<CarsShopCtrl>.Instance.SetCurrCarId(cardata.data.carid, cardata.have);
            lblcurrency.text = string.Format("{0}", cardata.data.price);

            UISingleton<CarsShopCtrl>.Instance.GetCurrCarShop(cardata.data);

            BumperCarAttribute car = SingletonTable<BumperCarAttributeManager>.Instance.GetItem(cardata.data.carid);
            // With no attribute row, the stats, name and skills keep the previous car's values,
            // while the buttons and price above are already updated.
            if (car == null)
                return;

            float playerbaseHurt = car.playerbaseHurt;
            float baseHP = car.baseHP;
            float baseMP = car.baseMP;
            float baseVel = car.baseVel;
            // Simulates 30 level-ups. Hurt and HP grow by 2% and then add their per-level amount,
            // while MP and velocity only add. For baseHP 100 and levelHP 10, HP is 112 after one
            // step and 124.24 after two. Each slider shows the value divided by the car's maximum,
            // and each label shows the value truncated to an integer.
            for (int i = 0; i < 30; i++)
            {
                playerbaseHurt = playerbaseHurt * 1.02f + car.levelHurt;
                baseHP = baseHP * 1.02f + car.levelHP;
                baseMP = baseMP + car.levelMP;
                baseVel = baseVel + car.levelVel;
            }
            lblCarName.text = string.Format("{0}", car.name);
            float curVal = (playerbaseHurt) / car.maxHurt;
            iconpowerSlider.value = curVal;
            lblpowervalue.text = string.Format("{0}", (int)playerbaseHurt);
            float curVal1 = (baseHP) / car.maxHP;
            iconbloodSlider.value = curVal1;
            lblbloodvalue.text = string.Format("{0}", (int)baseHP);
            float curVal2 = (baseMP) / car.maxMP;
            iconenergySlider.value = curVal2;
            lblenergyvalue.text = string.Format("{0}", (int)baseMP);
            float curVal3 = (baseVel) / car.maxVel;
            iconvelocitySlider.value = curVal3;
            lblvelocityvalue.text = string.Format("{0}", (int)baseVel);
            // Skills are a comma-separated list, and the first two entries are parsed as ids. With
            // fewer than two entries, both ids stay 0. Both skills are shown at level 1.
            string[] skills = car.skills.Split(new char[]{','});
            int id1 = 0;
            int id2 = 0;
            if (skills.Length > 1)
            {
                id1 = int.Parse(skills[0]);
                id2 = int.Parse(skills[1]);
            }
            UpdateSkillData(id1, 1, id2, 1);
        }

        /// <summary>
        /// A skill with no config entry leaves its name, description and icon unchanged.
        /// </summary>
        void UpdateSkillData(int skillId1, int skill1Level, int skillId2, int skill1Leve2)
        {
            SkillConfig data1 = SingletonTable<SkillConfigManager>.Instance.GetItemByLevel(skillId1, skill1Level);
            if (data1 != null)
            {
                lblSkillName1.text = string.Format("{0}", data1.name);
                lblSkillDesc1.text = string.Format("{0}", data1.dscr);
                SkillIcon1.spriteName = data1.icon;
            }
            SkillConfig data2 = SingletonTable<SkillConfigManager>.Instance.GetItemByLevel(skillId2, skill1Leve2);
            if (data2 != null)
            {
                lblSkillName2.text = string.Format("{0}", data2.name);
                lblSkillDesc2.text = string.Format("{0}", data2.dscr);
                SkillIcon2.spriteName = data2.icon;
            }
        }
        public void SetPowerRedRot(bool active)
        {
            powerRedRot.SetActive(active);
        }

        public void SetBloodRedRot(bool active)
        {
            bloodRedRot.SetActive(active);
        }

        public void SetBalanceRedRot(bool active)
        {
            balanceRedRot.SetActive(active);
        }

        protected override void BeforeOnDestroy()
        {
            base.BeforeOnDestroy();
            UISingleton<CarsShopCtrl>.Instance.SetEmpty();
        }

        protected override void OnOpen()
        {
            
        }
        protected override void BeforeClose()
        {
            base.BeforeClose();
            OwnCarShopLst = null;
        }

        protected override void BeforeOnBack()
        {
            base.BeforeOnBack();
            UISingleton<CarsShopCtrl>.Instance.BeforeOnBack();
        }
    }
