// Stand-in for NGUI's input side (UICamera, UIEventListener, UIButton, EventDelegate, UIInput, UISlider): events come as Unity messages (OnClick, OnPress, OnDrag) or direct calls.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos, delta;
    }

    /// <summary>The camera of the last UICamera woken; touch positions are in its screen space.</summary>
    public static Camera currentCamera;
    /// <summary>The touch being handled; whoever feeds input sets pos/delta before sending the event.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    protected void Awake() { currentCamera = GetComponent<Camera>(); }
}

/// <summary>Forwards the UI messages of its object to the delegates the scripts set.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { onClick?.Invoke(gameObject); }
    void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }

    /// <summary>The listener on go, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// <summary>A callback kept in a list, as NGUI's buttons and tweens hold them; one set in a view names its target and method.</summary>
[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public bool Execute()
    {
        if (mCallback == null && mTarget != null) mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, mMethodName);
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    /// <summary>Runs every delegate in the list in order (ones added meanwhile run too).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++) list[i]?.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
}

public class UIInput : MonoBehaviour
{
    string mValue = "";
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The typed text; the label on or under the input shows it, and a change runs onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            string old = mValue;
            mValue = value ?? "";
            UILabel label = GetComponentInChildren<UILabel>();
            if (label != null) label.text = mValue;
            if (old != mValue) EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
