/*
 * Scatters randomly chosen decoration prefabs over a grid laid along a road piece, and removes
 * them again once they fall too far behind the target. A caller passes GenerateObjects a position,
 * a layout type and two direction vectors. GetStart turns these into a grid origin stored in
 * m_arrStartPoint. Each grid cell is then rolled against m_rate, jittered by GetPos and tested by
 * CheckCrash before GenerateObjectIn places a fresh copy. Placed objects are appended to
 * m_listGoHasCreate, which CheckCrash also tests against and which Update trims from the front
 * through CheckRecycle. m_arrPrefabGrass must be assigned before ListGoGrass is first read,
 * because that pool is built from it only once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapObjectGenerator : MonoBehaviour
{
    public Transform m_target;
    public GameObject[] m_arrPrefabGrass;
    private List<GameObject> m_listGoGrass;

    /// <summary>
    /// Lazily builds one inactive, parented copy of each prefab, in the same order as
    /// m_arrPrefabGrass, so a prefab index also picks its pooled copy. A later change to
    /// m_arrPrefabGrass does not rebuild the pool.
    /// </summary>
    private List<GameObject> ListGoGrass
    {
        get
        {
            if (m_listGoGrass == null)
            {
                m_listGoGrass = new List<GameObject>();
                for (int i = 0; i < m_arrPrefabGrass.Length; i++)
                {
                    GameObject go = GameObject.Instantiate(m_arrPrefabGrass[i]);
                    go.SetActive(false);
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector2.one;
                    m_listGoGrass.Add(go);
                }
            }
            return m_listGoGrass;
        }
    }
    /// <summary>
    /// Chance out of 100 that a grid cell gets an object; see the comparison in GenerateObjects.
    /// </summary>
    public int m_rate = 30;
    public int m_sizeX = 15; 
    public int m_sizeY = 5;
    public int m_num = 10;
    private float m_sizeCornerX = 3.5f;
    private float m_sizeCornerY = 3.5f;
    private int m_numCornerX = 4;
    private int m_numCornerY = 4;


    public int m_checkSize = 3;
    public float m_far = 15f;

    private bool m_bInitRadiusVec = false;
    private bool m_bInitRadiusVecCorner = false;


    public int m_checkSizePerFrame = 1;
    /// <summary>
    /// Grid origin (x, y) written by GetStart and read by every cell position in GenerateObjects.
    /// </summary>
    private float[] m_arrStartPoint = new float[2];
    private HashSet<int> m_setHasCheck = new HashSet<int>();

    private List<GameObject> m_listGoHasCreate = new List<GameObject>();

    /// <summary>
    /// GenerateObjects returns once m_setIndex holds this many entries.
    /// </summary>
    public int m_perRoadMaxNum = 3;
    private HashSet<int> m_setIndex = new HashSet<int>();

    private int m_prefabLength;
    // Use this for initialization
    void Start()
    {

    }

    void InitData()
    {

    }


    // Update is called once per frame
    void Update()
    {
        CheckRecycle();
    }

    /// <summary>
    /// Removes at most one object per frame, oldest first, once it is more than m_far units from
    /// the target.
    /// </summary>
    void CheckRecycle()
    {
        if (m_listGoHasCreate.Count <= 0) return;
        // Only the head of the list is tested, so a far object behind a nearer head waits until
        // the head is removed.
        if ((m_listGoHasCreate[0].transform.position - m_target.position).magnitude > m_far)
        {
            GameObject goRemove = m_listGoHasCreate[0];
            m_listGoHasCreate.RemoveAt(0);
            Destroy(goRemove);
        }
    }

    public void GenerateObjects(Vector2 pos, int type, Vector2 dirX, Vector2 dirY)
    {
        // m_setIndex is per call: it is passed to RandomUtils.GetRandom and grows by each placed
        // prefab index.
        m_setIndex.Clear();
        GetStart(pos, type, dirX, dirY);
        // Type 0 walks an m_num by m_num grid (10 by 10 by default); any other type walks the 4 by
        // 4 corner grid.
        int rowCount = type == 0 ? m_num : m_numCornerX;
        int columnCount = type == 0 ? m_num : m_numCornerY;
        for (int i = 0; i < rowCount; i++)
        {
            for (int j = 0; j < columnCount; j++)
            {


                if (m_setIndex.Count >= m_perRoadMaxNum)
                {
                    return;
                }


                float x;
                float y;
                if (type == 0)
                {
                    // Each direction vector mixes the two spacings. With dirX (1,0) and dirY
                    // (0,1), the steps are 15 in x and 5 in y. With dirX (0,1) and dirY (1,0),
                    // they swap to 5 in x and 15 in y.
                    x = (i * (m_sizeX * dirX.x + m_sizeY * dirX.y)) + m_arrStartPoint[0];
                    y = (j * (m_sizeY * dirY.y + m_sizeX * dirY.x)) + m_arrStartPoint[1];
                }
                else
                {
                    // Corner grids use only dirX.x and dirY.y, stepping 3.5 per cell with the
                    // defaults.
                    x = (i * (m_sizeCornerX * dirX.x)) + m_arrStartPoint[0];
                    y = (j * (m_sizeCornerY * dirY.y)) + m_arrStartPoint[1];
                }
                // Random.Range with ints excludes the upper bound, so rand is 1 to 100.
                int rand = UnityEngine.Random.Range(1, 101);

                // With m_rate 30, only rolls 1 to 29 pass, which is 29 in 100.
                if (m_rate > rand)
                {
                    int objIndex = RandomUtils.GetRandom(ref m_setIndex, 0, m_arrPrefabGrass.Length);
					// A negative index from RandomUtils.GetRandom ends the whole call, not just
					// this cell.
					if(objIndex<0){
						return ;
					}

                    bool isShowRed = false;
					Vector3 pos2 = GetPos (x, y);
					// The pooled instance from ListGoGrass is only moved here to test its bounds,
					// active while it is tested, as bounds are not updated while inactive; the
					// object kept in the scene is a fresh Instantiate.
					ListGoGrass[objIndex].transform.position = pos2;
					ListGoGrass[objIndex].SetActive(true);
					bool isCrash = CheckCrash(ListGoGrass[objIndex]);
					ListGoGrass[objIndex].SetActive(false);
                    if (isCrash)
                    {
                        isShowRed = true;
                        continue;
                    }
					GameObject go = GenerateObjectIn(pos2, objIndex);

                    if (isShowRed)
                    {
                        go.GetComponent<SpriteRenderer>().color = Color.red;
                    }
                    go.transform.localScale = Vector3.one;
                    m_listGoHasCreate.Add(go);
                    m_setIndex.Add(objIndex);


                }
            }
        }
    }



    /// <summary>
    /// Reports a hit against any current road or any already placed object. Road checks also count
    /// near misses.
    /// </summary>
    bool CheckCrash(GameObject go)
    {
        SpriteRenderer sr1 = go.GetComponent<SpriteRenderer>();
        int count = MapMgr.s_instance.m_listCurrentRoads.Count;
        //计算地图与物体之间的碰撞.
        for (int i = 0; i < count; i++)
        {
            Bounds b = MapMgr.s_instance.m_listCurrentRoads[i].GetBounds();

            if (sr1.bounds.Intersects(b))
            {
                return true;
            }
            Vector3 vec = sr1.bounds.center - b.center;
            float scale1 = MapMgr.s_instance.transform.localScale.x;
            // The near-miss test compares centre distance with 0.4 of the summed sizes, scaling
            // the road size by the map's x scale. For example, a sprite 2 wide, a road 10 wide and
            // scale 1 give a limit of 4.8, so centres 4 apart in x go on to the y test.
            if (Math.Abs(vec.x) < ((sr1.bounds.size.x + b.size.x * scale1) * 0.4f))
            {
                if (Math.Abs(vec.y) < ((sr1.bounds.size.y + b.size.y * scale1) * 0.4f) )
                {
                    return true;
                }
            }
        }
        count = m_listGoHasCreate.Count;
        //计算物体与物体之间的碰撞.
        for (int i = 0; i < count; i++)
        {
            Bounds b2 = m_listGoHasCreate[i].GetComponent<SpriteRenderer>().bounds;
            if (sr1.bounds.Intersects(b2))
            {
                return true;
            }
        }
        return false;

    }
    private Vector3 GetPos(float x, float y)
    {
        // Shifts the cell position by up to one unit each way on both axes, so objects do not line
        // up exactly.
        float rx = UnityEngine.Random.Range(-1f, 1f);
        float ry = UnityEngine.Random.Range(-1f, 1f);
        return new Vector3(x + rx, y + ry);
    }

    /// <summary>
    /// Always instantiates a new object rather than reusing the pooled copy.
    /// </summary>
    GameObject GenerateObjectIn(Vector3 pos, int id)
    {
        GameObject go = GameObject.Instantiate(m_arrPrefabGrass[id]);
        go.transform.position = pos;
        go.transform.SetParent(transform);
        return go;
    }

    private Vector2 m_radiusVec = Vector2.zero;
    private Vector2 RadiusVec
    {
        get
        {
            if (!m_bInitRadiusVec)
            {
                // Half the type 0 grid span, computed on first use and then cached. With the
                // defaults this is (15*9*0.5, 5*9*0.5) = (67.5, 22.5).
                m_radiusVec = new Vector2(m_sizeX * (m_num - 1) * 0.5f, m_sizeY * (m_num - 1) * 0.5f);
                m_bInitRadiusVec = true;
            }
            return m_radiusVec;
        }
    }
    private Vector2 m_radiusVecCorner = Vector2.zero;
    private Vector2 RadiusVecCorner
    {
        get
        {
            if (!m_bInitRadiusVecCorner)
            {
                // Full span of the corner grid, not half: 3.5*3 = 10.5 on each axis with the
                // defaults. It is also cached after first use.
                m_radiusVecCorner = new Vector2(m_sizeCornerX * (m_numCornerX - 1), m_sizeCornerY * (m_numCornerY - 1));
                m_bInitRadiusVecCorner = true;
            }
            return m_radiusVecCorner;
        }
    }

    void GetStart(Vector2 pos, int type, Vector2 dirX, Vector2 dirY)
    {
        switch (type)
        {
            case 0:
                // Moves the origin back by the half span mapped through dirX and dirY, so the type
                // 0 grid ends up centred on pos.
                pos -= new Vector2(RadiusVec.x * dirX.x + RadiusVec.y * dirX.y, RadiusVec.x * dirY.x + RadiusVec.y * dirY.y);
                break;
            case 1:
                // Type 1 shifts back along dirX only. Type 2, and any other type, keeps pos as the
                // origin.
                pos -= dirX * RadiusVecCorner.x;
                break;
            case 2:
                break;
        }
        m_arrStartPoint[0] = pos.x;
        m_arrStartPoint[1] = pos.y;
    }
}
