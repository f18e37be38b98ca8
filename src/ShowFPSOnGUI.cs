/*
 * Shows an average frame rate as an orange label at the top of the screen, recomputed about every
 * tenth of a second.
 */
using UnityEngine;

public class ShowFPSOnGUI : MonoBehaviour
{
    private float time;
    private int m_FrameCount;
    private float m_FPS;
    private float fpsUpdateTime = 0.1f;

    void Start()
    {
        time = 0;
    }

    void Update()
    {
        m_FrameCount++;
        time += Time.deltaTime;

        if (time > fpsUpdateTime)
        {
            // Average over the window, e.g. 6 frames in 0.102 s gives about 58.8; both counters
            // then restart.
            m_FPS = m_FrameCount / time;
            time = 0;
            m_FrameCount = 0;
        }
    }

    void OnGUI()
    {
        GUIStyle bb = new GUIStyle();
        bb.normal.background = null;    //这是设置背景填充的
        bb.normal.textColor = new Color(1.0f, 0.5f, 0.0f);   //设置字体颜色的
        bb.fontSize = 40;       //当然，这是字体大小

        GUI.Label(new Rect(Screen.width / 2 - 40, 0, 200, 200), "FPS: " + m_FPS, bb);//在指定位置并给予一定宽度和长度，显示信息
    }
}
