/*
 * Lazily created singleton that holds IceLayerEntity objects looked up by iceId. Callers fill
 * iceLayerLst directly, ReceiveIceLayer plays the vanish effect on the matching entry and
 * ClearData empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaTripParentCtrl
{
    private static AreaTripParentCtrl instance;
    public List<IceLayerEntity> iceLayerLst = new List<IceLayerEntity>();

    public static AreaTripParentCtrl Insance
    {
        get
        {
            if (instance == null)
            {
                instance = new AreaTripParentCtrl();

            }

            return instance;
        }
    }
     
    public IceLayerEntity GetAreaTripParent(int iceid)
    {
        // Scans the list in order and returns the first match, so if an iceId appears twice the
        // later entry is unreachable. Returns null when no entry matches.
        for (int i = 0; i < iceLayerLst.Count; ++i)
        {
            if (iceLayerLst[i].iceId == iceid)
            {
                return iceLayerLst[i];
            }
        }
        return null;
    }
    public void ReceiveIceLayer(int iceid)
    {
        IceLayerEntity tempIceLayerEntity = GetAreaTripParent(iceid);
        // Unknown ids are ignored and no effect is played.
        if (tempIceLayerEntity != null)
        {
            
            tempIceLayerEntity.OnPlayVanishEffect();
        }
    }

    public void ClearData()
    {
        iceLayerLst.Clear();
    }
}
