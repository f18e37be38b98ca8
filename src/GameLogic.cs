/*
 * Runs one battle on the client: it owns the list of car logic objects, the scene traps, the local
 * player's car and its camera rig. A subclass's Init starts loading, and the loader's callback
 * reaches LoadFinsh. StartGame then resets the round flags, initialises the cars already added and
 * binds the camera to the owner car. Each frame, Tick and LateUpdate forward to the cars and
 * shared managers, while network-driven handlers such as CarDie, Resurrection and
 * UpdateCarLiftData look cars up by player id. EndGame unloads assets, and Release drops every
 * reference and clears the network layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : IGameLogic
{
    /// <summary>
    /// Set true by subclasses once their resources have loaded and the ready message has gone out;
    /// Release sets it back to false.
    /// </summary>
    private bool _bLoadAssetsReady = false;
    private bool _bReady = false;
    private bool _bGameBegin = false;
    private bool _bGameSettlement = false;

    public BattleSceneTraps _battletraps;
    /// <summary>
    /// Every car in the match, the local player's included; handlers find entries by
    /// CarData.playerid, and subclasses add to it directly.
    /// </summary>
    protected List<CarEventLogic> _battlecars;
    private ClientPlayer _clientplayer;

    /// <summary>
    /// Camera rig filled in by LoadCamera as a chain of first children under CarCameraRoot, each
    /// level the parent of the next, ending at the Camera.
    /// </summary>
    Transform CarParentRoot;
    Transform CarCameraMove;
    Transform CarCameraFowardMove;
    Transform CarCameraLeftRightRotate;
    Transform CarCameraUpDownRotate;
    Camera CarCamera;

    /// <summary>
    /// The car whose playerid matches the client player's id; InitCarData sets it, and
    /// SetOwnerCameraInfo dereferences it.
    /// </summary>
    protected CarEventLogic _CarOwner;

    public GameObject[] m_WallObjs;
    public int _add_bossID;

    public GameLogic(ClientPlayer player)
    {
        _clientplayer = player;

        _battletraps = new BattleSceneTraps();
        _bReady = false;
        _battlecars = new List<CarEventLogic>();
        bLoadAssetsReady = false;
    }

    public void SetReady(bool bReady)
    {
        _bReady = bReady;
    }

    public bool bLoadAssetsReady
    {
        get { return _bLoadAssetsReady; }
        set{ _bLoadAssetsReady = value; }
	}

    public bool bReady
    {
        get { return _bReady; }
    }

    //开始战斗
    public void SetGameBegin(bool bBegin)
    {
        _bGameBegin = bBegin;
    }

    public bool bGameBegin
    {
        get { return _bGameBegin; }
    }

    public void SetCarLogicOwner(CarEventLogic carOwner)
    {
        _CarOwner = carOwner;
    }

    public CarEventLogic CarOwner
    {
        get { return _CarOwner; }
    }

    public virtual void Init()
    {

    }

    /// <summary>
    /// Turns ready on and settlement and begin off, calls Init(false) on each car already in the
    /// list, then wires the camera; cars appended after this call are not initialised here.
    /// </summary>
    public virtual void StartGame()
    {
        SetReady(true);

        GameSettlement(false);

        m_WallObjs = GameObject.FindGameObjectsWithTag("Wall");

        SetGameBegin(false);
        for (int i = 0; i < _battlecars.Count; i ++)
        {
            _battlecars[i].Init(false);
        }

        LoadCamera();
    }

    /// <summary>
    /// Per-frame order: traps first, then every car in list order, then the shared effect,
    /// radar-hint and treasure-box managers.
    /// </summary>
    public virtual void Tick()
    {
        _battletraps.Tick();

        for (int i = 0; i < _battlecars.Count; i ++)
        {
            _battlecars[i].Update();
        }

        EffectMgr.Instance().Update();

        RadarHintMgr.Instance.Update();

        TreasureBoxManager.Instance().Update();
    }

    public virtual void LateUpdate()
    {
        for (int i = 0; i < _battlecars.Count; i++)
        {
            _battlecars[i].LateUpdate();
        }
    }

    /// <summary>
    /// Effect and UI preloading run straight away; the battle resources load through
    /// BattleLoadResMgr, whose callback leads to LoadFinsh through LoadBattleResourceCallBack.
    /// </summary>
    public void LoadAssets()
    {
        PreloadEffect();

        PreloadUI();

		BattleLoadResMgr.Instanece().StartLoadRes(LoadBattleResourceCallBack);
    }

    private void LoadBattleResourceCallBack()
    {
        LoadFinsh();
    }

    public virtual void LoadFinsh()
    {

    }

    public virtual void AppendCarData(battledata[]items)
    {

    }

    public void UnLoadAssets()
    {
        _battletraps.Destroy();

        BattleLoadResMgr.Instanece().UnLoadAsset();
        
        SkillUpgradequeue.Instance.ClearSkillEqueue();
    }

    /// <summary>
    /// Removes the dead car's health bar and radar hint, marks it dead and switches its visuals;
    /// playerid is expected to be in the car list.
    /// </summary>
    public virtual void CarDie(int playerid, gemstonedata[] lst)
    {
        HaemalStrandManager.Instance().OnDestroyObj(playerid);

        RadarHintMgr.Instance.OnDestroyObjRadarHint(playerid);

        CarEventLogic car = GetCar(playerid);
        car.SetCarDeath(true);

        car.OnDeath_Visble();
    }

    /// <summary>
    /// Two separate identity checks: the battle music uses CoreGame's client player id, while the
    /// resurrection sound and closing the game-over UI use ClientPlayer.bSelfPlayer.
    /// </summary>
    public void Resurrection(int playerid, float x, float y, float z, float angle)
    {
        if (playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
        {
            BattleSoundManager.Play_Battle_Music();
        }

        CarEventLogic car = GetCar(playerid);
        car.OnResurgence(x, y, z, angle);

        if (_clientplayer.bSelfPlayer(playerid))
        {
            SoundTools.PlaySound(SOUND_ID.SOUND_ID_RESURRECTION, false, 1f);

            //close dead page
            UISingleton<GameOverCtrl>.Instance.CloseGameoverUI();
        }

    }

    public virtual void GameSettlement(bool gameSettlement)
    {
        _bGameSettlement = gameSettlement;
    }

    public bool bGameSettlement
    {
        get { return _bGameSettlement; }
    }

    /// <summary>
    /// Traps and battle resources are unloaded before Release drops the references; subclasses
    /// change scene after calling this.
    /// </summary>
    public virtual void EndGame()
    {
        UnLoadAssets();
        Release();
    }
    
    /// <summary>
    /// Cars are destroyed through OnDestroyBattleCarAllData before the list is cleared and nulled,
    /// because that loop needs the entries; afterwards GetCar returns null for every id. Network
    /// state and unused resources are cleared last.
    /// </summary>
    public void Release()
    {
        UISingleton<BattleCtrl>.Instance._battletipsLst.Clear();

        _bGameBegin = false;
        _bReady = false;

        OnDestroyBattleCarAllData();

        _battlecars.Clear();
        _battlecars = null;

        _battletraps = null;
        _CarOwner = null;

        _clientplayer = null;

        CarParentRoot = null;
        CarCameraMove = null;
        CarCameraFowardMove = null;
        CarCameraLeftRightRotate = null;
        CarCameraUpDownRotate = null;
        CarCamera = null;

        m_WallObjs = null;

        RadarHintMgr.Instance.UnLoad();
        bLoadAssetsReady = false;
        ClientNetWork.Instance().Clear();
        //清空消息收发
        ZalviTix.MyNetWork.UnInit();

        CleanUnUsedResources.dealclean();
    }

    void OnDestroyBattleCarAllData()
    {
        if (_battlecars == null)
        {
            return;
        }

        for (int i = 0; i < _battlecars.Count; ++i)
        {
            _battlecars[i].OnDestroy();
        }

    }

    /// <summary>
    /// Linear scan that returns the first car whose CarData.playerid matches; it returns null when
    /// the list is null (after Release), empty, or holds no match.
    /// </summary>
    public CarEventLogic GetCar(int playerid)
    {
        if (_battlecars == null || _battlecars.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < _battlecars.Count; i++)
        {
            if (playerid == _battlecars[i].CarData.playerid)
            {
                return _battlecars[i];
            }
        }
        return null;
    }

    public List<CarEventLogic> GetCars()
    {
        return _battlecars;
    }

    public void AppendCar(CarEventLogic item)
    {
        _battlecars.Add(item);
    }

    //保底技能升级
    public void PlayupgradeEffect(int playerid)
    {
        CarEventLogic car = GetCar(playerid);
        EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(322);
        car.PlayEffect(data.ResourceName, 2, false);
    }

    /// <summary>
    /// Builds one car logic per entry and appends it; the entry whose playerid equals the client
    /// player's id becomes CarOwner. Null or empty input adds nothing. Called before StartGame,
    /// these cars get Init(false) and LoadCamera has an owner.
    /// </summary>
    public void InitCarData(battledata[]items)
    {
        if (items == null || items.Length == 0)
        {
            return;
        }

        for (int i = 0; i < items.Length; i ++)
        {
            CarEventLogic eventLogic = new CarEventLogic();
            eventLogic.CarData = new BattleCarData();
            eventLogic.CarData.SetBattleCarLst(items[i]);
            _battlecars.Add(eventLogic);

            if (items[i].playerid == CoreGame.Instance.ClientPlayerInstance.playerID)
            {
                SetCarLogicOwner(eventLogic);
            }
        }
    }

    /// <summary>
    /// Walks five levels of first children: CarCameraRoot, move, forward move, left-right rotate,
    /// up-down rotate, then the Camera. If any level has no child it returns early, leaving the
    /// deeper fields as they were and never calling SetOwnerCameraInfo.
    /// </summary>
    public void LoadCamera()
    {
        GameObject cameraRoot = GameObject.Find("CarCameraRoot");
        CarParentRoot = cameraRoot.transform;

        if (CarParentRoot.childCount == 0)
        {
            return;
        }
        CarCameraMove = CarParentRoot.GetChild(0);

        if (CarCameraMove.childCount == 0)
        {
            return;
        }
        CarCameraFowardMove = CarCameraMove.GetChild(0);

        if (CarCameraFowardMove.childCount == 0)
        {
            return;
        }
        CarCameraLeftRightRotate = CarCameraFowardMove.GetChild(0);

        if (CarCameraLeftRightRotate.childCount == 0)
        {
            return;
        }
        CarCameraUpDownRotate = CarCameraLeftRightRotate.GetChild(0);

        if (CarCameraUpDownRotate.childCount == 0)
        {
            return;
        }
        CarCamera = CarCameraUpDownRotate.GetChild(0).GetComponent<Camera>();

        SetOwnerCameraInfo(false);
    }

    /// <summary>
    /// Hands the whole rig to the owner car, so CarOwner has to be set first.
    /// </summary>
    public void SetOwnerCameraInfo(bool resurrection)
    {
        CarOwner.m_CarBehaviour.m_CarOwner.SetCameraInfo(CarParentRoot, CarCamera, CarCameraMove, CarCameraFowardMove,
            CarCameraUpDownRotate, CarCameraLeftRightRotate, resurrection);
    }

    //处理buff效果及状态
    public void DealBuffEffectAndState(int buffid, int playerid, bool b)
    {
        // Does nothing for an unknown player or for a car with no buff logic.
        CarEventLogic car = GetCar(playerid);
        if (car == null)
        {
            return;
        }
        if (car.m_DealBuffLogic == null)
        {
			return;
        }

        car.m_DealBuffLogic.DealShow(buffid, b);
    }

    public void DealBuffValue(int playerid, int buffid, int value)
    {
        CarEventLogic car = GetCar(playerid);
        if (car == null)
        {
            return;
        }
        car.m_DealBuffLogic.DealValue(buffid, value);
    }

    /// <summary>
    /// Deltas are taken against the stored values before SetHP and SetMP overwrite them. Example:
    /// stored HP 800 of max 1000 and hp 650 give dvHp = -150, so the hit effect and "-150" text
    /// play, the bar goes to 0.65, and 0.65 &lt; 0.7 applies the broken texture. Gains show "+"
    /// text; mana shows gains only.
    /// </summary>
    public void UpdateCarLiftData(int playerid, int hp, int mp, int isbuff)
    {        
        CarEventLogic car = GetCar(playerid);
        if (car == null)
        {
            return;
        }

        float dvMp = mp - car.GetCurrMP();
        if (dvMp > 0)
        {
            // When text must be shown but the car has no entity, the method returns here before
            // SetHP and SetMP, so the stored values are not updated; the same holds for the two
            // checks below.
            if (car.CarData.entity == null)
            {
                return;
            }
            FlutterCharacter.Instance.AddText(car.CarData.entity.transform, 0, "+" + dvMp, (int)FlutterType.RECOVERMP, 0);
        }

        float dvHp = hp - car.GetCurrHP();
        if (dvHp > 0)
        {
            if (car.CarData.entity == null)
            {
                return;
            }
            FlutterCharacter.Instance.AddText(car.CarData.entity.transform, 0, "+" + dvHp, (int)FlutterType.RECOVERHEALTH, 0);
        }
        else if (dvHp < 0)
        {
            if (car.CarData.entity == null)
            {
                return;
            }
            EffectData data = SingletonTable<EffectDataManager>.Instance.GetItem(303);
            car.PlayEffect(data.ResourceName, 2, false);
            FlutterCharacter.Instance.AddText(car.CarData.entity.transform, 0, ""+dvHp, (int)FlutterType.BLOOD, 0);
        }
        car.SetHP(hp);
        car.SetMP(mp);
        // Bars refresh only for values that changed, while the texture check below runs on every
        // call whose HP ratio is under 0.7.
        if (HaemalStrandManager.Instance().GetHaemalStrand(playerid) != null)
        {
            if (dvMp != 0)
            {
                HaemalStrandManager.Instance().GetHaemalStrand(playerid).SetSliderMP((float)car.GetCurrMP() / (float)car.GetMaxMP());
            }
            if (dvHp != 0)
            {
                HaemalStrandManager.Instance().GetHaemalStrand(playerid).SetSliderHP((float)car.GetCurrHP() / (float)car.GetMaxHP());
            }
        }
        float percent = (float)car.GetCurrHP() / (float)car.GetMaxHP();
        if (percent < 0.7f)
        {
            car.SetBreakenTexture();
        }
    }

    public void UseSkill(int playerid, int skillid)
    {
        CarEventLogic car = GetCar(playerid);
        if (car == null)
        {
            return;
        }
        
        car.OnReceiveReleaseSkill(skillid);
    }

    public void BeAttack(int playerid, int skillid)
    {
        CarEventLogic car = GetCar(playerid);
        if (car == null)
        {
            return;
        }

        car.OnReceiveBeattack(skillid);
    }

    public virtual void DealUI()
    {
        UISingleton<GameOverCtrl>.Instance.Init();
    }

    protected void PreloadUI()
    {
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIResurgenceView);
    }

    protected void PreloadEffect()
    {
        // the meteorite pool: as many as a shower drops (params)
        _battletraps.Preloading(SingletonTable<ParamsDataManager>.Instance.GetItem(7).value);
    }

    public BattleSceneTraps BattleTrap
    {
        get { return _battletraps; }
    }

    public Camera MainCamera
    {
        get { return CarCamera; }
    }

    public void ChangeOwnerAI(int id, int ownerid)
    {
        // Hands car id over to ownerid and marks it AI-driven (ai = 1) before its AI is reset.
        CarEventLogic car = GetCar(id);
        car.CarData.ownerid = ownerid;
        car.CarData.ai = 1;
        car.resetAI();
        // The new owner numbers its packets from its own counter.
        car.m_CarBehaviour._RecvLastK = 0;
    }

    public virtual void ShowResultUI(ZalviTix.s2c_battleresult msg)
    {
        // Settlement is flagged through CoreGame's GameLogicInstance rather than through this, so
        // it reaches whichever logic CoreGame holds.
        UISingleton<GameOverCtrl>.Instance.SetGameoverData(msg);

        CoreGame.Instance.GameLogicInstance.GameSettlement(true);
    }

    public virtual void AddCar(battledata[] car, int bossID)
    {        
    }

    /// <summary>
    /// Removes only the first car with this playerid; it neither destroys the car nor touches
    /// CarOwner.
    /// </summary>
    public void DeleteCar(int playerid)
    {
        for (int i = 0; i < _battlecars.Count; i ++)
        {
            if (playerid == _battlecars[i].CarData.playerid)
            {
                _battlecars.RemoveAt(i);
                return;
            }
        }
    }
}
