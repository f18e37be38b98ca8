/*
 * Holds the tutorial overlay's shade, blocker, arrow and explanation panel, which
 * UISystemGuidanceMgr switches and places. Its Update types explanation text one character every
 * 0.02 s and also pumps the manager's Update, so the guide advances only while this overlay
 * exists. On Start it registers itself as a window view and sends anyArea clicks to OnClickShade.
 */
using System;
using UnityEngine;


public class UISystemGuidanceView : MonoBehaviour
{
    public Action<GameObject> OnConfirmCallBack;
    public UIPanel UIRoot;
    public UIPanel UIGuidanceParent;
	//中间渲染层级
	public Transform GuidanceParent;
	
	//操作说明父节点
	[SerializeField]
	private GameObject OperateExplain;
	//文字描述节点
	[SerializeField]
	UILabel lblExplain;
	//指向箭头节点
	[SerializeField]
	public GameObject PointTo;
	
	[SerializeField]
	public GameObject anyArea;
	
	//遮罩开关
	public GameObject translucenceshade;
	public GameObject constraint;		

	private string[] dialogs;		
	
	private string updatedialog;
	
	private bool bupdatedialog = false;
	
	private float _updatetime = 0f;
	
	private int index = 0;
	
	
	private float halfwidth = 0;
	private float halfheight = 0;
	
	private float rightpos = 490f;
	private float bottompos = -240f;
	
	
	void Start()
    {

		UIWidget temp = OperateExplain.GetComponent<UIWidget>();
		halfwidth = temp.width * 0.5f;
        halfheight = temp.height * 0.5f;

        UISystemGuidanceMgr.Instance.OnRegisterWindowView(UIASSETS_ID.UISystemGuidanceView, this);

		UIEventListener.Get(anyArea).onClick = OntAnyArea;
	}

	private void OntAnyArea(GameObject go)
	{
		UISystemGuidanceMgr.Instance.OnClickShade();
	}
	

    public void SetAnyArea(bool active)
    {
        anyArea.SetActive(active);
    }


    void Update()
    {
    	UpdateDialog();
		UISystemGuidanceMgr.Instance.Update();
    }

	/// <summary>
	/// Splits the text into one-character strings and restarts typing from an empty label; an empty
	/// text stops typing on the next tick.
	/// </summary>
	public void SetlblExplain(string ExplainContent)
	{
		index = 0;
		updatedialog = string.Empty;
		//打字机
		dialogs = new string[ExplainContent.Length];
		char[] chars = ExplainContent.ToCharArray();
		for(int i = 0; i < chars.Length; i++)
		{
			dialogs[i] = chars[i].ToString();
		}
		bupdatedialog = true;
		lblExplain.text = string.Empty;
	}

	/// <summary>
	/// Adds one character per tick, so a 10-character text needs about 0.2 s. While the label is
	/// hidden the characters still advance, and the full prefix appears on the first visible tick.
	/// </summary>
	private void UpdateDialog()
	{
		if(bupdatedialog)
		{
			if(Time.time > _updatetime)
			{
				if(index >= dialogs.Length)
				{
					bupdatedialog = false;
					return;
				}
				
				updatedialog += dialogs[index];
				if(lblExplain.gameObject.activeInHierarchy)
				{
					lblExplain.text = updatedialog;	
				}
				index += 1;
				_updatetime = Time.time + 0.02f;
			}
		}
	}
	
	/// <summary>
	/// 设置指向箭头可见.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void SetPointTo(bool show)
	{
		if(PointTo != null)
		{
			PointTo.SetActive(show);
		}
	}
	
	public void SetUIPanelSortOrder(int order)
	{
		UIRoot.sortingOrder = order;
		UIGuidanceParent.sortingOrder = order;
	}
	
	/// <summary>
	/// 设置指向箭头的ocalPosition.
	/// </summary>
	/// <param name="position">Position.</param>
	public void SetPointToLocalPosition(Vector3 position)
	{
		position.z = 0f;
		PointTo.transform.localPosition = position;
		//黑边指向箭头镜像方向，计算各个方位坐标
		GetPosition(position);
	}
	
	
	/// <summary>
	/// Rotates the arrow by quadrant around (490, -240): right and above gives 270°, right and
	/// below 180°, left and below 90°, left and above 0°. A position exactly on either line matches
	/// none and keeps the old rotation.
	/// </summary>
	private void GetPosition(Vector3 position)
	{
		if(position.x > rightpos && position.y > bottompos)
		{
			PointTo.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
		}
		else if(position.x > rightpos && position.y < bottompos)
		{
			PointTo.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
		}
		else if(position.x < rightpos && position.y < bottompos)
		{
			PointTo.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
		}
		else if(position.x < rightpos && position.y > bottompos)
		{
			PointTo.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// 设置操作说明面板的是否可见
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public void SetOperateExplain(bool show)
	{
		OperateExplain.SetActive(show);
	}
	
	/// <summary>
	/// 设置操作说明面板的位置
	/// </summary>
	/// <param name="position">Position.</param>
	public void SetOperateExplainLocalPosition(Vector3 position)
	{
		position.z = 0f;					
		OperateExplain.transform.localPosition = position;
	}
	
	/// <summary>
	/// Also hides the constraint blocker, so SetConstraint must come after it; OnDetectionSystemUI
	/// sets it again each frame.
	/// </summary>
	public void SetTranslucenceshade(bool show)
	{
		translucenceshade.SetActive(show);
		SetConstraint(false);
	}
	
	public void SetConstraint(bool show)
	{
		constraint.SetActive(show);
	}
	

	
	public void OnOverGuide()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
