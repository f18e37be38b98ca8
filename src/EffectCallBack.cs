using UnityEngine;

/// <summary>
/// Gets the effect instance once it is loaded and playing.
/// </summary>
public delegate void EffectLoadFinishCallBack(GameObject effect);

/// <summary>
/// Gets the ParamData given with the effect when its play time is over.
/// </summary>
public delegate void EffectPlayFinishCallBack(ParamData param);
