// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot): the values the scripts set and read.
using UnityEngine;

/// <summary>Anything with an alpha that TweenAlpha can fade.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100, height = 100, depth;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>Bottom-left, top-left, top-right, bottom-right, around the centre pivot.</summary>
    public Vector3[] localCorners
    {
        get
        {
            float x = width * 0.5f, y = height * 0.5f;
            return new[] { new Vector3(-x, -y, 0), new Vector3(-x, y, 0), new Vector3(x, y, 0), new Vector3(x, -y, 0) };
        }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;

    public override string ToString() => text;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    public int depth, sortingOrder;
    public int startingRenderQueue = 3000;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public Vector2 clipOffset;
    float mAlpha = 1f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

/// <summary>Scales its transform by 2/activeHeight, so one unit under it is one pixel of a screen activeHeight high.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    public int activeHeight => manualHeight;

    protected void Start() { Update(); }

    protected void Update()
    {
        float s = 2f / activeHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}
