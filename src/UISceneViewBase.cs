/*
 * Base component for a scene's UI. Awake records the instance and its child camera. Start
 * registers it as UIViewUtil's current scene and then calls OnStart, which subclasses override for
 * their setup.
 */
using System;
using UnityEngine;

/// <summary>
/// 场景界面管理
/// </summary>
public class UISceneViewBase : MonoBehaviour
{
    private static UISceneViewBase instance;
    [SerializeField]
    public Transform Container_Center;

    [SerializeField]
    private GameObject TextureBackground;

    [HideInInspector]
    public Camera uiCamera;

    [SerializeField]
    protected UITexture[] BgTextures;

    public Action OnLoadComplete;

    /// <summary>
    /// Holds the last instance whose Awake ran; OnDestroy sets it back to null.
    /// </summary>
    public static UISceneViewBase Insance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        uiCamera = transform.GetComponentInChildren<Camera>();
    }

    void Start()
    {
        UISingleton<UIViewUtil>.Instance.CurrentUIScene = this;
        OnStart();
    }

    public void SetUI()
    {
        // Hides the background only when it exists and is active in the hierarchy.
        if (TextureBackground != null && TextureBackground.activeInHierarchy)
            TextureBackground.SetActive(false);
    }

    public void SetTextureBackground(bool active)
    {
        if (TextureBackground != null)
            TextureBackground.SetActive(active);
    }
    protected virtual void OnStart()
    {
    }

    protected virtual void OnAwake()
    {

    }
    void OnDestroy()
    {
        instance = null;
    }

}
