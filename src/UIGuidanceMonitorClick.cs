/*
 * Detects touches that land on this object's BoxCollider2D and reports each new press through
 * OnClickCallBack. Start caches the collider and the nearest Camera on this object or its parents.
 * Each Update converts every touch to world space and tests it against the collider. A click fires
 * only on the first frame a touch is over the area after a frame with none, so a held finger
 * reports once. It also copies itself onto the child chosen by SetChildClick and hands that child
 * the same callback.
 */
using UnityEngine;


public class UIGuidanceMonitorClick : MonoBehaviour
{

    public System.Action<GameObject> OnClickCallBack;
    public System.Action OnDestroyCallBack;

    private int index;//获取子节点对象序号防止出现多次点击
    private GameObject childObj;//子对象

    private Camera touchCamera;
    private BoxCollider2D TouchingArea;//触摸范围

    private bool isTouch;//触摸判断
    private bool lasttouch;

    private void Start()
    {
        OnStart2D();
    }

    //按钮点击回调
    void OnClick()
    {

        if (OnClickCallBack != null)
        {
            OnClickCallBack(gameObject);
        }
    }

    public void SetChildClick(int _index)
    {
        index = _index;
    }

    void Update()
    {
        // Runs every frame until that child exists. The callback is copied as it stands at that
        // moment, so later reassignments on this object do not reach the child.
        if (childObj == null && transform.childCount > index)
        {
            childObj = transform.GetChild(index).gameObject;
            UIGuidanceMonitorClick u = childObj.AddComponent<UIGuidanceMonitorClick>();
            u.OnClickCallBack = OnClickCallBack;
        }

        OnUpdate2D();
    }

    //2D
    private void OnStart2D()
    {
        TouchingArea = transform.GetComponent<BoxCollider2D>();
        touchCamera = transform.GetComponentInParent<Camera>();
    }

    private void OnUpdate2D()
    {
        if (touchCamera == null)
        {
            return;
        }
        if (TouchingArea == null)
        {
            return;
        }

        bool touch = Input.touchCount > 0;
        if (touch)
        {
            isTouch = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch tempTouch = Input.GetTouch(i);
                Vector2 tp = touchCamera.ScreenToWorldPoint(tempTouch.position);
                if (JudgeTouching(tp, tempTouch.position))
                {
                    break;
                }
            }

            OnTouching(isTouch);
        }
        else
        {
            OnTouching(false);
        }
    }

    private bool JudgeTouching(Vector2 tp, Vector3 mousetouch)
    {
        #region 对碰撞体的处理
        if (TouchingArea.OverlapPoint(tp))
        {
            isTouch = true;
        }

        #endregion
        return isTouch;
    }

    private void OnTouching(bool touch)
    {
        // Edge detection: only a change from no touch to touch fires the callback.
        if (touch != lasttouch)
        {
            if (touch)
            {
                OnClick2D(gameObject);
            }

        }

        lasttouch = touch;
    }

    private void OnClick2D(GameObject obj)
    {
        if (OnClickCallBack != null)
        {
            OnClickCallBack(gameObject);
        }
    }

    void OnDestroy()
    {
        if (OnDestroyCallBack != null)
        {
            OnDestroyCallBack();
        }
    }
}
