/*
 * Fills two static dictionaries with sound settings and plays or stops them through SoundTools.
 * The effect dictionary holds sound table rows 101 to 124 under their own ids. The voice
 * dictionary holds four voice rows for the local player's role, keyed by SOUND_ROLE_TYPE. Init
 * must run before any Play or Stop method that reads these dictionaries. Effect methods quietly
 * return when their id is absent, but the role voice methods index the dictionary directly.
 * Destroy clears both dictionaries and resets _bInit so Init can run again, while the music
 * methods skip the dictionaries and read the sound table on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleSoundManager
{

    /// <summary>
    /// Set only after both init steps return. If either throws, the flag stays false, and a later
    /// Init would re-add keys already present, which Dictionary.Add rejects with an exception.
    /// </summary>
    public static bool _bInit = false;

    public static void Init()
    {
        if (_bInit)
            return;
        InitBattleSound();
        InitRoleSound();
        _bInit = true;
    }

    /// <summary>
    /// 音效数据
    /// </summary>
    public static Dictionary<int, BattleSoundData> _battlesoundDatas = new Dictionary<int, BattleSoundData>();
    /// <summary>
    /// Reads sound table items 101 through 124 (the loop stops before 125) and copies resource,
    /// volume and loop into a new BattleSoundData for each id. Add throws on an existing id, so
    /// this relies on the dictionary being empty, as the Init flag and the Clear in Destroy
    /// arrange.
    /// </summary>
    public static void InitBattleSound()
    {
        for (int i = 101; i < 125; ++i)
        {
            var data = SingletonTable<SoundDataManager>.Instance.GetItem(i);
            BattleSoundData sounddata = new BattleSoundData();
            sounddata.resname = data.resource;
            sounddata.volume = data.volume;
            sounddata.loop = data.loop;
            _battlesoundDatas.Add(i, sounddata);
        }
    }

    /// <summary>
    /// 角色语音
    /// </summary>
    public static Dictionary<SOUND_ROLE_TYPE, BattleSoundData> _roleSoundDatas = new Dictionary<SOUND_ROLE_TYPE, BattleSoundData>();
    /// <summary>
    /// Follows the client player's roleID to a fitting row, then its role field to a role config
    /// row. That row's voice_1 to voice_4 ids lead to sound rows, stored in that order as the
    /// attack, be-attacked, kill and die voices. CoreGame's client player must therefore exist when
    /// Init runs.
    /// </summary>
    public static void InitRoleSound()
    {
        var fittingconfig = SingletonTable<FittingDataManager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.roleID);
        int roleid = fittingconfig.role;
        var roleconfig = SingletonTable<RoleConfigDataManager>.Instance.GetItem(roleid);

        var sounddata1 = SingletonTable<SoundDataManager>.Instance.GetItem(roleconfig.voice_1);
        BattleSoundData data1 = new BattleSoundData();
        data1.resname = sounddata1.resource;
        data1.volume = sounddata1.volume;
        data1.loop = sounddata1.loop;
        _roleSoundDatas.Add(SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_ATTACK, data1);

        var sounddata2 = SingletonTable<SoundDataManager>.Instance.GetItem(roleconfig.voice_2);
        BattleSoundData data2 = new BattleSoundData();
        data2.resname = sounddata2.resource;
        data2.volume = sounddata2.volume;
        data2.loop = sounddata2.loop;
        _roleSoundDatas.Add(SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_BEATTACK, data2);

        var sounddata3 = SingletonTable<SoundDataManager>.Instance.GetItem(roleconfig.voice_3);
        BattleSoundData data3 = new BattleSoundData();
        data3.resname = sounddata3.resource;
        data3.volume = sounddata3.volume;
        data3.loop = sounddata3.loop;
        _roleSoundDatas.Add(SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_KILL, data3);

        var sounddata4 = SingletonTable<SoundDataManager>.Instance.GetItem(roleconfig.voice_4);
        BattleSoundData data4 = new BattleSoundData();
        data4.resname = sounddata4.resource;
        data4.volume = sounddata4.volume;
        data4.loop = sounddata4.loop;
        _roleSoundDatas.Add(SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_DIE, data4);
    }

    /// <summary>
    /// 普通模式下的碰碰车发动机声
    /// </summary>
    public static void Play_NormalCar_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(101))
            return;

        string resname = _battlesoundDatas[101].resname;
        float volume = _battlesoundDatas[101].volume;
        int loop = _battlesoundDatas[101].loop;
        
        // Only a loop value of exactly 1 means looping; 0 or any other number passes false and the
        // sound plays once.
        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

    public static void Stop_NormalCar_Sound()
    {
        // Uses the same id 101 entry as Play_NormalCar_Sound, so it stops the resource name that
        // method started.
        if (!_battlesoundDatas.ContainsKey(101))
            return;

        string resname = _battlesoundDatas[101].resname;

        SoundTools.StopSound(resname);
    }

    /// <summary>
    /// V字加速音效
    /// </summary>
    public static void Play_AddV_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(102))
            return;

        string resname = _battlesoundDatas[102].resname;
        float volume = _battlesoundDatas[102].volume;
        int loop = _battlesoundDatas[102].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }
    public static void Stop_AddV_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(102))
            return;

        string resname = _battlesoundDatas[102].resname;

        SoundTools.StopSound(resname);
    }

    /// <summary>
    /// True after Play_Turn_Sound has started id 103 and false after Stop_Turn_Sound, so repeated
    /// play calls don't start it again. If id 103 is missing, Play returns before setting it.
    /// </summary>
    public static bool _bTurn = false;
    /// <summary>
    /// 转向或飘逸横移
    /// </summary>
    public static void Play_Turn_Sound()
    {
        if (_bTurn)
            return;
        if (!_battlesoundDatas.ContainsKey(103))
            return;

        string resname = _battlesoundDatas[103].resname;
        float volume = _battlesoundDatas[103].volume;
        int loop = _battlesoundDatas[103].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);

        _bTurn = true;
    }
    public static void Stop_Turn_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(103))
            return;

        string resname = _battlesoundDatas[103].resname;
       
        SoundTools.StopSound(resname);


        // Reached only when id 103 exists, because of the early return above; otherwise the flag
        // keeps its value.
        _bTurn = false;
    }

    /// <summary>
    /// 普通攻击  V空格(0->100%)
    /// </summary>
    public static void Play_Attack_Level1_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(104))
            return;

        string resname = _battlesoundDatas[104].resname;
        float volume = _battlesoundDatas[104].volume;
        int loop = _battlesoundDatas[104].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }
    /// <summary>
    /// 蓄力攻击   V空格了100%
    /// </summary>
    public static void Play_Attack_Level2_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(105))
            return;

        string resname = _battlesoundDatas[105].resname;
        float volume = _battlesoundDatas[105].volume;
        int loop = _battlesoundDatas[105].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);

        // Starting the charged attack ends the speed-up and turn sounds. Stop_Turn_Sound also
        // resets _bTurn, so a later turn can start its sound again.
        Stop_AddV_Sound();
        Stop_Turn_Sound();    
    }
    public static void Stop_Attack_Level2_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(105))
            return;

        string resname = _battlesoundDatas[105].resname;

        SoundTools.StopSound(resname);

        // Ending the charged attack stops those two sounds as well, whether or not they are
        // playing.
        Stop_AddV_Sound();
        Stop_Turn_Sound();
    }
    /// <summary>
    /// 碰撞道具
    /// </summary>
    public static void Play_CollisionItem_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(106))
            return;

        string resname = _battlesoundDatas[106].resname;
        float volume = _battlesoundDatas[106].volume;
        int loop = _battlesoundDatas[106].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }
    /// <summary>
    /// 小车爆炸
    /// </summary>
    public static void Play_Die_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(107))
            return;

        string resname = _battlesoundDatas[107].resname;
        float volume = _battlesoundDatas[107].volume;
        int loop = _battlesoundDatas[107].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }
    /// <summary>
    /// 掉落水池
    /// </summary>
    public static void Play_Drowning_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(108))
            return;

        string resname = _battlesoundDatas[108].resname;
        float volume = _battlesoundDatas[108].volume;
        int loop = _battlesoundDatas[108].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);

    }
    /// <summary>
    /// 结算胜利
    /// </summary>
    public static void Play_ResultWin_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(109))
            return;

        string resname = _battlesoundDatas[109].resname;
        float volume = _battlesoundDatas[109].volume;
        int loop = _battlesoundDatas[109].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);

    }
    /// <summary>
    /// 结算失败
    /// </summary>
    public static void Play_ResultLose_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(110))
            return;

        string resname = _battlesoundDatas[110].resname;
        float volume = _battlesoundDatas[110].volume;
        int loop = _battlesoundDatas[110].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }
    /// <summary>
    /// buff效果
    /// </summary>
    public static void Play_CreateBuff_Sound()
    {
        if (!_battlesoundDatas.ContainsKey(111))
            return;

        string resname = _battlesoundDatas[111].resname;
        float volume = _battlesoundDatas[111].volume;
        int loop = _battlesoundDatas[111].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

    /// <summary>
    /// 大厅背景音乐
    /// </summary>
    public static void Play_MainScene_Music()
    {
        // Music id 900 is read from the table on every call instead of from the dictionaries, so
        // this doesn't depend on Init. GetItem runs twice for the same row.
        string resname = SingletonTable<SoundDataManager>.Instance.GetItem(900).resource;
        float volume = SingletonTable<SoundDataManager>.Instance.GetItem(900).volume;

        SoundTools.PlayMusic(resname, volume);
    }
    public static void Stop_Main_Music()
    {
        string resname = SingletonTable<SoundDataManager>.Instance.GetItem(900).resource;

        SoundTools.StopMusic(resname);
    }
    /// <summary>
    /// 碰碰车背景音乐
    /// </summary>
    public static void Play_Battle_Music()
    {
        // The track is the soundid of the current map's row (CoreGame.Instance.MapID).
        // Stop_Battle_Music recomputes it, so it must run while MapID still names the same map or
        // it stops a different resource name.
        int musicid = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(CoreGame.Instance.MapID).soundid;
        string resname = SingletonTable<SoundDataManager>.Instance.GetItem(musicid).resource;
        float volume = SingletonTable<SoundDataManager>.Instance.GetItem(musicid).volume;

        SoundTools.PlayMusic(resname, volume);
    }
    public static void Stop_Battle_Music()
    {
        int musicid = SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(CoreGame.Instance.MapID).soundid;
        string resname = SingletonTable<SoundDataManager>.Instance.GetItem(musicid).resource;

        SoundTools.StopMusic(resname);
    }

    /// <summary>
    /// 攻击角色语音
    /// </summary>
    public static void Play_AttackRole_Sound(int userid)
    {
        // Voices play only when userid is the local player's own; any other id returns at once.
        // The lines below index _roleSoundDatas directly and throw KeyNotFoundException if Init
        // hasn't filled it.
        if (!CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(userid))
            return;

        string resname = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_ATTACK].resname;
        float volume = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_ATTACK].volume;
        int loop = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_ATTACK].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

    /// <summary>
    /// 受攻击角色语音
    /// </summary>
    public static void Play_BeAttackRole_Sound(int userid)
    {
        if (!CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(userid))
            return;

        string resname = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_BEATTACK].resname;
        float volume = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_BEATTACK].volume;
        int loop = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_BEATTACK].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

    /// <summary>
    /// 击杀角色语音
    /// </summary>
    public static void Play_KillRole_Sound()
    {
        // Unlike the attack, be-attacked and die voices, this one takes no userid and plays
        // without checking which player is involved.
        string resname = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_KILL].resname;
        float volume = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_KILL].volume;
        int loop = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_KILL].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

    /// <summary>
    /// 死亡角色语音
    /// </summary>
    public static void Play_DieRole_Sound(int userid)
    {
        if (!CoreGame.Instance.ClientPlayerInstance.bSelfPlayer(userid))
            return;

        string resname = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_DIE].resname;
        float volume = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_DIE].volume;
        int loop = _roleSoundDatas[SOUND_ROLE_TYPE.SOUND_ROLE_TYPE_DIE].loop;

        SoundTools.PlaySound(resname, (loop == 1 ? true : false), volume);
    }

   

    /// <summary>
    /// Resets the flag, stops only the engine sound, then empties both dictionaries so the next
    /// Init can Add the same keys. Stop_NormalCar_Sound must run before the Clear calls, because
    /// afterwards its ContainsKey check fails and nothing would be stopped.
    /// </summary>
    public static void Destroy()
    {
        _bInit = false;

        Stop_NormalCar_Sound();

        if (_battlesoundDatas != null)
        {
            _battlesoundDatas.Clear();
        }

        if (_roleSoundDatas != null)
        {
            _roleSoundDatas.Clear();
        }
    }

    /// <summary>
    /// Copied subset of a sound table row; the Play methods treat loop 1 as looping.
    /// </summary>
    public class BattleSoundData
    {
        public string resname;
        public float volume;
        public int loop;
    } 
}
