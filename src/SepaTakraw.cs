/*
 * Simulates kickable balls whose server state and client-side physics are kept in step.
 * SepaTakrawItem builds or reactivates one SepaTakrawEntity per ball ID from server messages and
 * routes later position and delete messages to them by ID. When the local player's car, or an AI
 * car it owns, hits a resting ball, the entity computes a push away from the contact, slows it
 * frame by frame in Move, and reports its x and z to the server. Balls pushed by other clients
 * instead ease toward the positions the server relays. A ball that enters water sinks and then
 * reports itself to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalviTix;
using System;

public class SepaTakrawEntity : MonoBehaviour
{
    /// <summary>
    /// True while a local kick is in progress; it gates the position reports and Move in Update.
    /// </summary>
    private bool bSend;
    private float _curTime;

    public int ID;

    /// <summary>
    /// Ground-level point where the kick direction's ray first meets a Wall-tagged collider, or the
    /// origin when no wall was hit.
    /// </summary>
    Vector3 WallEndPoint = Vector3.zero;

    /// <summary>
    /// Target taken from server-synced positions, and the SmoothDamp velocity carried between
    /// frames.
    /// </summary>
    Vector3 movepos = Vector3.zero, vel = Vector3.zero;
    Vector3 relativeVelocity;
    Vector3 rotateDir;
    /// <summary>
    /// Current kick speed in units per second, which also scales the spin; zero or below means the
    /// ball is at rest.
    /// </summary>
    float relative;

    /// <summary>
    /// Set when a server position arrives; from then on, balls controlled elsewhere follow movepos
    /// instead of being simulated.
    /// </summary>
    bool bImpact;
    int userId;

    /// <summary>
    /// Owner of the car named in the last position message, so that an AI car of the local player
    /// also counts as local.
    /// </summary>
    int OwnAIId;

    SepaTakrawItem m_SepaTakrawItem;

    private float m_position_y;
    private GameObject[] m_waters;
    private string _ResourceName;
    private Vector3 droppos;
    private bool bDropWater;
    private bool bAboveLayer;
    private IceLayerEntity IceLayer;
    private Vector3 point;
    private GameObject childEffect;

    public void SetData(int _Id, SepaTakrawItem _SepaTakrawItem)
    {
        ID = _Id;
        m_SepaTakrawItem = _SepaTakrawItem;
    }

    void Start()
    {
        relative = 0;
        m_waters = GameObject.FindGameObjectsWithTag("Water");
        bContain = true;
        bDropWater = false;
    }

    void Update()
    {
        // Balls moved by another client are only interpolated toward the server position; local
        // kicks fall through to the simulation below.
        if (bImpact)
        {
            if (!CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(userId) && !CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(OwnAIId))
            {
                // The smoothing time is four frames' worth of time, and speed is capped at 1000.
                transform.position = Vector3.SmoothDamp(transform.position, movepos, ref vel, Time.deltaTime * 4, 1000);
                return;
            }
        }

        if (!bSend)
        {
            return;
        }

        // At most one report goes out per frame, and only once _RecvRate seconds have passed since
        // _curTime; type 2 marks a ball, while TimeBoomEntity sends 1.
        if (Time.realtimeSinceStartup - _curTime >= CommonDefines._RecvRate)
        {
            NetRequest.Send_Syn_Boom_Ball(2, CoreGame.Instance.ClientPlayerInstance.playerID, ID, transform.position.x, transform.position.z);
        }

        Move();
    }

    void LateUpdate()
    {
        // Sinking runs after every Update, so it acts on the position Move left this frame.
        OnDropWater();
    }

    void OnDropWater()
    {
        if (!bDropWater)
        {
            return;
        }

        // Once the ball is more than 2 units from the car height, it plays effect 305 at ground
        // level, tells the server the ball is gone and stops sinking.
        if (Mathf.Abs(transform.position.y - CommonDefines._carposition_y) > 2)
        {
            EffectMgr.Instance().PlayBattleEffect(SingletonTable<EffectDataManager>.Instance.GetItem(305).ResourceName, new Vector3(transform.position.x, 0, transform.position.z), 1, null, null);
            NetRequest.Send_enter_caneball(0, ID);
            bDropWater = false;
            return;
        }
        // Until then it sinks straight down at 10 units per second, keeping x and z.
        droppos.x = transform.position.x;
        droppos.z = transform.position.z;
        droppos.y = transform.position.y - Time.deltaTime * 10;
        this.transform.position = droppos;
    }

    /// <summary>
    /// 设置掉入水池
    /// </summary>
    /// <param name="bDrop"></param>
    public void SetDropWater(bool bDrop)
    {
        // A ball resting on a layer above the water does not fall in.
        if (bAboveLayer)
        {
            return;
        }
        bDropWater = true;
    }

    public void SetbIceArea(IceLayerEntity _IceLayerEntity)
    {
        // Stored so OnDestroySelf can clear the layer's reference to this ball.
        IceLayer = _IceLayerEntity;
    }

    public void SetbAboveLayer(bool aboveLayer)
    {
        bAboveLayer = aboveLayer;
    }

    /// <summary>
    /// 接收服务器同步下来的球体位置，使球体运动到该位置
    /// </summary>
    /// <param name="_userId"></param>
    /// <param name="x"></param>
    /// <param name="z"></param>
    public void OnReceivePosData(int _userId,float x, float z)
    {
        bImpact = true;
        userId = _userId;
        // For an AI car the owner id is kept, so Update treats the ball as local when that owner
        // is the local player; if the car is unknown, the previous owner id stays.
        CarEventLogic carBehaviour = CoreGame.Instance.GameLogicInstance.GetCar(_userId);
        if (carBehaviour != null)
        {
            OwnAIId = carBehaviour.CarData.ownerid;
        }
        movepos.x = x;
        movepos.z = z;
        // Height is kept, since the server only syncs x and z.
        movepos.y = transform.position.y;
    }

    void Move()
    {
        // Speed starts at 60 and falls by 1.4 each frame. The ball moves while speed is above 2,
        // so 42 frames move (60, 58.6 … 2.6); the next frame sees 1.2, stops the kick and hides
        // the trail.
        if (relative <= 2)
        {
            relative = 0;
            bSend = false;
            if (childEffect != null)
            {
                childEffect.SetActive(false);
            }
            return;
        }

        // The ball is compared on the ground plane because WallEndPoint has y set to 0.
        ballPos.x = transform.position.x;
        ballPos.y = 0;
        ballPos.z = transform.position.z;

        // Within 1.6 units of the wall point the kick ends, and the server is told with player id
        // 0.
        if (Vector3.Distance(WallEndPoint, ballPos) < 1.6f)
        {
            NetRequest.Send_enter_caneball(0, ID);
            relative = 0;
            bSend = false;
            return;
        }
        // Translate uses world space so the ball's own spin does not bend its path; the spin is 20
        // degrees per second for each unit of speed.
        this.transform.Translate(relativeVelocity * Time.deltaTime * relative, Space.World);
        this.transform.Rotate(rotateDir, Time.deltaTime * relative * 20.0f);
        relative -= 1.4f;
    }

    //碰撞到物体
    void OnCollisionEnter(Collision collision)
    {
        // While the ball is still moving, a contact goes to OncConstraint instead of starting a
        // new kick.
        if (relative > 0)
        {
            OncConstraint(collision);
            return;
        }

        CarEvent carEvent = collision.gameObject.GetComponent<CarEvent>();
        if (carEvent == null)
        {
            return;
        }
        if (carEvent.m_CarBehaviour == null)
        {
            return;
        }
        // Only the local player's car, or an AI car it owns, can kick; other clients learn of the
        // kick through server sync.
        if (!CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(carEvent.m_CarBehaviour.playerId) && !CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(carEvent.m_CarBehaviour.ownerid))
        {
            return;
        }

        // The push points from the contact point to the ball's centre, flattened and normalised,
        // so the ball is driven away horizontally.
        point = collision.contacts[0].point;
        relativeVelocity = transform.position - point;
        relativeVelocity.y = 0;
        relativeVelocity.Normalize();
        rotateDir = GetVerticalDir(relativeVelocity);
        relative = 60f;
        bSend = true;

        // A 100-unit ray along the push finds where the ball will meet a wall.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, relativeVelocity, 100);
        WallEndPoint = GetGrounderEndPoint(hits);
        WallEndPoint.y = 0;
        // The trail effect is loaded on the first kick and only toggled on later ones.
        if (childEffect != null)
        {
            childEffect.SetActive(true);
        }
        else
        {
            OnCreateEffect();
        }

        NetRequest.Send_Active_CaneBall(this.ID);
    }

    void OnCreateEffect()
    {
        EffectData _effectdata = SingletonTable<EffectDataManager>.Instance.GetItem(410);
        if (_effectdata == null)
        {
            return;
        }
        this._ResourceName = _effectdata.ResourceName;
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _effectdata.ResourceName, LoadCallBack, new ParamData());
    }

    void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        // Parented with an identity local transform so the effect follows and spins with the ball.
        childEffect = UnityEngine.Object.Instantiate(asset) as GameObject;
        childEffect.transform.parent = this.transform;
        childEffect.transform.localPosition = Vector3.zero;
        childEffect.transform.localRotation = Quaternion.identity;
        childEffect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Returns a horizontal vector perpendicular to dir, used as the spin axis, with its sign
    /// chosen per quadrant: (1,0,0) gives (0,0,-1), and (0.6,0,-0.8) gives (0.8,0,0.6).
    /// </summary>
    Vector3 GetVerticalDir(Vector3 dir)
    {
        if (dir.x >= 0 && dir.z >= 0)
        {
            return new Vector3(dir.z, 0, -dir.x);
        }
        if (dir.x >= 0 && dir.z < 0)
        {
            return new Vector3(-dir.z, 0, dir.x);
        }
        if (dir.x < 0 && dir.z < 0)
        {
            return new Vector3(dir.z, 0, -dir.x);
        }
        if (dir.x < 0 && dir.z >= 0)
        {
            return new Vector3(-dir.z, 0, dir.x);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 得到墙面碰撞点
    /// </summary>
    /// <param name="hits"></param>
    /// <returns></returns>
    Vector3 GetGrounderEndPoint(RaycastHit[] hits)
    {
        // Takes the first Wall-tagged hit in the array's order.
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject.tag == "Wall")
            {
                return hits[i].point;
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 得到水池碰撞点
    /// </summary>
    /// <param name="hits"></param>
    /// <returns></returns>
    Vector3 GetDropWaterPoint(RaycastHit[] hits)
    {
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.gameObject.tag == "Water")
            {
                return hits[i].point;
            }
        }
        return Vector3.zero;
    }

    void OncConstraint(Collision collision)
    {
        // Sends the struck car's player id with this ball's ID; contacts that are not cars are
        // ignored.
        CarEvent carEvent = collision.gameObject.GetComponent<CarEvent>();
        if (carEvent != null)
        {
            NetRequest.Send_enter_caneball(carEvent.m_CarBehaviour.playerId, ID);
        }
    }


    public void OnDestroySelf()
    {
        // Clears the ice layer's link, then deactivates the ball instead of destroying it, so
        // SepaTakrawItem can reactivate the same entity by ID.
        if (IceLayer != null)
        {
            IceLayer.m_entity = null;
        }

        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // _ResourceName is set only once the trail effect was requested, so a ball that was never
        // kicked unloads nothing.
        if (_ResourceName == null || _ResourceName == string.Empty)
        {
            return;
        }
        AssetInfoMgr.Instance.DeleteAssetBundle(_ResourceName, true);
    }

    bool bContain;
    void ErgodicityWaters()
    {
        if (!bContain)
        {
            return;
        }

        for (int i = 0; i < m_waters.Length; i++)
        {
            BoxCollider box = m_waters[i].GetComponent<BoxCollider>();
            if (box == null)
            {
                continue;
            }
            if (BoxColliderContain(box, this.transform.position))
            {
                bContain = false;
                bDropWater = true;
                break;
            }
        }
    }
    Vector3 realsize;
    public bool BoxColliderContain(BoxCollider box, Vector3 point)
    {
        Vector3 center = box.center;
        Vector3 size = box.size;
        Vector3 realCenter = box.center + this.transform.position;
        
        realsize.x = size.x * this.transform.localScale.x * 0.5f;
        realsize.y = size.y * this.transform.localScale.y * 0.5f;
        realsize.z = size.z * this.transform.localScale.z * 0.5f;
        if (point.x > realCenter.x - realsize.x && point.x < realCenter.x + realsize.x &&
            point.y > realCenter.y - realsize.y && point.y < realCenter.y + realsize.y &&
            point.z > realCenter.z - realsize.z && point.z < realCenter.z + realsize.z)
        {
            return true;
        }
        return false;
    }

    Vector3 ballPos = Vector3.zero;
}

/// <summary>
/// Keeps every ball in a list and also keyed by ball ID; the dictionary is what blocks duplicates
/// during creation.
/// </summary>
public class SepaTakrawItem
{
    public List<SepaTakrawEntity> _items = new List<SepaTakrawEntity>();
    public Dictionary<int, SepaTakrawEntity> _itemDics = new Dictionary<int, SepaTakrawEntity>();
    private ZalviTix.s2c_syn_cane_ball _msg;
    private int IDIndex;
    private string _ResourceName;

    public void OnEnter(ZalviTix.s2c_syn_cane_ball msg)
    {
        _msg = msg;
        Create(msg.items);
    }

    /// <summary>
    /// Nothing is created when effect 415 is missing from the table.
    /// </summary>
    void Create(cane_ball[] items)
    {
        EffectData item = SingletonTable<EffectDataManager>.Instance.GetItem(415);
        if (item == null)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            CreateAndUpdate(items[i].ballid, items[i]);
        }
    }

    void CreateAndUpdate(int Id, cane_ball item)
    {
        // A known ID is reactivated and moved to the server's x and z at height 1.
        if (_itemDics.ContainsKey(Id))
        {
            _itemDics[Id].gameObject.SetActive(true);
            _itemDics[Id].transform.position = new Vector3(item.item.x, 1, item.item.z);
            return;
        }
        EffectData _item = SingletonTable<EffectDataManager>.Instance.GetItem(415);
        if (_item == null)
        {
            return;
        }
        _ResourceName = _item.ResourceName;
        // Loading is asynchronous; a second message for the same ID before the callback runs
        // starts a second load, whose callback finds the ID taken and is dropped.
        AssetInfoMgr.Instance.LoadAsset(EAssetType.EAssetType_Effect, _item.ResourceName, LoadCallBack, new ParamData(item.ballid,new Vector3(item.item.x,1,item.item.z)));
    }

    void LoadCallBack(UnityEngine.Object asset, ParamData param)
    {
        if (_itemDics.ContainsKey(param.iParam))
        {
            return;
        }
        GameObject _obj = UnityEngine.Object.Instantiate(asset) as GameObject;
        // IDIndex counts instantiations to give each object a distinct name; it is not the ball
        // ID.
        IDIndex++;
        _obj.name = "SepaTakraw_" + IDIndex;
        _obj.transform.position = param.v;
        SepaTakrawEntity m_SepaTakrawEntity = _obj.AddComponent<SepaTakrawEntity>();
        Rigidbody _rb = _obj.AddComponent<Rigidbody>();
        // Y is frozen so collisions push the ball only along the ground.
        _rb.constraints = RigidbodyConstraints.FreezePositionY;
        m_SepaTakrawEntity.SetData(param.iParam, this);
        _items.Add(m_SepaTakrawEntity);
        _itemDics.Add(param.iParam, m_SepaTakrawEntity);
    }

    /// <summary>
    /// 让C端执行P端
    /// </summary>
    /// <param name="msg"></param>
    public void UpdatePosition(ZalviTix.s2c_syn_boom_ball_pos msg)
    {
        // Every list entry with a matching ID receives the position.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].ID == msg.id)
            {
                _items[i].OnReceivePosData(msg.userid, msg.x, msg.z);
            }
        }
    }

    /// <summary>
    /// 删除毽球
    /// </summary>
    /// <param name="msg"></param>
    public void OnDeleteSepaTakraw(ZalviTix.syn_delete_caneball msg)
    {
        int _caneballID = msg.ballid;
        SepaTakrawEntity entity = GetEntity(_caneballID);
        if (entity != null)
        {
            entity.OnDestroySelf();
        }
    }

    public SepaTakrawEntity GetEntity(int ballId)
    {
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].ID == ballId)
            {
                return _items[i];
            }
        }
        return null;
    }

    public void ClearData()
    {
        // Unloads the ball bundle and empties the list.
        AssetInfoMgr.Instance.DeleteAssetBundle(_ResourceName, true);
        _items.Clear();
    }
}
