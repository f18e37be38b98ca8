/*
 * Holds the logged-in player's client-side state: identity and session values, currencies, season
 * and career statistics, and three id-keyed collections of materials, fittings and cars. Most
 * scalar fields are written through SetX methods and read back through matching properties, with
 * no checks on the values. The array setters replace each collection wholesale, and the
 * single-item setters patch only ids already present. Audio and shake levels are loaded from
 * PlayerPrefs by the Read methods, while the control scheme and camera getters consult PlayerPrefs
 * on every read before falling back to the in-memory value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientPlayer
{
    /// <summary>
    /// Mutable options object handed out by reference through gPlayerSettings, so edits made
    /// through that property change what the ClientPlayer getters return.
    /// </summary>
    public class PlayerSettings
    {
        public OperationType _OperationType;
        public CameraAngle _CameraAngle;
        public float _carRotateRate;
        public float _musicesetup;
        public float _soundsetup;
        public float _shocksetup;
        /// <summary>
        /// Starts with touch controls, low camera and zero volumes; _shocksetup is not assigned
        /// here and keeps the float default of 0 until ReadShocksetup runs.
        /// </summary>
        public PlayerSettings()
        {
            _OperationType = OperationType.Touch;
            _CameraAngle = CameraAngle.low;
            _carRotateRate = 0.0f;
            _musicesetup = 0.0f;
            _soundsetup = 0.0f;
        }
    }
    /// <summary>
    /// Set only through SetFirst; CoreGame.EnterGame reads it to choose the first-run path.
    /// </summary>
    bool _bFirst;
    bool _bLogin;
    int _sessionKey;
    int _playerID;
    int _userID;
    int _exp;
    int _level;
    string _name;
    int _headID;
    int _roleID;
    int _carID;
    int _gold;
    int _diamond;
    int _guide;
    /// <summary>
    /// Keyed by material id, fitting id and car carid; the GetAll methods hand these dictionaries
    /// out live.
    /// </summary>
    Dictionary<int, stMaterial> _materials;
    Dictionary<int, stMyFitting> _fittings;
    Dictionary<int, stMyCar> _cars;
    ZalviTix.s2c_copylevel_cars cCopylevelCars;
    int _thisSeasonDuan;
    int _thisSeasonScore;
    int _allPlayNum;       //玩家历史总局数
    int _allKillNum; //历史总击杀数
    int _maxKillNum;    //历史最高击杀数
    int _firstNum;      //历史夺冠次数
    int _lastSeasonScore;    //上赛季最终积分
    int _maxSeasonScore;    //历史最高积分

    PlayerSettings _playerSettings;
    int _curlevelID;
    int _changenamecount;
    /// <summary>
    /// Season division starts at 101 rather than 0, while the session key, guide step, first flag,
    /// current level and rename count keep their type defaults.
    /// </summary>
    public ClientPlayer()
    {
        _playerSettings = new PlayerSettings();
        _playerID = 0;
        _userID = 0;
        _exp = 0;
        _level = 0;
        _name = string.Empty;
        _headID = 0;
        _roleID = 0;
        _carID = 0;
        _gold = 0;
        _diamond = 0;
        _materials = new Dictionary<int, stMaterial>();
        _fittings = new Dictionary<int, stMyFitting>();
        _cars = new Dictionary<int, stMyCar>();
        cCopylevelCars = null;
        _thisSeasonDuan = 101;
        _thisSeasonScore = 0;
        _allPlayNum = 0;
        _allKillNum = 0;
        _maxKillNum = 0;
        _firstNum = 0;
        _lastSeasonScore = 0;
        _maxSeasonScore = 0;
        _bLogin = false;
    }
    //会话Key
    public void SetSessionKey(int value)
    {
        _sessionKey = value;
    }
    public int SessionKey
    {
        get { return _sessionKey; }
    }
    public void SetPlayerID(int value)
    {
        _playerID = value;
    }
    public int playerID
    {
        get { return _playerID; }
    }
    public void SetUserID(int value)
    {
        _userID = value;
    }
    public int userID
    {
        get { return _userID; }
    }
    public void SetExp(int value)
    {
        _exp = value;
    }
    public int exp
    {
        get { return _exp; }
    }
    public void SetLevel(int value)
    {
        _level = value;
    }
    public int level
    {
        get { return _level; }
    }
    public void SetName(string value)
    {
        _name = value;
    }
    public string name
    {
        get { return _name; }
    }
    public void SetHeadID(int value)
    {
        _headID = value;
    }
    public int headid
    {
        get { return _headID; }
    }
    public void SetRoleID(int value)
    {
        _roleID = value;
    }
    public int roleID
    {
        get { return _roleID; }
    }
    public void SetCarID(int value)
    {
        _carID = value;
    }
    public int carID
    {
        get { return _carID; }
    }
    public void SetGold(int value)
    {
        _gold = value;
    }
    public int gold
    {
        get { return _gold; }
    }
    public void SetDiamond(int value)
    {
        _diamond = value;
    }
    public int diamond
    {
        get { return _diamond; }
    }
    public void SetGuide(int value)
    {
        _guide = value;
    }
    public int guidestep
    {
        get { return _guide; }
    }
    /// <summary>
    /// Replaces the whole material set. A null or empty array returns early and keeps the previous
    /// contents, so this cannot empty the collection. Entries go in through Dictionary.Add, so a
    /// repeated id throws an ArgumentException after the map has already been cleared and partly
    /// refilled.
    /// </summary>
    public void SetMaterials(stMaterial[] mats)
    {
        if (mats == null || mats.Length == 0)
        {
            return;
        }
        _materials.Clear();
        for (int i = 0; i < mats.Length; i++)
        {
            _materials.Add(mats[i].id, mats[i]);
        }
    }
    /// <summary>
    /// Updates an existing entry only; a material whose id was not loaded by SetMaterials is
    /// ignored rather than added.
    /// </summary>
    public void SetMaterial(stMaterial mat)
    {
        if (_materials.ContainsKey(mat.id))
        {
            _materials[mat.id] = mat;
        }
    }
    //通过id找到num
    public int GetSingleMaterialCount(int id)
    {
        if (_materials.ContainsKey(id))
        {
            return _materials[id].num;
        }
        return 0;
    }
    /// <summary>
    /// Returns the live dictionary, not a copy; changes a caller makes show up in every later
    /// lookup here.
    /// </summary>
    public Dictionary<int, stMaterial> GetAllMaterials()
    {
        return _materials;
    }

    /// <summary>
    /// Same rules as SetMaterials: null or empty input keeps the old fittings, and a repeated id
    /// throws midway through the refill.
    /// </summary>
    public void SetFittings(stMyFitting[] fittings)
    {
        if (fittings == null || fittings.Length == 0)
        {
            return;
        }
        _fittings.Clear();
        for (int i = 0; i < fittings.Length; i++)
        {
            _fittings.Add(fittings[i].id, fittings[i]);
        }
    }

    public void SetFitting(stMyFitting fitting)
    {
        if (_fittings.ContainsKey(fitting.id))
        {
            _fittings[fitting.id] = fitting;
        }
    }
    //通过id找到fitting
    public stMyFitting GetSingleFitting(int id)
    {
        if (_fittings.ContainsKey(id))
        {
            return _fittings[id];
        }
        return null;
    }
    public Dictionary<int, stMyFitting> GetAllFittings()
    {
        return _fittings;
    }

    /// <summary>
    /// Stores the reply object as given; it starts null and nothing else in this class clears it.
    /// </summary>
    public void SetcCopylevelCars(ZalviTix.s2c_copylevel_cars _cCopylevelCars)
    {
        cCopylevelCars = _cCopylevelCars;
    }
    public ZalviTix.s2c_copylevel_cars GetcCopylevelCars()
    {
        return cCopylevelCars;
    }

    /// <summary>
    /// Keyed by carid rather than id; a null or empty array keeps the current cars, and a repeated
    /// carid throws after the clear.
    /// </summary>
    public void SetCars(stMyCar[] cars)
    {
        if (cars == null || cars.Length == 0)
        {
            return;
        }
        _cars.Clear();
        for (int i = 0; i < cars.Length; i++)
        {
            _cars.Add(cars[i].carid, cars[i]);
        }
    }

    /// <summary>
    /// Replaces a car only if its carid is already known; new cars have to arrive through SetCars.
    /// </summary>
    public void SetCar(stMyCar car)
    {
        if (_cars.ContainsKey(car.carid))
        {
            _cars[car.carid] = car;
        }
    }
    //通过id找到car
    public stMyCar GetSingleCar(int id)
    {
        if (_cars.ContainsKey(id))
        {
            return _cars[id];
        }
        return null;
    }
    public Dictionary<int, stMyCar> GetAllCars()
    {
        return _cars;
    }

    /// <summary>
    /// Compares against the stored player id; before SetPlayerID runs, only 0 matches.
    /// </summary>
    public bool bSelfPlayer(int playerID)
    {
        if (_playerID == playerID)
        {
            return true;
        }
        return false;
    }

    public bool bUser(int userID)
    {
        if (_userID == userID)
        {
            return true;
        }
        return false;
    }

    public float musicesetup
    { 
        get { return _playerSettings._musicesetup; }
    }

    /// <summary>
    /// Loads the music level from PlayerPrefs, defaulting to 1.0 when the key has never been saved;
    /// until this is called the value is the constructor's 0.
    /// </summary>
    public void ReadMusicesetup()
    {
        if (PlayerPrefs.HasKey("Prefs_musicesetup"))
        {
            _playerSettings._musicesetup = PlayerPrefs.GetFloat("Prefs_musicesetup");
        }
        else
        {
            _playerSettings._musicesetup = 1.0f;
        }
    }

    public float soundsetup
    {
        get { return _playerSettings._soundsetup; }
    }

    public void ReadSoundsetup()
    {
        if (PlayerPrefs.HasKey("Prefs_soundsetup"))
        {
            _playerSettings._soundsetup = PlayerPrefs.GetFloat("Prefs_soundsetup");
        }
        else
        {
            _playerSettings._soundsetup = 1.0f;
        }
    }
    public void SetCurLevelID(int value)
    {
        _curlevelID = value;
    }
    public void SetChangenamecount(int value)
    {
        _changenamecount = value;
    }
    public float shocksetup
    {
        get { return _playerSettings._shocksetup; }
    }

    /// <summary>
    /// Same stored-or-1.0 pattern as the music and sound readers; it is the only place in this
    /// class that assigns _shocksetup.
    /// </summary>
    public void ReadShocksetup()
    {
        if (PlayerPrefs.HasKey("Prefs_shocksetup"))
        {
            _playerSettings._shocksetup = PlayerPrefs.GetFloat("Prefs_shocksetup");
        }
        else
        {
            _playerSettings._shocksetup = 1.0f;
        }
    }
    public void SetthisSeasonDuan(int value)
    {
        _thisSeasonDuan = value;
    }
    public int thisSeasonDuan
    {
        get { return _thisSeasonDuan; }
    }
    public void SetthisSeasonScore(int value)
    {
        _thisSeasonScore = value;
    }

    public int thisSeasonScore
    {
        get { return _thisSeasonScore; }
    }

    public void SetAllPlayNum(int value)
    {
        _allPlayNum = value;
    }

    /// <summary>
    /// Writes only the in-memory setting and not PlayerPrefs, so a saved Prefs_OperationPattern of
    /// 0 or 1 still wins in gOperationType.
    /// </summary>
    public void SetOperationType(OperationType value)
    {
        _playerSettings._OperationType = value;
    }
    /// <summary>
    /// Reads PlayerPrefs on every access: 0 gives Touch and 1 gives Joystick. A missing key or any
    /// other stored number, such as 2, falls through to the value from SetOperationType, which
    /// defaults to Touch.
    /// </summary>
    public OperationType gOperationType
    {
        get
        {
            if (PlayerPrefs.HasKey("Prefs_OperationPattern"))
            {
                int itype = PlayerPrefs.GetInt("Prefs_OperationPattern");
                if (itype == 0)
                {
                    return OperationType.Touch;
                }
                if (itype == 1)
                {
                    return OperationType.Joystick;
                }
            }
            return _playerSettings._OperationType;
        }
    }

    /// <summary>
    /// Changes only the in-memory angle, which a saved Prefs_CameraAngle of 0 or 1 overrides.
    /// </summary>
    public void SetCameraAngel(CameraAngle value)
    {
        _playerSettings._CameraAngle = value;
    }
    /// <summary>
    /// Stored 0 maps to low and 1 to high; otherwise the in-memory angle, low by default, is
    /// returned.
    /// </summary>
    public CameraAngle gCameraAngle
    {
        get
        {
            if (PlayerPrefs.HasKey("Prefs_CameraAngle"))
            {
                int icam = PlayerPrefs.GetInt("Prefs_CameraAngle");
                if (icam == 0)
                {
                    return CameraAngle.low;
                }
                if (icam == 1)
                {
                    return CameraAngle.high;
                }
            }
            return _playerSettings._CameraAngle;
           
        }
    }

    public void SetCarRotateRate(float value)
    {
        _playerSettings._carRotateRate = value;
    }

    public float CarRotateRate
    {
        get { return _playerSettings._carRotateRate; }
    }
    /// <summary>
    /// Exposes the settings object itself, so its public fields can be changed without going
    /// through the setters.
    /// </summary>
    public PlayerSettings gPlayerSettings
    {
        get
        {
            return this._playerSettings;
        }
    }

    public int allPlayNum
    {
        get { return _allPlayNum; }
    }

    public void SetAllKillNum(int value)
    {
        _allKillNum = value;
    }

    public int allKillNum
    {
        get { return _allKillNum; }
    }

    public void SetMaxKillNum(int value)
    {
        _maxKillNum = value;
    }

    public int maxKillNum
    {
        get { return _maxKillNum; }
    }

    public void SetFirstNum(int value)
    {
        _firstNum = value;
    }
    public int firstNum
    {
        get { return _firstNum; }
    }

    public void SetLastSeasonScore(int value)
    {
        _lastSeasonScore = value;
    }
    public int lastSeasonScore
    {
        get { return _lastSeasonScore; }
    }
    public void SetMaxSeasonScore(int value)
    {
        _maxSeasonScore = value;
    }
    public int maxSeasonScore
    {
        get { return _maxSeasonScore; }
    }
     
    public void SetbLogin(bool value)
    {
        _bLogin = value;
    }
    public bool bLogin
    {
        get { return _bLogin; }
    }

    /// <summary>
    /// Any nonzero value marks the player as first-time: 0 gives false, while 1 or -1 give true.
    /// </summary>
    public void SetFirst(int bNew)
    {
        if (bNew == 0)
        {
            _bFirst = false;
        }
        else
        {
            _bFirst = true;
        }
       
    }

    public bool bFirst
    {
        get { return _bFirst; }
    }

    public int curlevelID
    {
        get { return _curlevelID; }
    }

    public int changenamecount
    {
        get { return _changenamecount; }
    }
}
