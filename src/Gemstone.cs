using UnityEngine;

/// <summary>
/// Sits on a gem prefab; GemstoneManager sets both fields on each gem it places.
/// </summary>
public class Gemstone : MonoBehaviour
{
    public int _id;
    public GemstoneType m_GemstoneType;
}
