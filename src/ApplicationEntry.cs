/*
 * Keeps one object alive across scene loads to drive the game loop. Awake starts the network layer
 * and caps the frame rate at 40. Start reads the audio settings, begins loading equipment assets
 * and subscribes UpdateLogicRender to the DealFrame event. Each Update polls both network layers,
 * runs the event manager and then pushes DealFrame, so core game and asset updates are reached
 * through the event manager rather than called directly.
 */
using ZalviTix;
using UnityEngine;
//游戏入口

public class ApplicationEntry : MonoBehaviour
{
    private void Awake()
    {
        MyNetWork.Init();
        DontDestroyOnLoad(this);
        Application.targetFrameRate = 40;
        isPause = false;
        isFocus = false;
    }

    private void Start()
    {
        UmengAnalytics.Start();
        CoreGame.Instance.ClientPlayerInstance.ReadMusicesetup();
        CoreGame.Instance.ClientPlayerInstance.ReadSoundsetup();
        EquipmentAssets();

        // Paired with the unregister in Destroy; UpdateLogicRender gets the null argument pushed
        // in Update.
        EventMgr.Instance.RegisterEvent(EEventType.EEventType_DealFrame, UpdateLogicRender);
    }

    private void Update()
    {
        MyNetWork.Update();
        ClientNetWork.Instance().Update();
        EventMgr.Instance.Update();
        EventMgr.Instance.PushEvent(EEventType.EEventType_DealFrame, null);
        ShowGroundMsg.Instance.Update();
    }

    void UpdateLogicRender(System.Object obj)
    {
        CoreGame.Instance.Update();
        AssetInfoMgr.Instance.Update();
    }

    private void LateUpdate()
    {
        CoreGame.Instance.LateUpdate();
    }

    /// <summary>
    /// Trace: a pause call sets isPause, and the next focus call sees it and sets isFocus. The
    /// focus call after that clears the color buffer to black and resets both flags. Two pause
    /// calls in a row also set isFocus, so the following focus call clears at once.
    /// </summary>
    private void OnApplicationFocus()
    {
        if (isFocus)
        {
            isPause = false;
            isFocus = false;
            GL.Clear(false, true, Color.black);
        }
        if (isPause)
        {
            isFocus = true;
        }
    }

    private void OnApplicationPause()
    {
        if (isPause)
            isFocus = true;
        isPause = true;
    }

    private void EquipmentAssets()
    {
        // Only the sound load is given a callback; it plays music from sound table entry 900.
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Sound, CallBack_EquipmentMusic);
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Car);
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Role);
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Parts);
        AssetInfoMgr.Instance.LoadAssetsEquipment(EAssetType.EAssetType_Effect);
    }

    void CallBack_EquipmentMusic()
    {
        SoundTools.PlayMusic(SingletonTable<SoundDataManager>.Instance.GetItem(900).resource, SingletonTable<SoundDataManager>.Instance.GetItem(900).volume);
    }

    private void Destroy()
    {
        AssetInfoMgr.Instance.UnLoadAssetsEquipment(EAssetType.EAssetType_Sound);
        AssetInfoMgr.Instance.UnLoadAssetsEquipment(EAssetType.EAssetType_Car);
        AssetInfoMgr.Instance.UnLoadAssetsEquipment(EAssetType.EAssetType_Role);
        AssetInfoMgr.Instance.UnLoadAssetsEquipment(EAssetType.EAssetType_Effect);

        EventMgr.Instance.UnRegisterEvent(EEventType.EEventType_DealFrame, UpdateLogicRender);
    }

    private bool isPause;
    private bool isFocus;
    private float _lastFrame;
    private float _thisFrame;
}
