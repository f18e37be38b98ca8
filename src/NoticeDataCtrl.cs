/*
 * Builds the list of notices to show at login: reads the notice table, keeps those whose start/end
 * window contains the current moment and whose id was not saved as dismissed, and orders them by
 * start time. Two files back it: Tick.txt holds the time of the previous load and is used to
 * detect the first load of a calendar day, and Notice.txt holds dismissed ids and is deleted on
 * that first load, so a dismissal lasts until the next day. NoticeCtrl consumes _NoticeInfos and
 * clears it and BLogin when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class NoticeDataCtrl : UISingleton<NoticeDataCtrl>
{
    /// <summary>
    /// Parse format for starttime and endtime; DateTime.ParseExact throws FormatException on any
    /// string not in exactly this shape.
    /// </summary>
    public const string Timeformat = "yyyy-MM-dd/HH:mm";
    bool balreadyLogin;
    public bool BLogin;
    private ArrayList _arrayList;

    private string m_NoticefileName = "Notice.txt";
    private string m_TickfileName = "Tick.txt";

    public List<NoticeInfo> _NoticeInfos = new List<NoticeInfo>();

    public NoticeDataCtrl()
    {
    }

    public void LoadNoTiceData(long tick = 0)
    {
        // Nothing in this class clears balreadyLogin, so only the first call does any work.
        if (balreadyLogin)//是否是当前游戏最后一次进入
        {
            return;
        }
        balreadyLogin = true;
        tick = System.DateTime.Now.Ticks;
        if (BLoginFrist(tick))      //判断是否是今天第一次进入游戏
        {
            UISingleton<PlayerPrefsData>.Instance.DeleFile(m_NoticefileName);
        }

        _arrayList = UISingleton<PlayerPrefsData>.Instance.LoadFile(m_NoticefileName);

        NoticeInfo[] _temp = SingletonTable<NoticeInfoManager>.Instance.GetAllItem();
        for (int i = 0; i < _temp.Length; i++)
        {
            System.DateTime starttime = DateTime.ParseExact(_temp[i].starttime, Timeformat, CultureInfo.InvariantCulture);
            System.DateTime endtime = DateTime.ParseExact(_temp[i].endtime, Timeformat, CultureInfo.InvariantCulture);
            // Both bounds are strict: a notice whose start or end equals the current tick is left
            // out.
            if (starttime.Ticks < System.DateTime.Now.Ticks)        //判断是持续是否持续中
            {
                if (endtime.Ticks > System.DateTime.Now.Ticks &&GetNiticeID("notice" + _temp[i].id))
                {
                    _NoticeInfos.Add(_temp[i]);
                }
            }
        }
        // Exchange sort over every pair (i, j), swapping when item i starts before item j; this
        // full double loop ends in ascending order, e.g. starts [2, 1] become [1, 2], so the
        // earliest notice comes first.
        for (int i = 0; i < _NoticeInfos.Count; i++) //通告排序
        {
            for (int j = 0; j < _NoticeInfos.Count; j++)
            {
                System.DateTime time1 = DateTime.ParseExact(_NoticeInfos[i].starttime, Timeformat, CultureInfo.InvariantCulture);
                System.DateTime time2 = DateTime.ParseExact(_NoticeInfos[j].starttime, Timeformat, CultureInfo.InvariantCulture);
                if (time1.Ticks < time2.Ticks)
                {
                    NoticeInfo _Info = _NoticeInfos[i];
                    _NoticeInfos[i] = _NoticeInfos[j];
                    _NoticeInfos[j] = _Info;
                }
            }
        }

        BLogin = true;
    }
    /// <summary>
    /// 比较当前时间是否是第一次登陆
    /// </summary>
    private bool BLoginFrist(long _tick)
    {
        // No Tick.txt yet counts as a first login and seeds the file with the current tick.
        if (UISingleton<PlayerPrefsData>.Instance.LoadFiletick(m_TickfileName) == null)         //是否是空
        {
            UISingleton<PlayerPrefsData>.Instance.CreatFile(m_TickfileName, _tick.ToString()); //创建文件存储Ticks
            return true;
        }
        else
        {
            long _Tick;
            // If the stored text does not parse, _Tick stays 0, which is year 1, so the year check
            // below returns true.
            long.TryParse(UISingleton<PlayerPrefsData>.Instance.LoadFiletick(m_TickfileName), out _Tick);       //获取文件中的Tick值
            UISingleton<PlayerPrefsData>.Instance.DeleFile(m_TickfileName);     //删除文件
            UISingleton<PlayerPrefsData>.Instance.CreatFile(m_TickfileName, _tick.ToString()); //创建文件存储Ticks
            System.DateTime t1 = new System.DateTime(_Tick);                                            //获取文件中的时间信息
            System.DateTime t2 = new System.DateTime(_tick);                                            //获取现在的时间信息
            // Year, month and day are compared in order, each with >, so stored month 12 and
            // current month 1 of the next year still returns true at the year check; a load on the
            // same day falls through to false.
            if (t2.Year > t1.Year)  //判断年
            {
                return true;
            }
            if (t2.Month > t1.Month)        //判断月
            {
                return true;
            }
            if (t2.Day > t1.Day)        //判断日
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 判断该公告是否需要再次打开
    /// </summary>
    /// <returns>true需要再次打开false无需再次打开</returns>
    public bool GetNiticeID(string value)
    {
        // Before LoadNoTiceData reads the file, or when the load gives null, every notice counts
        // as not dismissed.
        if (_arrayList == null)
            return true;
        for (int i = 0; i < _arrayList.Count; i++)
        {
            if (_arrayList[i].ToString() == value)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 创建以及保存
    /// </summary>
    public void SetNiticeID(string value)
    {
        // GetNiticeID only sees this id after a later LoadNoTiceData reads Notice.txt back into
        // _arrayList.
        UISingleton<PlayerPrefsData>.Instance.CreatFile(m_NoticefileName, value);
    }
}
