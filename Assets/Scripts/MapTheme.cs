/*
 * Applies the selected theme once at scene start: it picks per-theme colours, road prefabs,
 * decoration prefabs and spawn settings, then pushes them into the car sprite, camera, MapMgr and
 * MapObjectGenerator.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapTheme : MonoBehaviour
{

    public SpriteRenderer m_carSr;
    public GameObject[] m_nightBg;
    public Camera m_camera;
    public MapMgr m_mapMgr;
    public MapObjectGenerator m_mapObjGenerator;
    public Road[] m_arrRoadGrass;
    public Road[] m_arrRoadDesert;
    public Road[] m_arrRoadSnow;
    public Road[] m_arrRoadNight;
    public Color[] m_colorTheme;
    public int[] m_arrGenerateRate;
    public int[] m_arrIngnoreNum;
    /// <summary>
    /// Game.s_instance.m_themeType indexes every per-theme array here, so each must hold an entry
    /// for themes 0 to 3, in the order grass, desert, snow, night.
    /// </summary>
    void Awake()
    {
        List<Road[]> list = new List<Road[]>();
        list.Add(m_arrRoadGrass);
        list.Add(m_arrRoadDesert);
        list.Add(m_arrRoadSnow);
        list.Add(m_arrRoadNight);
        int indexTheme = Game.s_instance.m_themeType;
        // Theme 3 is night: the car is dimmed to grey and the night background objects are shown.
        if (indexTheme == 3)
        {
            m_carSr.color = new Color(0.69f, 0.69f, 0.69f);
        }
        else
        {
            m_carSr.color = Color.white;
        }

        for (int i = 0; i < m_nightBg.Length; i++)
        {
            m_nightBg[i].SetActive(indexTheme == 3);
        }

        m_camera.backgroundColor = m_colorTheme[indexTheme];

        // MapMgr receives whole road prefab sets, chosen from the four arrays gathered in list.
        m_mapMgr.m_arrRoadPrefab = list[indexTheme];

        // This must happen before the generator's first GenerateObjects call, because its
        // ListGoGrass pool is built once from whatever array it holds then.
        m_mapObjGenerator.m_arrPrefabGrass = Game.s_instance.GetMapRes(indexTheme).m_arrMapPerfab;

        m_mapObjGenerator.m_rate = m_arrGenerateRate[indexTheme];

        // m_arrIngnoreNum supplies the generator's m_checkSize, not a spawn count.
        m_mapObjGenerator.m_checkSize = m_arrIngnoreNum[indexTheme];
    }
}
