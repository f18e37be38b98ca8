/*
 * Holds a list of ground messages, with an Update that returns early when the list is empty or a
 * battle is in progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShowGroundMsg  {

    private List<string> _msgLst = new List<string>();
	
    public UIShowGroundMsg()
    {

    }

    public void AddMsg(string msg)
    {
        
    }

    public void Update()
    {
        if (_msgLst.Count <= 0) return;
        if (CoreGame.Instance.InBattle()) return;

    }
}
