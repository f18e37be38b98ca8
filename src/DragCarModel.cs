/*
 * Drags dragObj sideways with the pointer and, after release, eases it toward a target x.
 * OnDragStart, OnDrag and OnDragEnd are message callbacks invoked by name. A drag stops the easing
 * and release restarts it in Update. GetReceivePosition or SetPosition supply the target, and
 * SetPosition also snaps to it at once.
 */
using UnityEngine;

public class DragCarModel : MonoBehaviour
{
    [SerializeField]
    private GameObject dragObj;
    private bool bDragEnd; //每次选一个车，轮子复原
    Vector3 velocity;
    Vector3 ReceivePosition;
    Vector3 pos;

    void Update()
    {
        if (bDragEnd)
        {
            // Smooth time is deltaTime times 4, e.g. 0.1 s at 40 fps, with speed capped at 1000
            // units per second.
            dragObj.transform.localPosition = Vector3.SmoothDamp(dragObj.transform.localPosition, ReceivePosition, ref velocity, Time.deltaTime * 4f, 1000);
        }
    }

    void OnDragStart()
    {
        bDragEnd = false;
        pos = dragObj.transform.localPosition;
    }

    void OnDrag(Vector2 delta)
    {
        bDragEnd = false;

        // Only x follows the pointer; delta is added in local units, with y and z held from drag
        // start.
        pos.x += delta.x;
        dragObj.transform.localPosition = pos;
    }

   void OnDragEnd()
    {
        bDragEnd = true;
    }


    public void SetDragEnd(bool active)
    {
        bDragEnd = active;
    }

    public void GetReceivePosition(float posx)
    {
        ReceivePosition.x = posx;
        ReceivePosition.y = dragObj.transform.localPosition.y;
        ReceivePosition.z = dragObj.transform.localPosition.z;
    }

    public void SetPosition(float posx)
    {
        ReceivePosition.x = posx;
        ReceivePosition.y = dragObj.transform.localPosition.y;
        ReceivePosition.z = dragObj.transform.localPosition.z;
        dragObj.transform.localPosition = ReceivePosition;
    }
}
