/*
 * Horizontal carousel of the child transforms under contentParent: the child at curShowIndex sits
 * at x = 0 at full scale with the highest depth, and the others are spaced by width, shrunk and
 * pushed back. ShowIndex or ShowNext starts a move; Update then interpolates position and scale
 * through posCurve and depth through depthCurve over duration seconds, and snaps to the target
 * when it ends. Init must run before Update or ShowIndex, since both read m_contentArray; Start
 * calls it, and ReSet reruns it from the context menu.
 */
using UnityEngine;
using System.Collections.Generic;
using DMGame;

public class PartsShopCar : MonoBehaviour
{
    public GameObject contentParent;
    private Transform[] m_contentArray;
    public int curShowIndex;
    /// <summary>
    /// Target of the move in progress; copied into curShowIndex when the move finishes.
    /// </summary>
    int nextIndex;

    float curDuration = 0;

    public AnimationCurve posCurve;
    public AnimationCurve depthCurve;

    public float width = 150;

    //缩放相关
    public float minScale = 0.5f;
    /// <summary>
    /// Scale by distance from the centre: 1 at distance 0 and 0.8 at every other distance.
    /// </summary>
    float[] m_scaleArray;

    //深度相关
    public int depthFactor = 10;

    bool m_isMoving = false;
    float duration = 0.1f;

    /// <summary>
    /// Parallel to m_contentArray: entry i is the PartsShopCarItem on child i.
    /// </summary>
    private List<PartsShopCarItem> m_viewItemList;

    void Start()
    {
        Init();
    }


    void Update()
    {
        if (m_contentArray.Length <= 0)
            return;

        curDuration += Time.deltaTime;
        // A move ends on the first frame past duration (0.1 s), and UpdateContent then lays items
        // out exactly at their final places.
        if (m_isMoving && curDuration > duration)   //移动结束
        {
            curShowIndex = nextIndex;
            m_isMoving = false;
            UpdateContent();
        }
        if (m_isMoving)     //移动中
        {
            float percent = curDuration / duration;
            for (int i = 0; i < m_contentArray.Length; i++)
            {
                float xPos = Mathf.Lerp(GetTargetPosByIndex(i, curShowIndex), GetTargetPosByIndex(i, nextIndex), posCurve.Evaluate(percent));
                m_contentArray[i].localPosition = new Vector3(xPos, 0, 0);

                int depthIncrement_Current;
                int depthIncrement_Next;
                float scale = Mathf.Lerp(GetTargetScaleByIndex(i, curShowIndex, out depthIncrement_Current), GetTargetScaleByIndex(i, nextIndex, out depthIncrement_Next), posCurve.Evaluate(percent));
                m_contentArray[i].localScale = Vector3.one * scale;

                // The effect flag follows curShowIndex, so the highlight stays on the old centre
                // until the move ends.
                m_viewItemList[i].SetDepth((int)Mathf.Lerp(depthIncrement_Current, depthIncrement_Next, depthCurve.Evaluate(percent)), iseffect(i, curShowIndex));
            }
        }
    }

    public void ShowNext(bool left)
    {
        // Left steps toward index 0, right toward the last child.
        int newIndex = left ? curShowIndex - 1 : curShowIndex + 1;
        ShowIndex(newIndex);
    }


    public void ShowIndex(int index)
    {
        nextIndex = index;
        // Clamped to the child range, so ShowNext at either end does nothing; a call during a move
        // restarts the timer from curShowIndex toward the new target.
        nextIndex = Mathf.Clamp(nextIndex, 0, m_contentArray.Length - 1);
        if (nextIndex != curShowIndex)
        {
            m_isMoving = true;
            curDuration = 0;
        }
    }

    public void Init()
    {
        // Carousel order is the child order under contentParent.
        m_contentArray = new Transform[contentParent.transform.childCount];
        for (int i = 0; i < m_contentArray.Length; i++)
        {
            m_contentArray[i] = contentParent.transform.GetChild(i);
        }
        m_viewItemList = new List<PartsShopCarItem>();
        for (int i = 0; i < m_contentArray.Length; i++)
        {
            PartsShopCarItem item = m_contentArray[i].gameObject.GetComponent<PartsShopCarItem>();
            if (item == null)
            {
                item = m_contentArray[i].gameObject.AddComponent<PartsShopCarItem>();
            }
            m_viewItemList.Add(item);
        }

        // With no children the scale array is not built; Update returns early for the same case.
        if (m_contentArray.Length <= 0)
            return;
        //设置缩放数组
        m_scaleArray = new float[m_contentArray.Length];
        for (int i = 0; i < m_scaleArray.Length; i++)
        {
            if (i == 0)
            {
                m_scaleArray[i] = 1;
            }
            else
            {
                m_scaleArray[i] = 0.8f;
            }
        }
        UpdateContent();
    }

    void UpdateContent()
    {
        for (int i = 0; i < m_contentArray.Length; i++)
        {
            m_contentArray[i].localPosition = new Vector3(GetTargetPosByIndex(i, curShowIndex), 0, 0);
            int depthIncrement;
            m_contentArray[i].localScale = Vector3.one * GetTargetScaleByIndex(i, curShowIndex, out depthIncrement);
            m_viewItemList[i].SetDepth(depthIncrement, iseffect(i, curShowIndex));
        }
    }


    /// <summary>
    /// Offset from the centre times width: width 150, index 3, centre 1 gives x = 300, and items
    /// left of the centre get negative x.
    /// </summary>
    float GetTargetPosByIndex(int index, int centerIndex)
    {
        float xPos = 0;
        int absIndex = index - centerIndex;
        xPos = width * absIndex;
        return xPos;
    }
    bool iseffect(int index, int centerIndex)
    {
        int absIndex = Mathf.Abs(centerIndex - index);
        if (absIndex == 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// With 5 items and depthFactor 10, the centre gets scale 1 and depth 50, and an item two away
    /// gets 0.8 and (5 - 2) * 10 = 30.
    /// </summary>
    float GetTargetScaleByIndex(int index, int centerIndex, out int depthIncrement)
    {
        float scale = 1.0f;
        int absIndex = Mathf.Abs(centerIndex - index);
        if (absIndex < m_scaleArray.Length)
        {
            scale = m_scaleArray[absIndex];
            depthIncrement = (m_scaleArray.Length - absIndex) * depthFactor;
        }
        else
        {
            scale = minScale;
            depthIncrement = 0;
        }
        return scale;
    }

    [ContextMenu("ReSet")]
    public void ReSet()
    {
        Init();
    }
}
