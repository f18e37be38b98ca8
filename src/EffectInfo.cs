/*
 * Holds one effect's playback options, timing, spawned object and finish callback.
 */
using UnityEngine;

public class EffectInfo
{
    public string effectName;//特效名称
    public GameObject _effectObj;
    public float _startTime;
    public float _endTime;
    public bool _isclear;   //为true所有特效一起清除  为false按具体特效名称清除
    public bool _mutualexclusion; //所有已播放的被清除了才能播放
    public bool _continuity;    //每循环2次就会清除
    public float _delay;  //播放延迟
    public bool _isplay;    //是否播放
    public float _destorytime; //销毁时间
    public bool isinpool;
    public bool ispro;

    public EffectPlayFinishCallBack EffectPlayFinish;
    public ParamData param;
    public EffectInfo()
    {
        Init();
    }
    /// <summary>
    /// Resets every field to its default, with ispro the only one starting true; the constructor
    /// calls it, and it can be called again to reuse an instance.
    /// </summary>
    public void Init()
    {
        effectName = string.Empty;
        _effectObj = null;
        _startTime = 0.0F;
        _endTime = 0.0F;
        _isclear = false;
        _mutualexclusion = false;
        _continuity = false;
        _delay = 0.0F;
        _isplay = false;
        _destorytime = 0.0F;
        isinpool = false;
        EffectPlayFinish = null;
        param = null;
        ispro = true;
    }
}
