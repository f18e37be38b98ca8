/*
 * Keeps a bar over a tracked transform, showing a name, an HP fill, an optional MP fill and a rank
 * badge. InitHaemalStrand chooses sprites from the game mode and from whether this is the local
 * player or which team it is on. It then sets the rank, name and followed transform and marks the
 * bar ready. While a battle is running, each LateUpdate calls SyncPos, which moves the bar to the
 * target, turns it to match the main camera and scales it by camera distance. The setters update
 * their values independently of positioning.
 */
using UnityEngine;
using ZalviTix;

/// <summary>
/// 血条
/// </summary>
public class HaemalStrand : MonoBehaviour
{
    private Transform Head;

    //格式化系数,决定血条在UI上的大小,
    private float Fomat = 12.0F;

    private Camera uiCamera;

    private bool isinit = false;

    public UILabel m_lable;

    public UISprite m_hpSlider;          //HP血条

    public UISprite m_mpSlider;          //MP血条
    public UISprite icon;                //头像

    public UISprite sp_rank;              //排行placing

    public GameObject Chief;

    private void LateUpdate()
    {
        if (CoreGame.Instance.InBattle())
        {
            SyncPos();
        }
    }

    /// <summary>
    /// 设置HP
    /// </summary>
    /// <param name="value"></param>
    public void SetSliderHP(float value)
    {
        m_hpSlider.fillAmount = value;
    }
    /// <summary>
    /// 设置排名
    /// </summary>
    /// <param name="rank"></param>
    public void SetRank(int rank)
    {
        // Only ranks 1 to 3 show a badge, with the rank appended to the sprite name; for example,
        // 2 gives "zhandouyemian_di2". A rank of 0, a negative rank or a rank of 4 or more hides
        // the badge.
        if (rank <= 3 && rank > 0)
        {
            sp_rank.gameObject.SetActive(true);
            sp_rank.spriteName = "zhandouyemian_di"+rank;
        }
        else
        {
            sp_rank.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 设置MP
    /// </summary>
    /// <param name="value"></param>

    public void SetSliderMP(float value)
    {
        // The MP sprite is optional, so a missing reference is silently ignored.
        if(m_mpSlider == null)
        {
            return;
        }
        m_mpSlider.fillAmount = value;
    }


    /// <summary>
    /// 武将名称和玩家名称
    /// </summary>
    public void InitHaemalStrand(Transform _transform, string _name,int userid,int team,bool bChief)
    {
        // In these two modes the HP colour depends on whether userid is the local player, and the
        // chief marker follows bChief. In all other modes the colour and icon depend on the team:
        // 0 gets one sprite pair and any other value gets the other.
        if (CoreGame.Instance.GameMode == battletype.BATTLETYPE_DRIVER || CoreGame.Instance.GameMode== battletype.BATTLETYPE_CareerMode)
        {
            icon.gameObject.SetActive(false);
            if (CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(userid))
            {
                m_hpSlider.spriteName = "zhandouyemian_xuetiaolan";
            }
            else
            {
                m_hpSlider.spriteName = "zhandouyemian_xuetiaohong";
            }
            Chief.SetActive(bChief);
        }
        else
        {
            Chief.SetActive(false);
            icon.gameObject.SetActive(true);
            if (team == 0)
            {
                m_hpSlider.spriteName = "zhandouyemian_xuetiaohong";
                icon.spriteName = "zhandouyemian_hongdui";
            }
            else
            {
                m_hpSlider.spriteName = "zhandouyemian_xuetiaolan";
                icon.spriteName = "zhandouyemian_landui";
            }
        }
        SetRank(UISingleton<BattleCtrl>.Instance.GetRank(userid));
        uiCamera = UISceneViewBase.Insance.uiCamera;
        Head = _transform;
        m_lable.text = _name;
        // Set last, so SyncPos does nothing until every field above has been assigned.
        isinit = true;
    }

    public void SyncPos()
    {
        if (isinit)
        {
            // A destroyed or unset target leaves the bar where it was.
            if (Head == null)
            {
                return;
            }
            CarEventLogic tempCar = CoreGame.Instance.GameLogicInstance.GetCar(CoreGame.Instance.ClientPlayerInstance.playerID);

            //血条指向主角头顶
            transform.position = Head.position;
            //血条总是朝向相机
            transform.rotation = Camera.main.transform.rotation;

            //根据距离主角的远近控制血条缩放,
            float num = Fomat / Vector3.Distance(Head.position, Camera.main.transform.position);
            // The scale is 72 divided by the distance, clamped to 4–6. For example, a distance of
            // 10 gives 7.2, clamped to 6. A distance of 24 gives 3, raised to 4. Only distances
            // between 12 and 18 give values inside that range.
            float num2 = num * 6.0F;
            if (num2 > 6.0F)
            {
                num2 = 6.0F;
            }

            if (num2 < 4.0F)
            {
                num2 = 4.0F;
            }

            transform.localScale = Vector3.one * num2;
        }
    }

    //3D坐标转换UI坐标
    public Vector3 WorldToUI(Vector3 point)
    {
        // Fetches the camera on demand so that WorldToUI also works before InitHaemalStrand has
        // run.
        if (uiCamera == null)
        {
            uiCamera = UISceneViewBase.Insance.uiCamera;
        }

        Vector3 tpos = Camera.main.WorldToScreenPoint(point);
        Vector3 pos = uiCamera.ScreenToWorldPoint(tpos);
        // Flattens the point onto the UI plane.
        pos.z = 0;

        return pos;
    }
}
