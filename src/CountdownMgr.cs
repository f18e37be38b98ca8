/*
 * Runs a per-frame countdown: after a one-second delay it counts 180 seconds down in team battles
 * and then stops, while other modes stop at once.
 */
using ZalviTix;
public class CountdownMgr
{
    public const float time = 180;
    bool isStart;
    bool isDelay;
    /// <summary>
    /// The starting 30 is replaced by time when the constructor calls Init.
    /// </summary>
    private float intervalTime = 30;
    private float delayTime = 1.0f;

    

    public CountdownMgr() 
    {
        Init();
    }

    /// <summary>
    /// Does not reset delayTime, so once the first delay has run out, a later Init ends the delay
    /// on the next update.
    /// </summary>
    public void Init()
    {
        intervalTime = time;
        isStart = true;
        isDelay = true;
    }

    public void OnUpdate()
    {
        if (!isStart)
        {
            return;
        }
        if (isDelay)
        {
            delayTime -= UnityEngine.Time.deltaTime;
            if (delayTime <= 0.0f) 
            {
                isDelay = false;
            }
        }
        else
        {
            //非双人对战则直接不进行判断
            if (CoreGame.Instance.GameMode != battletype.BATTLETYPE_TEAM) 
            { 
                isStart = false;
                return;
            }
            intervalTime -= UnityEngine.Time.deltaTime;
            if (intervalTime <= 0.0f)
            {
                isStart = false;
                intervalTime = time;
            }
        }
    }
}
