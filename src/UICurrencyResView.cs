/*
 * Shows the player's gold and diamond counts, turns clicks on the add and tip buttons into named
 * dispatcher events, and can count a label up or down to a new value. SetGlodAnimation and
 * SetDiamondAnimation read the current number back from the label, pick a step size with
 * GetAveragedifference, and run a coroutine that writes each step until the target is reached. The
 * labels must hold plain integers, such as those written by SetLb_Gold and SetLb_Diamond, before
 * an animation starts.
 */
using System;
using System.Collections;
using UnityEngine;

public class UICurrencyResView : UIWindowViewBase
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private GameObject gembox;
    [SerializeField]
    private GameObject goldbox;
    [SerializeField]
    private GameObject Btn_AddGem;
    [SerializeField]
    private GameObject Btn_AddGold;
    [SerializeField]
    private UILabel Lb_Gold;
    [SerializeField]
    private UILabel Lb_Diamond;
    /// <summary>
    /// 金币icon的Object
    /// </summary>
    [SerializeField]
    private GameObject _objGold;
    /// <summary>
    /// 钻石icon的Object
    /// </summary>
    [SerializeField]
    private GameObject _objdim;
    public GameObject Btn_tipGem;
    public GameObject Btn_tipGold;
    public Animation _Animation;
    /// <summary>
    /// The running count-up for each label, kept so that a new call can stop it first.
    /// </summary>
    private Coroutine _goldRoutine;
    private Coroutine _diamondRoutine;

    protected override void OnStart()
    {
        base.OnStart();
    }

    private void finish(object param)
    {

    }

    /// <summary>
    /// Buttons are matched by name, ignoring case; the first branch whose assigned button shares
    /// the clicked name dispatches its event.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_AddGem != null && go.name.Equals(Btn_AddGem.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICurrencyResView_Btn_AddGem");
        }
        else if (Btn_AddGold != null && go.name.Equals(Btn_AddGold.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICurrencyResView_Btn_AddGold");
        }
        else if (Btn_tipGem != null && go.name.Equals(Btn_tipGem.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICurrencyResView_Btn_tipGem");
        }
        else if (Btn_tipGold != null && go.name.Equals(Btn_tipGold.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UICurrencyResView_Btn_tipGold");
        }
    }

    public void SetRootLocalPostion(Vector3 localPosition)
    {
        root.transform.localPosition = localPosition;
    }

    /// <summary>
    /// 设置金币UILabel数值
    /// </summary>
    /// <param name="num"></param>
    public void SetLb_Gold(Int32 num)
    {
        Lb_Gold.text = num.ToString();
    }

    /// <summary>
    /// 设置Dimond的UI数值
    /// </summary>
    /// <param name="num"></param>
    public void SetLb_Diamond(Int32 num)
    {
        Lb_Diamond.text = num.ToString();
    }

    /// <summary>
    /// 执行数字增加动画
    /// </summary>
    /// <param name="target"></param>
    public void SetGlodAnimation(Int32 target)
    {
        // Int32.Parse throws if the label holds anything other than an integer, empty text
        // included.
        var cur = Int32.Parse(Lb_Gold.text);
        // Each call stops any count-up still running and starts its own coroutine, so only one
        // counter writes the label.
        if (_goldRoutine != null)
        {
            StopCoroutine(_goldRoutine);
        }
        _goldRoutine = StartCoroutine(StartGoldAnimation(cur, GetAveragedifference(target, cur), target));
    }

    /// <summary>
    /// 执行数字增加动画
    /// </summary>
    /// <param name="target"></param>
    public void SetDiamondAnimation(int target)
    {
        var cur = Int32.Parse(Lb_Diamond.text);
        // Same stop-then-start pattern as the gold counter, for the diamond label.
        if (_diamondRoutine != null)
        {
            StopCoroutine(_diamondRoutine);
        }
        _diamondRoutine = StartCoroutine(StartDiamondAnimation(cur, GetAveragedifference(target, cur), target));
    }

    /// <summary>
    /// 获得随机的差异值
    /// </summary>
    /// <param name="target"></param>
    /// <param name="cur"></param>
    /// <returns></returns>
    private Int32 GetAveragedifference(Int32 target, Int32 cur)
    {
        // Unity's integer Random.Range excludes its upper bound, so the change is split into 20 to
        // 29 steps. Integer division truncates toward zero. A change smaller than the step count
        // gives a step of 1 or -1, and no change at all gives 1. For 100 to 1000 over 25 steps,
        // the step is 36.
        var num = UnityEngine.Random.Range(20, 30);
        var diffent = target - cur;
        var AveragNum = diffent / num;
        if (AveragNum == 0)
        {
            if (diffent < 0)
            {
                AveragNum = -1;
            }
            else
            {
                AveragNum = 1;
            }
        }

        return AveragNum;
    }

    /// <summary>
    /// 金币数字增加动画
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="Averagedifference"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    IEnumerator StartGoldAnimation(Int32 cur, Int32 Averagedifference, Int32 target)
    {
        // Adds the step on each pass and stops once the value passes the target, writing the
        // target itself last. From 100 to 1000 with step 36, the 25th pass shows exactly 1000 and
        // the 26th reaches 1036, which is clamped to 1000. With a step of 31 (900 over 29 steps),
        // the last step shown is 999 before the clamp.
        while (true)
        {
            cur += Averagedifference; ;
            if (Averagedifference < 0 && cur < target)
            {
                cur = target;
                SetLb_Gold(cur);
                StopCoroutine(StartGoldAnimation(0, 0, 0));
                break;
            }
            if (Averagedifference > 0 && cur > target)
            {
                cur = target;
                SetLb_Gold(cur);
                StopCoroutine(StartGoldAnimation(0, 0, 0));
                break;
            }
            if (Averagedifference == 0)
            {
                break;
            }

            SetLb_Gold(cur);
            // WaitForSeconds resumes at most once per frame, so the counter advances no more than
            // one step per frame.
            yield return new WaitForSeconds(0.01f);
            
        }
    }

    /// <summary>
    /// 钻石数字增加动画
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="Averagedifference"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    IEnumerator StartDiamondAnimation(Int32 cur, Int32 Averagedifference, Int32 target)
    {
        // Same loop as StartGoldAnimation, writing the diamond label.
        while (true)
        {
            cur += Averagedifference; ;
            if (Averagedifference < 0 && cur < target)
            {
                cur = target;
                SetLb_Diamond(cur);
                StopCoroutine(StartDiamondAnimation(0, 0, 0));
                break;
            }
            if (Averagedifference > 0 && cur > target)
            {
                cur = target;
                SetLb_Diamond(cur);
                StopCoroutine(StartDiamondAnimation(0, 0, 0));
                break;
            }
            if (Averagedifference == 0)
            {
                break;
            }

            SetLb_Diamond(cur);
            yield return new WaitForSeconds(0.01f);

        }
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void SetUI()
    {
        
    }

    public void OnHide()
    {
        // OnHide and OnShow only toggle the root object.
        root.SetActive(false);
    }

    public void OnShow()
    {
        root.SetActive(true);
    }

   

    /// <summary>
    /// Returns Vector3.zero when the add-gold button is unassigned; otherwise returns the gold
    /// icon's world position.
    /// </summary>
    public UnityEngine.Vector3 getGoldPos()
    {
        if (Btn_AddGold == null)
        {
            return UnityEngine.Vector3.zero;
        }
        return _objGold.transform.position;
    }

    /// <summary>
    /// Same for the diamond icon, keyed on the add-gem button.
    /// </summary>
    public UnityEngine.Vector3 getDimPos()
    {
        if (Btn_AddGem == null)
        {
            return UnityEngine.Vector3.zero;
        }
        return _objdim.transform.position;
    }

    protected override void OnOpen() { }
}
