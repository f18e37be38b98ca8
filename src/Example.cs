using UnityEngine;

public class Example : MonoBehaviour
{
    /// <summary>
    /// Unity runs Start before the first OnGUI call, so analytics is configured before either
    /// button can report a level.
    /// </summary>
    void Start()
    {
        //you need to config it when starting first scene in your game
        Umeng.Analytics.StartWithAppKeyAndChannelId("app key","App Store");
        //turn on the debugging
        Umeng.Analytics.SetLogEnabled(true);
    }
    void OnGUI()
    {
        if (GUI.Button (new Rect (150, 100, 500, 100), "StartLevel")) {
            // Both buttons pass the same level name, so the finish report refers to the level this
            // call started.
            Umeng.GA.StartLevel("your level name");
        }
        if (GUI.Button (new Rect (150, 300, 500, 100), "FinishLevel")) {
            Umeng.GA.FinishLevel("your level name");
        }

    }
}
