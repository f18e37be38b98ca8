// Stand-in for iTween: MoveTo as the scripts call it, moving the object over time on the frame loop.
using System.Collections;
using UnityEngine;

/// <summary>One running move, kept as a component on the moved object and removed when done.</summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float time = 1f, delay, elapsed;
    bool started;

    /// <summary>Moves go to args["position"] (world space) over args["time"] seconds (default 1) after
    /// args["delay"], with iTween's default easeOutExpo.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = target.AddComponent<iTween>();
        t.to = (Vector3)args["position"];
        if (args.ContainsKey("time")) t.time = System.Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) t.delay = System.Convert.ToSingle(args["delay"]);
    }

    void Update()
    {
        if (delay > 0) { delay -= Time.deltaTime; return; }
        if (!started) { started = true; from = transform.position; }
        elapsed += Time.deltaTime;
        float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.position = Vector3.Lerp(from, to, f >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * f));
        if (f >= 1f) Destroy(this);
    }
}
