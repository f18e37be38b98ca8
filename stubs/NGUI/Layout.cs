// Stand-in for NGUI's layout (UIGrid, UIScrollView, UIWrapContent, SpringPanel): places children and moves scrolled content.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    /// <summary>Cells on a line before the next one starts; 0 puts them all on one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;

    /// <summary>Setting it lays the grid out on its next Update.</summary>
    public bool repositionNow { set { if (value) enabled = true; } }

    protected void Start() { Reposition(); enabled = false; }
    protected void Update() { Reposition(); enabled = false; }

    /// <summary>Puts the active children in cells from the top left: x grows right, y grows down.</summary>
    public void Reposition()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * line, z)
                : new Vector3(cellWidth * line, -cellHeight * along, z);
        }
    }
}

/// <summary>Scrolled content: its transform moves while its panel's clipOffset moves the other way.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 0.25f;
    public OnDragNotification onDragStarted, onDragFinished;
    Vector3 mStartPos;
    Vector2 mStartClip;

    public UIPanel panel => GetComponent<UIPanel>();

    protected void Awake()
    {
        mStartPos = transform.localPosition;
        if (panel != null) mStartClip = panel.clipOffset;
    }

    /// <summary>Back to where the content was at start.</summary>
    public void ResetPosition()
    {
        transform.localPosition = mStartPos;
        if (panel != null) panel.clipOffset = mStartClip;
    }

    /// <summary>A wheel step: moves the content delta × scrollWheelFactor × 100 units along its axis.</summary>
    public void Scroll(float delta)
    {
        float d = delta * scrollWheelFactor * 100f;
        MoveRelative(movement == Movement.Horizontal ? new Vector3(d, 0, 0) : new Vector3(0, d, 0));
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel != null) panel.clipOffset -= (Vector2)relative;
    }
}

/// <summary>Moves a scroll view's transform (and clipOffset with it) to a target, a little more each frame.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    protected void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - MathF.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= (Vector2)(after - before);
    }
}

/// <summary>Lays pooled items in a row (or column) itemSize apart and has the script fill each one.</summary>
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    /// <summary>Range of real indices filled; equal values mean no limit.</summary>
    public int minIndex, maxIndex;
    public OnInitializeItem onInitializeItem;

    protected void Start() { Arrange(false); }

    public void SortAlphabetically() { Arrange(true); }

    /// <summary>Places the active children in order (by name, else by where they stand), right along
    /// x, or down along y when the range the script set runs below zero (1 - n .. 0), and calls
    /// onInitializeItem for each in range with realIndex = i, or -i going down.</summary>
    void Arrange(bool byName)
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
        bool vertical = minIndex < 0 && maxIndex <= 0;
        list = byName ? list.OrderBy(t => t.name, StringComparer.Ordinal).ToList()
            : list.OrderBy(t => vertical ? -t.localPosition.y : t.localPosition.x).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = vertical ? new Vector3(0, -i * itemSize, 0) : new Vector3(i * itemSize, 0, 0);
            int realIndex = vertical ? -i : i;
            if (onInitializeItem != null && (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex)))
                onInitializeItem(list[i].gameObject, i, realIndex);
        }
    }
}
