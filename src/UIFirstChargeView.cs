/*
 * Shows the first-charge reward window. OnSetUI hands each reward entry to the award item at the
 * same child index of awardroot, and the two buttons are reported as UI events.
 */
using System;
using UnityEngine;
using DG.Tweening;
using GARVILIO.Configs;
using ZalviTix;

public class UIFirstChargeView : UIWindowViewBase
{
    #region Serializable Fields

    [SerializeField]
    private GameObject receiveawardbtn; //按钮

    [SerializeField]
    private GameObject promptlygobtn;
    
    [SerializeField]
    private Transform awardroot;
    #endregion Serializable Fields


    protected override void OnOpen()
    {
    }

    protected override void OnGetBtnClick(GameObject go)
    {
        base.OnGetBtnClick(go);

        if (promptlygobtn != null && go.name.Equals(promptlygobtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFirstChargeView_promptlygobtn);
        }

        // This is a separate if, not an else-if, so a click on an object whose name matches both
        // buttons dispatches both events.
        if (receiveawardbtn != null && go.name.Equals(receiveawardbtn.name, System.StringComparison.CurrentCultureIgnoreCase))
        {
            DispatcherBase<UIDispatcher, object[], string>.Instance.Dispatch(UIEVENT.UIFirstChargeView_receiveawardbtn);
        }
    }

    #region Add methods hereafter.
    public void OnSetUI(FirstCharge[] m_FirstCharges)
    {
        // Entries pair with children by index; entries past the child count are ignored and extra
        // children keep their old content. For example, 4 entries and 3 children fill children 0
        // to 2 only.
        for (int i = 0; i < m_FirstCharges.Length; ++i)
        {
            if (i < awardroot.childCount)
            {
                GameObject _obj = awardroot.GetChild(i).gameObject;
                FirstChargeAwardItem _item = _obj.GetComponent<FirstChargeAwardItem>();
                _item.OnInit(m_FirstCharges[i]);
            }
        }
    }
    #endregion Add methods hereafter.


}
