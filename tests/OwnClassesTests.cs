/*
 * Tests three game singletons the way a running game uses them: EventMgr's deferred dispatch,
 * UIViewMgr routing a window to its controller or to a callback, and SoundTools scaling volumes by
 * the PlayerPrefs settings. The UI and sound tests reset the engine first and find objects by
 * hierarchy path through Player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OwnClassesTests
{
    [Fact]
    public void EventMgrQueuesEventsAndDealsThemInPushThenRegistrationOrder()
    {
        List<string> seen = new List<string>();
        // first pushes "c" while handling "a", to show where an event raised during dispatch
        // lands.
        Action<object> first = o => { seen.Add("1" + o); if ((string)o == "a") EventMgr.Instance.PushEvent(EEventType.EEventType_LoginMsg, "c"); };
        Action<object> second = o => seen.Add("2" + o);
        EventMgr.Instance.RegisterEvent(EEventType.EEventType_LoginMsg, first);
        EventMgr.Instance.RegisterEvent(EEventType.EEventType_LoginMsg, second);
        EventMgr.Instance.PushEvent(EEventType.EEventType_LoginMsg, "a");
        EventMgr.Instance.PushEvent(EEventType.EEventType_LoginMsg, "b");
        // Pushing only queues; nothing runs until Update.
        Assert.Empty(seen);
        EventMgr.Instance.Update();
        // "c", pushed while "a" was dealt, waits for the next Update
        Assert.Equal(new[] { "1a", "2a", "1b", "2b" }, seen);
        seen.Clear();
        EventMgr.Instance.UnRegisterEvent(EEventType.EEventType_LoginMsg, first);
        EventMgr.Instance.Update();
        // With first unregistered, the queued "c" reaches second alone.
        Assert.Equal(new[] { "2c" }, seen);
        // This unregisters the last handler, so the shared EventMgr is left with none for later
        // tests.
        EventMgr.Instance.UnRegisterEvent(EEventType.EEventType_LoginMsg, second);
    }

    [Fact]
    public void UIViewMgrOpensThroughTheOwningControllerElseAsAPlainWindow()
    {
        Engine.Reset();
        UISingleton<UIViewUtil>.Instance.SwitchScene();
        SceneManager.LoadScene("loginScene");
        Engine.Frame();

        // the controller keeps the view it opened, and the view's exit button reaches it
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UITipsView);
        GameObject tips = Player.Find("Container_Center/UITipsView(Clone)");
        Assert.Same(tips.GetComponent<UITipsView>(), UISingleton<TipsCtrl>.Instance.m_UITipsView);
        // A frame passes before the click so the new window can take input.
        Engine.Frame();
        Player.Click(Player.Find("UITipsView(Clone)/Btn_exit"));
        Engine.Frame();
        Assert.Null(Player.Find("UITipsView(Clone)"));

        // no controller owns the reward tips: the window itself comes to the callback
        GameObject opened = null;
        UISingleton<UIViewMgr>.Instance.OpenWindow(UIASSETS_ID.UIRewardTips, go => opened = go);
        Assert.Same(Player.Find("Container_Center/UIRewardTips(Clone)"), opened);
        // The reward tips window carries a UISettingView component.
        Assert.NotNull(opened.GetComponent<UISettingView>());
    }

    [Fact]
    public void SoundToolsScalesEachVolumeByItsSettingFromItsOwnBase()
    {
        Engine.Reset();
        PlayerPrefs.SetFloat("Prefs_musicesetup", 0.5f);
        PlayerPrefs.SetFloat("Prefs_soundsetup", 0.5f);
        float click = SingletonTable<SoundDataManager>.Instance.GetItem((int)SOUND_ID.SOUND_ID_BUTTONONCLICK).volume;
        SoundTools.PlayMusic("music_main", 0.6f);
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK, false, 0.8f);
        // Both sources sit on the one SoundTools object, music first.
        AudioSource[] sources = Player.Find("SoundTools").GetComponents<AudioSource>();
        Assert.Equal(2, sources.Length);
        // Music volume: base 0.6 times setting 0.5 gives 0.3. Sound volume: the table's volume
        // times 0.8 times 0.5.
        Assert.Equal(0.3f, sources[0].volume, 5);
        Assert.Equal(click * 0.8f * 0.5f, sources[1].volume, 5);

        // settings changed later rescale from the volume asked for, each kind on its own
        SoundTools.ControlSoundVolume(1f);
        SoundTools.ControlMusicVolume(0f);
        Assert.Equal(0f, sources[0].volume);
        // The sound setting 1 brings it back to click × 0.8, and music at 0 goes silent
        // independently.
        Assert.Equal(click * 0.8f, sources[1].volume, 5);

        // the same sound reuses its source; a row missing from the table plays nothing
        SoundTools.PlaySound(SOUND_ID.SOUND_ID_BUTTONONCLICK);
        SoundTools.PlaySound((SOUND_ID)899);
        Assert.Equal(2, Player.Find("SoundTools").GetComponents<AudioSource>().Length);
        // Without a volume argument the base factor is 1, so with setting 1 the reused source
        // plays at the table's volume.
        Assert.Equal(click, sources[1].volume, 5);
    }
}
