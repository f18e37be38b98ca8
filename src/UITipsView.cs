/*
 * Holds the tip window's widgets for TipsCtrl to fill and position. Clicking a button whose name
 * matches Btn_exit, ignoring case, dispatches UITipsView_Btn_exit, which TipsCtrl handles by
 * closing the window.
 */
using System;
using UnityEngine;
using Dispatcher;

public class UITipsView : UIWindowViewBase
{
   public UILabel lb_content;
   public GameObject tips;
  
   public GameObject Btn_exit;

   public GameObject triangleup;
   public GameObject triangledown;
   public GameObject triangleright;
   public GameObject triangleleft;
  

   public UISprite sp_bg;

    protected override void OnStart()
    {
        base.OnStart();


    }
    protected override void OnGetBtnClick(GameObject go)
    {
        if (Btn_exit != null && go.name.Equals(Btn_exit.name, StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch("UITipsView_Btn_exit");
           
        }
    }
    protected override void OnOpen()
    {

    }
   

}
