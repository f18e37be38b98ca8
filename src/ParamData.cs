using System.Collections.Generic;
using UnityEngine;
using ZalviTix;

/// <summary>
/// Bag of values handed from a request to its callback (asset loads, scene loads, effects,
/// popups). Each constructor fills the fields its callers read back; the rest keep defaults.
/// </summary>
public class ParamData
{
    public int iParam;
    public int iParam2;
    public int iParam3;
    public int iParam4;
    public float fParam;
    public bool bParam;
    public string szParam;
    public Vector3 v;
    public GameObject Obj;
    public GameObject Obj2;
    public CarEventLogic _CarEventLogic;
    public FittingData _FittingData;
    public stMyCar _stMyCar;
    public List<AwardData> AwardDatalist;
    public UIASSETS_ID UI_Asset_ID;
    public s2c_achievementdata[] _achevementLst;
    public battledata[] _battledatas;
    public s2c_beinvited _S2CBeinvited;
    public EffectLoadFinishCallBack effectLoadFinishCallBack;

    // UI effects (EffectMgr.PlayUIEffect)
    public Transform _t;
    public Vector3 _v;
    public bool _mutualexclusion;
    public bool _continuity;
    public float _time;
    public float _delay;

    public ParamData() { }

    public ParamData(int _iParam) { iParam = _iParam; }

    public ParamData(int _iParam, int _iParam2) { iParam = _iParam; iParam2 = _iParam2; }

    public ParamData(int _iParam, int _iParam2, int _iParam3, int _iParam4)
    {
        iParam = _iParam; iParam2 = _iParam2; iParam3 = _iParam3; iParam4 = _iParam4;
    }

    public ParamData(int _iParam, Vector3 _pos) { iParam = _iParam; v = _pos; }

    public ParamData(Vector3 _pos) { v = _pos; }

    public ParamData(GameObject _obj) { Obj = _obj; }

    public ParamData(GameObject _obj, int _iParam) { Obj = _obj; iParam = _iParam; }

    public ParamData(GameObject _obj, CarEventLogic _logic) { Obj = _obj; _CarEventLogic = _logic; }

    /// <summary>
    /// The role object goes to Obj2 and the car to Obj, so a headwear callback finds the role's
    /// head bone in Obj2 and carries on loading the car's parts from Obj.
    /// </summary>
    public ParamData(GameObject _obj2, GameObject _obj, CarEventLogic _logic)
    {
        Obj2 = _obj2; Obj = _obj; _CarEventLogic = _logic;
    }

    public ParamData(CarEventLogic _logic, bool _bParam) { _CarEventLogic = _logic; bParam = _bParam; }

    public ParamData(FittingData _fittingData) { _FittingData = _fittingData; }

    public ParamData(stMyCar _car) { _stMyCar = _car; }

    public ParamData(List<AwardData> _awards) { AwardDatalist = _awards; }

    public ParamData(UIASSETS_ID _id) { UI_Asset_ID = _id; }

    public ParamData(s2c_achievementdata[] _lst) { _achevementLst = _lst; }

    public ParamData(battledata[] _datas) { _battledatas = _datas; }

    public ParamData(int _iParam, s2c_beinvited _beinvited, int _iParam2, string _szParam)
    {
        iParam = _iParam; _S2CBeinvited = _beinvited; iParam2 = _iParam2; szParam = _szParam;
    }

    /// <summary>
    /// A pooled battle effect at a world point: szParam is its name, fParam its play time.
    /// </summary>
    public ParamData(string _name, float _fParam, Vector3 _pos, EffectLoadFinishCallBack _callBack)
    {
        szParam = _name; fParam = _fParam; v = _pos; effectLoadFinishCallBack = _callBack;
    }

    public ParamData(string _name, float _fParam, Transform _emitter, EffectLoadFinishCallBack _callBack)
    {
        szParam = _name; fParam = _fParam; _t = _emitter; effectLoadFinishCallBack = _callBack;
    }

    public ParamData(string _name, Transform _emitter, bool _mutual, float _playTime, float _delayTime)
    {
        szParam = _name; _t = _emitter; _mutualexclusion = _mutual; _time = _playTime; _delay = _delayTime;
    }

    public ParamData(string _name, Vector3 _pos, bool _mutual, float _playTime, float _delayTime)
    {
        szParam = _name; _v = _pos; _mutualexclusion = _mutual; _time = _playTime; _delay = _delayTime;
    }

    public ParamData(string _name, Vector3 _pos, float _playTime, bool _chain)
    {
        szParam = _name; _v = _pos; _time = _playTime; _continuity = _chain;
    }

    public ParamData(string _name, Transform _emitter, float _playTime, bool _chain)
    {
        szParam = _name; _t = _emitter; _time = _playTime; _continuity = _chain;
    }
}
