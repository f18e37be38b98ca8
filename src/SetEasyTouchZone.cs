/*
 * Drives an on-screen joystick from NGUI touch events on this object's collider. In zone mode a
 * press shows the joystick graphic at the touch point, clamped on the left, and a release hides
 * it. Drag start, drag and drag end are passed on to UpdateMoveJoystick. Start derives a radius
 * from the collider size.
 */
using UnityEngine;

public class SetEasyTouchZone : MonoBehaviour {
    private enum JoystickType
    {
        none,
        zone,
    }
    [SerializeField]
    private UpdateMoveJoystick m_UpdateMoveJoystick;
    [SerializeField]
    private Transform trans;
    [SerializeField]
    private BoxCollider m_BoxCollider;

    private float radius;

    [SerializeField]
    private JoystickType m_JoystickType;

    private Vector3 _delta = Vector3.zero;
    void Start()
    {
        SetRadius();
    }
    /// <summary>
    /// Takes half of the collider's larger side in x or y, so a 300 by 200 box gives 150. Equal
    /// sides go through the first branch.
    /// </summary>
    private void SetRadius()
    {
        if(m_BoxCollider.size.x >= m_BoxCollider.size.y)
        {
            radius = m_BoxCollider.size.x * 0.5f;
        }
        if (m_BoxCollider.size.x < m_BoxCollider.size.y)
        {
            radius = m_BoxCollider.size.y * 0.5f;
        }
    }


    void OnPress(bool isPressed)
    {
        if (m_JoystickType == JoystickType.zone)
        {
            if (isPressed)
            {
                if (!trans.gameObject.activeInHierarchy)
                {
                    trans.gameObject.SetActive(true);
                }

                // The touch is turned into the UI camera's local space, then offset by this
                // object's parent's local position before it becomes trans's local position.
                Vector3 pos = ScreenPos_to_NGUIPos(UICamera.currentTouch.pos);
                pos = pos - this.transform.parent.localPosition;
                _delta = pos;
                // Only x has a lower bound: a touch at (-600, 50) with the parent at the origin
                // ends at (-400, 50).
                if (_delta.x < -400f)
                {
                    _delta.x = -400f;
                }

                trans.localPosition = _delta;
            }
            else
            {
                if (trans.gameObject.activeInHierarchy)
                {
                    trans.gameObject.SetActive(false);
                }
            }
        }


    }

    void OnDragStart()
    {
        m_UpdateMoveJoystick.OnDragBegin();
    }
    /// <summary>
    /// The drag delta is not passed on; UpdateMoveJoystick gets only the event.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        m_UpdateMoveJoystick.OnDrag();
    }
    void OnDragEnd()
    {
        m_UpdateMoveJoystick.OnDragMoveEnd();
    }
    Vector3 ScreenPos_to_NGUIPos(Vector3 screenPos)
    {
        // ScreenToWorldPoint followed by InverseTransformPoint yields the point in the camera's
        // own local space.
        Vector3 tmp = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
        tmp = UICamera.currentCamera.transform.InverseTransformPoint(tmp);
        return tmp;
    }
    Vector3 ScreenPos_to_NGUIPos(Vector2 screenPos)
    {
        return ScreenPos_to_NGUIPos(new Vector3( screenPos.x,screenPos.y,0));
    }
}
