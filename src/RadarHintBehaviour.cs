/*
 * Keeps an edge-of-screen arrow pointing at one car while that car is off screen. SetData picks
 * the red or blue marker from the car's team and activates it. OnUpdate projects the car with
 * Camera.main and hides the hint while the car is in front of the camera and inside the screen.
 * Otherwise it clamps the marker to the nearest edge or corner, converts that screen point through
 * the UI camera and rotates the arrow child to face the car.
 */
using UnityEngine;
using ZalviTix;

public class RadarHintBehaviour
{
    GameObject CarGameObj;

    GameObject obj;
    GameObject item;
    public GameObject RadarHintObj;
    public int playerID;

    /// <summary>
    /// Car's latest screen position from Camera.main; z is its depth, positive in front of the
    /// camera.
    /// </summary>
    Vector3 _screenPos;
    Transform _item;

    float constz = 1;
    /// <summary>
    /// Pixel inset from the screen edge used for every marker position.
    /// </summary>
    float itemmove = 23;

    public RadarHintBehaviour()
    {
        
    }

    public void SetData(GameObject _CarGameObj, GameObject _RadarHintObj, int teamid, int _playerId)
    {
        CarGameObj = _CarGameObj;
        RadarHintObj = _RadarHintObj;
        playerID = _playerId;
        // Entertainment and career modes always use the red marker; other modes use red for team 0
        // and blue for any other team id.
        if (CoreGame.Instance.GameMode == battletype.BATTLETYPE_Entertainment ||
            CoreGame.Instance.GameMode == battletype.BATTLETYPE_CareerMode)
        {
            obj = RadarHintObj.transform.Find("Itemred").gameObject;
            item = RadarHintObj.transform.Find("Itemred/item").gameObject;
        }
        else if (teamid == 0)
        {
            obj = RadarHintObj.transform.Find("Itemred").gameObject;
            item = RadarHintObj.transform.Find("Itemred/item").gameObject;
        }
        else
        {
            obj = RadarHintObj.transform.Find("Itemblue").gameObject;
            item = RadarHintObj.transform.Find("Itemblue/item").gameObject;
        }
        obj.gameObject.SetActive(true);
    }

    public void OnUpdate()
    {
        if (CarGameObj == null || obj == null || item == null)
        {
            return;
        }
        ShowDirection();
    }

    private void ShowDirection()
    {
        if (RadarHintObj == null || obj == null)
        {
            return;
        }

        if (UISceneViewBase.Insance == null)
        {
            return;
        }
        if (UISceneViewBase.Insance.uiCamera == null)
        {
            return;
        }
       
        // Projected with the main camera, then placed back with the UI camera.
        _screenPos = Camera.main.WorldToScreenPoint(CarGameObj.transform.position);

        Vector3 v3;
        v3 = new Vector3();

        // Visible means in front of the camera (z > 0) and strictly inside the screen; a point
        // behind the camera that projects inside the screen still takes the else branch.
        if (_screenPos.z > 0 && _screenPos.x > 0 && _screenPos.x < Screen.width && _screenPos.y > 0 && _screenPos.y < Screen.height)
        {
            if (RadarHintObj.activeInHierarchy == true)
            {
                RadarHintObj.SetActive(false);
            }
        }
        else
        {
            // When this angle exceeds 90 the projected point is treated as mirrored: positions use
            // width - x and height - y, and each edge case puts the marker on the opposite edge.
            float x1 = GlobalFunc.TurnAngle(Camera.main.transform, CarGameObj.transform);

            if (_item == null)
            {
                // Same child as item, looked up once from the chosen marker.
                _item = obj.transform.Find("item");
            }

            if (RadarHintObj.activeInHierarchy == false)
            {
                RadarHintObj.SetActive(true);
            }

            // Example on 1920×1080 with screen point (-200, 500): here the left-edge case puts the
            // marker at (1897, 580) with a 90° arrow; in the other branch it goes to (23, 500)
            // with -90°.
            if (x1 > 90)
            {
                // Only this branch can receive a point within the screen bounds (it failed z > 0);
                // it is pinned to the bottom edge at mirrored x with a 0° arrow.
                if (_screenPos.x > 0 && _screenPos.x < Screen.width && _screenPos.y > 0 && _screenPos.y < Screen.height)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - _screenPos.x, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 0);
                    // Only x and y of the converted point are kept; z is set to 0.
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                // Mirrored edges: off the left goes to the right edge at 90°, off the right to the
                // left edge at -90°, below to the top at 180°, above to the bottom at 0°.
                if (_screenPos.x < 0 && _screenPos.y < Screen.height && _screenPos.y > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - itemmove, Screen.height - _screenPos.y, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 90);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x > Screen.width && _screenPos.y < Screen.height && _screenPos.y > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, Screen.height - _screenPos.y, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -90);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.y < 0 && _screenPos.x < Screen.width && _screenPos.x > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - _screenPos.x, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 180);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.y > Screen.height && _screenPos.x < Screen.width && _screenPos.x > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - _screenPos.x, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 0);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                // Mirrored corners swap diagonally: bottom-left goes to top-right at 135°,
                // bottom-right to top-left at -135°, top-left to bottom-right at 45°, top-right to
                // bottom-left at -45°.
                if (_screenPos.x <= 0 && _screenPos.y <= 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width-itemmove, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 135);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x >= Screen.width && _screenPos.y <= 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -135);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x <= 0 && _screenPos.y >= Screen.height)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - itemmove, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 45);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                // Edges use strict bounds and corners inclusive ones, so no two cases overlap and
                // at most one placement runs; a point exactly on an edge line, such as x = 0 with
                // y = 500, matches none and the marker keeps its last position.
                if (_screenPos.x >= Screen.width && _screenPos.y >= Screen.height)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -45);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
            }
            else
            {
                // Direct placement: the off-screen coordinate is clamped to itemmove from that
                // edge and the other coordinate is kept; arrows are -90° left, 90° right, 0°
                // bottom, 180° top.
                if (_screenPos.x < 0 && _screenPos.y < Screen.height && _screenPos.y > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, _screenPos.y, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -90);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x > Screen.width && _screenPos.y < Screen.height && _screenPos.y > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - itemmove, _screenPos.y, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 90);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.y < 0 && _screenPos.x < Screen.width && _screenPos.x > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(_screenPos.x, 0+itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 0);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.y > Screen.height && _screenPos.x < Screen.width && _screenPos.x > 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(_screenPos.x, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 180);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                // Corners sit itemmove in from both edges in 45° steps: -45 bottom-left, 45
                // bottom-right, -135 top-left, 135 top-right.
                if (_screenPos.x <= 0 && _screenPos.y <= 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -45);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x >= Screen.width && _screenPos.y <= 0)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - itemmove, 0 + itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 45);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x <= 0 && _screenPos.y >= Screen.height)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(0 + itemmove, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, -135);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
                if (_screenPos.x >= Screen.width && _screenPos.y >= Screen.height)
                {
                    v3 = UISceneViewBase.Insance.uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - itemmove, Screen.height - itemmove, _screenPos.z));
                    _item.localEulerAngles = new Vector3(0, 0, 135);
                    RadarHintObj.transform.position = new Vector3(v3.x, v3.y, 0);
                }
            }
        }
    }


}
