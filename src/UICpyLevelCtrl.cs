/*
 * Holds the chapter and level data behind the chapter-select window and links it to the window's
 * view. Init reads the chapter table into _ChapterDatas and picks a starting chapter. SetData
 * later merges server star results into those entries, matching by chapter and level id. OpenView
 * asks UIViewUtil to open the window, and its callback keeps the UICpyLevelView and fills the
 * chapter, level and reward sections. The Update methods redraw one section each, and they do
 * nothing until the view has been stored.
 */
using ZalviTix;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UICpyLevelCtrl : UISingleton<UICpyLevelCtrl>, ISystemCtrl
{
    /// <summary>
    /// One level within a chapter; _starstate stays 0 until SetData copies in a server value.
    /// </summary>
    public class LevelData
    {
        public int _levelID;
        public string _levelname;
        public int _starstate;
    }

    /// <summary>
    /// _levelinfos keeps the order of the comma-separated levels field in the chapter table.
    /// </summary>
    public class ChapterData
    {
        public int _chapterID;
        public int _starcount;
        public string _iconname;
        public string _chapterName;
        public int _starPrize;
        public List<LevelData> _levelinfos;
    }

    /// <summary>
    /// Init fills this list in table order; the lookups below scan it linearly and return the first
    /// match.
    /// </summary>
    public List<ChapterData> _ChapterDatas = new List<ChapterData>();

    public int _CurSelectChapterID;

    public LevelData _CurSelectLevelDatas;

    public int _addStarCount;
    public float _LastStarSliderValue;

    public bool bFrist;

    public UICpyLevelView m_UICpyLevelView;

    public void Init()
    {
        CopylevelInfo curInfo = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(CoreGame.Instance.ClientPlayerInstance.curlevelID);
        // Play starts on the chapter of the player's current level. If that level needs a higher
        // player level, selection steps back one chapter. For example, a level in chapter 3 that
        // needs level 20, with a level-18 player, gives chapter 2.
        UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID = curInfo.chapter;

        int lv = curInfo.level;
        if (lv > CoreGame.Instance.ClientPlayerInstance.level)
            UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID =
                UISingleton<UICpyLevelCtrl>.Instance._CurSelectChapterID - 1;

        ChapterInfo[] infos = SingletonTable<ChapterInfoManager>.Instance.GetAllItem();
        if (infos == null)
        {
            return;
        }

        for (int i = 0; i < infos.Length; i++)
        {
            ChapterData data = new ChapterData();
            data._levelinfos = new List<LevelData>();
            data._chapterID = infos[i].id;
            data._iconname = infos[i].iconname;
            data._chapterName = infos[i].chaptername;
            // Each comma-separated entry must parse as an integer, or int.Parse throws and Init
            // stops partway through.
            string[] levels = infos[i].levels.Split(',');
            for (int j = 0; j < levels.Length; j++)
            {
                LevelData leveldata = new LevelData();
                leveldata._levelID = int.Parse(levels[j]);
                CopylevelInfo item = SingletonTable<CopylevelInfoMabager>.Instance.GetItem(leveldata._levelID);
                leveldata._levelname = item.name;
                data._levelinfos.Add(leveldata);
            }
            _ChapterDatas.Add(data);
        }
    }

    public void OpenView(UIASSETS_ID type)
    {
        // UIViewUtil creates the window, and GetUIWindowViewBase runs with the new object once it
        // exists.
        UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
    }

    void GetUIWindowViewBase(GameObject obj)
    {
        m_UICpyLevelView = obj.GetComponent<UICpyLevelView>();
        // Chapters, levels and rewards are filled in this order once the view component is found.
        m_UICpyLevelView.InitChapter();
        m_UICpyLevelView.InitLevel();
        m_UICpyLevelView.InitRewards();
    }

    public override void Dispose()
    {
    }

    public void SetData(s2c_chapter_info info)
    {
        // The chapter must already exist in _ChapterDatas from Init. Server levels that the
        // chapter does not list are ignored.
        ChapterData chapterData = GetChapterItem(info.chapterId);
        chapterData._starcount = info.starNum;
        chapterData._starPrize = info.starPrize;

        for (int i = 0; i < info.levelInfo.Length; i++)
        {
            for (int j = 0; j < chapterData._levelinfos.Count; j++)
			{
				// Every server entry is compared with every local level, so the work grows with
				// the product of both counts.
				if(info.levelInfo[i].levelID == chapterData._levelinfos[j]._levelID )
                    chapterData._levelinfos[j]._starstate = info.levelInfo[i].starState;
			}
        }
    }

    public ChapterData GetChapterItem(int chapterID)
    {
        for (int i = 0; i < _ChapterDatas.Count; i++)
        {
            if (chapterID == _ChapterDatas[i]._chapterID)
                return _ChapterDatas[i];
        }

        return null;
    }

    public int GetLevelStar(int LevelID)
    {
        for (int i = 0; i < _ChapterDatas.Count; i++)
        {
            for (int j = 0; j < _ChapterDatas[i]._levelinfos.Count; j++)
            {
                if( _ChapterDatas[i]._levelinfos[j]._levelID == LevelID)
                {
                    return _ChapterDatas[i]._levelinfos[j]._starstate;
                }
            }
        }
        // A level that no chapter lists returns 0, the same value as a level with no server star
        // data.
        return 0;
    }

    public LevelData GetLevel(int LevelID)
    {
        for (int i = 0; i < _ChapterDatas.Count; i++)
        {
            for (int j = 0; j < _ChapterDatas[i]._levelinfos.Count; j++)
            {
                if (_ChapterDatas[i]._levelinfos[j]._levelID == LevelID)
                {
                    return _ChapterDatas[i]._levelinfos[j];
                }
            }
        }
        return null;
    }

   /// <summary>
   /// Each Update method does nothing until the OpenView callback has stored the view.
   /// </summary>
   public void UpdateChapterRewards()
    {
        if (null == m_UICpyLevelView)
            return;

        m_UICpyLevelView.InitRewards();
    }

   public void UpdateChapter()
   {
       if (null == m_UICpyLevelView)
           return;

       m_UICpyLevelView.InitChapter();
   }

   public void UpdateItem()
   {
       if (null == m_UICpyLevelView)
           return;
       m_UICpyLevelView.InitLevel();
   }
}
