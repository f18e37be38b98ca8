/*
 * Keeps game-wide state that outlives level changes: one ClientPlayer, the room, map and battle
 * mode, and the GameLogic for the current battle. Callers set GameMode, then EnterBattle builds
 * the matching logic object, which Update and LateUpdate drive each frame until the local player's
 * ExitBattle ends it. EnterGame routes a logged-in player to guidance, role selection or the main
 * scene.
 */
using UnityEngine;
using ZalviTix;

public class CoreGame
{
    // 游戏相关的不受关卡切换影响的内部数据，如ClientPlayer等

    public bool _bSpecialExit;     //特殊退出（包含复活失败，游戏前几秒退出）

    public bool _bBackstage;

    ushort _roomID;
    int _mapID;
    public bool _bFirstLogin;
    public bool _bFinishGuid;
    
    battletype _gameMode = battletype.NONE;
    battletype _lastgameMode = battletype.NONE;

    GameLogic _gameLogic;
    ClientPlayer _player;
    
#region 单例对象

    /// <summary>
    /// Built once by the static initializer; the constructor is still public, so new CoreGame()
    /// gives a separate instance with its own ClientPlayer.
    /// </summary>
    private static readonly CoreGame s_Insance = new CoreGame();

    public static CoreGame Instance
    {
        get
        {
            return s_Insance;
        }
    }
 
#endregion

    public CoreGame()
    {
        _player = new ClientPlayer();
        _gameLogic = null;
    }

    /// <summary>
    /// Clears the current logic first, then builds one for the mode, each sharing the same
    /// ClientPlayer. NONE or any unlisted mode leaves it null, so InBattle reports false and the
    /// frame hooks do nothing.
    /// </summary>
    public void CreateGameModeFactory(battletype mode)
    {
        _gameLogic = null;
        
        switch (mode)
        {
            case battletype.BATTLETYPE_LIMIT:
                _gameLogic = new GameoLogicLimitMode(_player);
                break;
            case battletype.BATTLETYPE_TEAM:
                _gameLogic = new GameoLogicTeamMode(_player);
                break;
            case battletype.BATTLETYPE_ENTERTAINMENT:
                _gameLogic = new GameLogicRecreationMode(_player);
                break;
            case battletype.BATTLETYPE_GUIDEMODE:
                _gameLogic = new GameLogicGuideMode(_player);
                break;
            case battletype.BATTLETYPE_CareerMode:
                _gameLogic = new GameLogicCareerMode(_player);
                break;
            default:
                break;
        }
    }

    public void Update()
    {
        if (_gameLogic == null)
            return;

        _gameLogic.Tick();
    }

    public void LateUpdate()
    {
        if (_gameLogic == null)
            return;

        _gameLogic.LateUpdate();
    }

    /// <summary>
    /// 当前是否在游戏中
    /// </summary>
    public bool InBattle()
    {
        if (_gameLogic == null)
            return false;
        return true;
    }

    /// <summary>
    /// Returns the stored mode for entertainment, guide, limit and team; every other value,
    /// including NONE and BATTLETYPE_CareerMode, comes back as BATTLETYPE_GUIDEMODE.
    /// </summary>
    public battletype curMode()
    {
        if (_gameMode == battletype.BATTLETYPE_ENTERTAINMENT)
        {
            return battletype.BATTLETYPE_ENTERTAINMENT;
        }
        else if (_gameMode == battletype.BATTLETYPE_GUIDEMODE)
        {
            return battletype.BATTLETYPE_GUIDEMODE;
        }
        else if (_gameMode == battletype.BATTLETYPE_LIMIT)
        {
            return battletype.BATTLETYPE_LIMIT;
        }
        else if (_gameMode == battletype.BATTLETYPE_LIMIT)
        {
            return battletype.BATTLETYPE_LIMIT;
        }
        else if (_gameMode == battletype.BATTLETYPE_TEAM)
        {
            return battletype.BATTLETYPE_TEAM;
        }

        return battletype.BATTLETYPE_GUIDEMODE;
    }

    /// <summary>
    /// A new player with guidance off stops the guide and goes to role selection, a new player with
    /// guidance on enters the guide, and anyone else loads the main scene.
    /// </summary>
    public void EnterGame()
    {
        if (_player.bFirst)
        {
            if (CommonDefines.bGuidance == false)
            {
                UIGuidanceMgr.StopGuidance = true;
                SceneMgr.Instance.LoadToSelectRoleScene();
            }
            else
            {
                UIGuidanceMgr.Instance.OnEnterGuide();
            }

        }
        else
        {
            SceneMgr.Instance.LoadToMainScene();
        }
        
    }

    /// <summary>
    /// GameMode has to be set before this call, since the logic object is chosen from it.
    /// </summary>
    public void EnterBattle()
    {
        CreateGameModeFactory(_gameMode);
        GlobalFunc.SetFram(40);
    }

    /// <summary>
    /// Ignores ids other than the local player's. For the local player a battle must be running,
    /// since EndGame is called on the logic object and a null one throws; afterwards the mode
    /// returns to NONE and LastGameMode is left unchanged.
    /// </summary>
    public void ExitBattle(int playerid)
    {
        //判断是否是角色本身退出
        if (_player.bSelfPlayer(playerid))
        {
            _gameLogic.EndGame();
            _gameLogic = null;
            _gameMode = battletype.NONE;
        }
    }

    public ushort RoomID
    {
        get { return _roomID; }
        set { _roomID = value; }
    }
    public int MapID
    {
        get { return _mapID; }
        set { _mapID = value; }
    }

    public battletype GameMode
    {
        get { return _gameMode; }
        set { _gameMode = value; }
    }
    public battletype LastGameMode
    {
        get { return _lastgameMode; }
        set { _lastgameMode = value; }
    }

    public GameLogic GameLogicInstance
    {
        get { return _gameLogic; }
    }
    public ClientPlayer ClientPlayerInstance
    {
        get { return _player; }
    }
}
