/*
 * Window view for the parts shop. It forwards each button click to the UIDispatcher as a string
 * event named after the button and relays model drags to PartsShopCtrl's car-model controller. It
 * also passes its per-frame update and its destruction on to PartsShopCtrl. The Setsp_ methods
 * show or hide a per-category sprite and can swap its sprite name, and SetBtn switches the header
 * buttons between owned-items and shop modes.
 */
using UnityEngine;
using System;

public class UIPartsShopView : UIWindowViewBase {


    /// <summary>
    /// OnGetBtnClick matches clicks to these buttons by GameObject name, not by reference.
    /// </summary>
    [SerializeField]
    public GameObject Btn_meCatpark;
    [SerializeField]
    public GameObject Btn_PartsShop;

    [SerializeField]
    private GameObject Btn_new;
    [SerializeField]
    private GameObject Btn_Engine;
    [SerializeField]
    private GameObject Btn_Character;
    [SerializeField]
    private GameObject Btn_Balloon;
    [SerializeField]
    private GameObject Btn_Accelerate;
    [SerializeField]
    private GameObject Btn_Decorate;
    [SerializeField]
    private GameObject Btn_Headdress;

    /// <summary>
    /// Passing null for str only changes visibility and keeps the current sprite name.
    /// </summary>
    public void Setsp_Accelerateicon(bool boo, string str = null)
    {
        sp_Accelerateicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Accelerateicon.spriteName = str;
        }
    }
    public void Setsp_Decorateicon(bool boo, string str = null)
    {
        sp_Decorateicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Decorateicon.spriteName = str;
        }
    }
    public void Setsp_Headdresskicon(bool boo, string str = null)
    {
        sp_Headdresskicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Headdresskicon.spriteName = str;
        }
    }

    [SerializeField]
    private GameObject Btn_Refresh;
    [SerializeField]
    private GameObject Btn_Left;
    [SerializeField]
    private GameObject Btn_Right;

    /// <summary>
    /// Toggled by Setsp_Charactermask, Setsp_Enginemask and Setsp_Balloonmask.
    /// </summary>
    [SerializeField]
    private UISprite sp_Charactermaskicon;
    [SerializeField]
    private UISprite sp_Enginemaskicon;
    [SerializeField]
    private UISprite sp_Balloonmaskicon;
    /// <summary>
    /// Toggled by Setsp_Accelerateicon, Setsp_Decorateicon and Setsp_Headdresskicon.
    /// </summary>
    [SerializeField]
    private UISprite sp_Accelerateicon;
    [SerializeField]
    private UISprite sp_Decorateicon;
    [SerializeField]
    private UISprite sp_Headdresskicon;

    /// <summary>
    /// The mask setters follow the same rule: a null str only toggles visibility.
    /// </summary>
    public void Setsp_Charactermask(bool boo, string str = null)
    {
        sp_Charactermaskicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Charactermaskicon.spriteName = str;
        }
    }
    public void Setsp_Enginemask(bool boo, string str = null)
    {
        sp_Enginemaskicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Enginemaskicon.spriteName = str;
        }
    }
    public void Setsp_Balloonmask(bool boo, string str = null)
    {
        sp_Balloonmaskicon.gameObject.SetActive(boo);
        if (str != null)
        {
            sp_Balloonmaskicon.spriteName = str;
        }
    }
    public UIGrid m_UIWrapContent;

    public UIScrollView m_UIScrollView;

    public GameObject m_CarRoot;


    public PartsShopCar CarItemParent;

    [SerializeField]
    private GameObject DragCarModel;

    public GameObject guideClickItem;
    public GameObject guideDefaultObj;
    public GameObject pos;

    protected override void OnStart()
    {
        base.OnStart();
        // Only the drag callback is set on DragCarModel; clicks on it are not forwarded here.
        UIEventListener.Get(DragCarModel).onDrag = OnUIDragCarModel;
        // Registers this view with the guidance manager under the UIPartsShopView id.
        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UIPartsShopView, this);
    }

    /// <summary>
    /// Keeps no drag state; go and delta pass straight to OnDragCarModel.
    /// </summary>
    private void OnUIDragCarModel(GameObject go, Vector2 delta)
    {
        UISingleton<PartsShopCtrl>.Instance.m_PartsShopCarModeCtrl.OnDragCarModel(go, delta);
    }

    /// <summary>
    /// A true isme value (owned items) hides Btn_meCatpark and Btn_Refresh and shows Btn_PartsShop;
    /// false does the reverse.
    /// </summary>
    public void SetBtn(bool isme)
    {
        if (isme)
        {
            Btn_meCatpark.SetActive(false);
            Btn_PartsShop.SetActive(true);
            Btn_Refresh.SetActive(false);
        }
        else
        {
            Btn_meCatpark.SetActive(true);
            Btn_PartsShop.SetActive(false);
            Btn_Refresh.SetActive(true);
        }
    }

    /// <summary>
    /// Buttons are checked in a fixed order with case-insensitive name matching, so two buttons
    /// sharing a name would resolve to the earlier one. A match dispatches "UIPartsShopView_" plus
    /// the field name, and an object that matches no button dispatches nothing.
    /// </summary>
    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_meCatpark != null && go.name.Equals(Btn_meCatpark.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_meCatpark");
        }
        else if (Btn_PartsShop != null && go.name.Equals(Btn_PartsShop.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_PartsShop");
        }
        else if (Btn_new != null && go.name.Equals(Btn_new.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_new");
        }
        else if (Btn_Engine != null && go.name.Equals(Btn_Engine.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Engine");
        }
        else if (Btn_Character != null && go.name.Equals(Btn_Character.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Character");
        }
        else if (Btn_Balloon != null && go.name.Equals(Btn_Balloon.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Balloon");
        }
        else if (Btn_Accelerate != null && go.name.Equals(Btn_Accelerate.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Accelerate");
        }
        else if (Btn_Decorate != null && go.name.Equals(Btn_Decorate.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Decorate");
        }
        else if (Btn_Refresh != null && go.name.Equals(Btn_Refresh.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Refresh");
        }
        else if (Btn_Left != null && go.name.Equals(Btn_Left.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Left");
        }
        else if (Btn_Right != null && go.name.Equals(Btn_Right.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Right");
        }
        else if (Btn_Headdress != null && go.name.Equals(Btn_Headdress.name, StringComparison.OrdinalIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UIPartsShopView_Btn_Headdress");
        }
    }

    /// <summary>
    /// Calls PartsShopCtrl.Destroy after the base cleanup, tying the controller's teardown to this
    /// window's destruction.
    /// </summary>
    protected override void BeforeOnDestroy()
    {
        base.BeforeOnDestroy();
        UISingleton<PartsShopCtrl>.Instance.Destroy();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // PartsShopCtrl.Update is called once per view update, after the base update.
        UISingleton<PartsShopCtrl>.Instance.Update();
    }

    protected override void OnOpen()
    {
    }
}
