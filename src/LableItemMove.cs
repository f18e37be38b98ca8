/*
 * Shows a number that follows a 3D target, re-projected each LateUpdate through the game camera
 * and then the UI camera once started. InitCountDown shows a number that a coroutine decrements
 * each second, destroying the object after it passes zero. Init shows a coloured number, plays the
 * label's Animation if it has one, and tweens the label upward along curve over DisappearTime,
 * destroying the object when the tween completes. Both entry points set uiCamera and mUIRoot
 * before isStart, which SynPostion depends on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LableItemMove : MonoBehaviour
{
    /// <summary>
    /// 动画播放时间
    /// </summary>
    private float DisappearTime = 1.0f;
    
    /// <summary>
    /// 当前时间
    /// </summary>
    private float CurrTime = 0;

    /// <summary>
    /// 主相机
    /// </summary>
    private Camera RoleCamera;

    private Camera uiCamera;

    private UIRoot mUIRoot;

    private float Duration = 0.1f;

    private Animation m_Animation;

    /// <summary>
    /// 标签对象
    /// </summary>
    public UILabel lbl;

    /// <summary>
    /// 主角位置
    /// </summary>
    private Vector3 RolePos=Vector3.zero;

    private Vector3 UIpos = Vector3.zero;

    /// <summary>
    /// 跟随目标
    /// </summary>
    private Transform targetObj;

    private float moffset;

    private bool isStart = false;

    private float height;

    /// <summary>
    /// label 动画曲线
    /// </summary>
    private AnimationCurve curve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) });

    /// <summary>
    /// 倒计时数字
    /// </summary>
    int CountDownNum;

    void Awake()
    {
        if (lbl != null)
        {
            m_Animation = lbl.GetComponent<Animation>();
        }
    }

    private void LateUpdate()
    {
        SynPostion();
    }


    /// <summary>
    /// 让UI脚步相对于3d对象
    /// </summary>
    private void SynPostion()
    {
        if (!isStart)
            return;
        if (Time.time > CurrTime)
        {
            CurrTime = Time.time + Duration;
        }
        // If the target is gone, RolePos keeps its last value and the label stays at the last
        // known point.
        if (targetObj != null)
        {
            RolePos = targetObj.position + new Vector3(0f, moffset, 0f);
        }
        Vector3 uipos = RoleCamera.WorldToScreenPoint(RolePos);   
        UIpos = uiCamera.ScreenToWorldPoint(uipos);     

        // The UI-camera world offset from the UIRoot is multiplied by half the active height. For
        // example, 0.5 units to the right with an activeHeight of 720 gives a local x of 180.
        transform.localPosition = new Vector3((UIpos.x - mUIRoot.transform.position.x) * height,
                                              (UIpos.y - mUIRoot.transform.position.y) * height,
                                               transform.localPosition.z);
    }

    public void InitCountDown(Transform target, float offset, Camera _Camera, UIRoot _UIRoot,int _countDownNum)
    {
        uiCamera = _Camera;
        mUIRoot = _UIRoot;

        targetObj = target;
        moffset = offset;
        height = mUIRoot.activeHeight * 0.5f;

        lbl.color = Color.white;
     
        if (RoleCamera == null)
        {
          // Taken from the game logic only when not yet set, so a reused instance keeps its first
          // camera.
          RoleCamera = CoreGame.Instance.GameLogicInstance.MainCamera;
        }
        isStart = true;

        CountDownNum = _countDownNum;
        lbl.text = string.Format("{0}", CountDownNum);
        StartCoroutine(CountDown());
        
    }

    /// <summary>
    /// Starting from 3, the label shows 3, 2, 1 and 0 one second apart. One second after 0 the
    /// value drops below zero, is clamped, and the object is destroyed.
    /// </summary>
    IEnumerator CountDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            CountDownNum--;
            if (CountDownNum < 0)
            {
                CountDownNum = 0;
                StopCoroutine(CountDown());
                Destroy(gameObject);
                break;
            }
            lbl.text = string.Format("{0}", CountDownNum);
        }
    }

    /// <summary>
    /// 初始化浮动对象
    /// </summary>
    /// <param name="target">跟随的目标</param>
    /// <param name="offset">浮动偏移</param>
    /// <param name="_Camera">UI相机</param>
    /// <param name="_UIRoot">UIRoot</param>
    public void Init(Transform target, float offset, Camera _Camera, UIRoot _UIRoot,string number,int type,float proportion,int numbertype)
    {
        uiCamera = _Camera;
        mUIRoot = _UIRoot;
        // A non-zero numbertype plays the scale animation, if the label has one, at half speed
        // and doubles the float time, from 1 to 2 seconds.
        if (numbertype != 0)

        {
            if (m_Animation != null)
            {
                m_Animation["LableScale"].speed = 0.5f;
            }
            DisappearTime = DisappearTime * 2;

        }

        if (m_Animation != null)
        {
            m_Animation.Play();
        }
       

        if (RoleCamera == null)
        {
            RoleCamera = CoreGame.Instance.GameLogicInstance.MainCamera;
        }

        targetObj = target;
        this.moffset = offset;

        height = mUIRoot.activeHeight * 0.5f;

        isStart = true;

        // A type of 1 is green, 2 is red, and any other value is blue.
        if(type==1)
        {
            lbl.color = Color.green;
        }
        else if(type==2)
        {
            lbl.color = Color.red;
        }
        else
        {
            lbl.color = Color.blue;
        }
        //设置数字
        lbl.text = string.Format("{0}", number);
        //设置UI动画曲线
        Transform mtarget = lbl.transform;

          // This local moffset is the tween's end height and does not change the field used for
          // following. For example, a local y of 20 and a proportion of 0.5 give 70.
          float moffset = mtarget.localPosition.y + 100f * proportion;

        // The tween is created paused and kept after it finishes. DOPlayForward on the label
        // transform then plays every tween targeting that transform, and completion destroys the
        // whole object, not just the label.
        Tweener v2 = mtarget.DOLocalMoveY(moffset, DisappearTime, false).SetAutoKill(false).SetEase(curve).Pause().OnComplete(() =>
        {

            Destroy(gameObject);
        });

        mtarget.DOPlayForward();

        

    }

    void OnDestory()
    {
        Destroy(this.gameObject);
    }

}
