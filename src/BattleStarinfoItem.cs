/*
 * Shows one level-task line with its description and progress text, colored by task state.
 */
using UnityEngine;

public class BattleStarinfoItem : MonoBehaviour {
    [SerializeField]
    UILabel rank;
    [SerializeField]
    UILabel info;
    [SerializeField]
    UILabel finish;
    /// <summary>
    /// Finished tasks use a fixed blue tint, normal ones white and failed ones red; any other state
    /// keeps the current colors. The texts are set in every case.
    /// </summary>
    public void Init(eCopyTask bFinish, string _info, string _finish)
    {
        if (bFinish == eCopyTask.eCopyTaskFinish)
        {
            if (info != null)
            {
                info.color = new Color(0.3f,0.73f,0.988f);
            }
            if (finish != null)
            {
                finish.color = new Color(0.3f, 0.73f, 0.988f);
            }
        }
        else if (bFinish == eCopyTask.eCopyTaskNormal)
        {
            if (info != null)
            {
                info.color = Color.white;
            }
            if (finish != null)
            {
                finish.color = Color.white;
            }
        }
        else if (bFinish == eCopyTask.eCopyTaskFail)
        {
            if (info != null)
            {
                info.color = Color.red;
            }
            if (finish != null)
            {
                finish.color = Color.red;
            }
        }
        info.text = _info;
        finish.text = _finish;
    }
}
