using UnityEngine;

/// <summary>
/// Map res.
/// 每种地图类型的资源， 包括地图，地图怪物，
/// </summary>
public class MapRes : MonoBehaviour
{
    /// <summary>
    /// Scenery prefabs for one theme; MapTheme hands them to MapObjectGenerator.
    /// </summary>
    public GameObject[] m_arrMapPerfab;
}
