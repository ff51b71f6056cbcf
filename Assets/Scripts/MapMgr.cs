/*
 * Keeps a rolling chain of road pieces ahead of the car. Start fills m_roadNum roads. Each Update
 * recycles roads more than six ids behind Road.s_curRoad into per-type pools and then tops the
 * chain back up. SetupRoad chooses a type, reuses a pooled road or instantiates a prefab, attaches
 * it to the last road and rejects it if it overlaps the chain. Coins come from a fixed pool, and
 * scenery is generated around the road three back from the newest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mogo.Util;

public class MapMgr : MonoBehaviour {

    public static MapMgr s_instance;
 	public Transform m_startPos;
	public Road[] m_arrRoadPrefab;// 1,2 拐角 3 基础道路
	public Gold[] m_arrGoldPool;
	public int m_roadNum;
	/// <summary>
	/// Ids rise in creation order; CanRemove and GetNextCorner depend on this ordering.
	/// </summary>
	int m_currId = 0;
	Queue<Gold> m_queueGold;
	/// <summary>
	/// Chance per corner road of getting a coin: 0.2 means about one in five.
	/// </summary>
	public float m_goldRate = 0.2f;


	public Dictionary<int, Queue<Road>> m_dicRoadPool = new Dictionary<int, Queue<Road>>();
	public List<Road> m_listCurrentRoads = new List<Road>();

	public int m_startStrightNum = 3;
	public int m_strghtRoadNum = 2;

	public MapObjectGenerator m_objGenerator;

	void Start()
	{
        s_instance = this;
		//初始化拐角统计
		for(int i=1; i<=m_cornerTypeNum; i++)
		{
			m_dicCornerCount.Add(i, 0);
		}
		m_queueGold = new Queue<Gold>();
		for(int i=0; i<m_arrGoldPool.Length; i++)
		{
			m_queueGold.Enqueue(m_arrGoldPool[i]);

		}
		CreateRoad();
	}

    void OnDisable()
    {
        s_instance = null;
        m_dicRoadPool.Clear();
        m_listCurrentRoads.Clear();
    }

	// 类型数量
	int m_cornerTypeNum = 2;
	

	int[] m_arrRotation = new int[]{
		0,
		90,
		180,
		270
	};

	// 类型对应拐角为2时，该类型不能在添加一条路
	Dictionary<int, int> m_dicCornerCount = new Dictionary<int, int>();

	/// <summary>
	/// Scratch buffer for eligible corner types, one slot per type.
	/// </summary>
	int[] m_arrCornerType = new int[2];

    void CreateRoad()
	{
		
		for(int i=0; i<m_roadNum; i++)
		{
			SetupRoad();
			
		}
		
	}

	void Update()
	{
		// 删除超出判定距离的马路
		for(int i=0; i<m_listCurrentRoads.Count; i++)
		{
			var r = m_listCurrentRoads[i];
			if(CanRemove(r))
			{
			    if(r.m_gold!=null)
                {
                    Debug.Log("r.id:" + r.m_id);
                    RecycleGold(r.m_gold);
                }
				Recycle(r);
				i--;
			}
		}

		// 添加马路
		for(int i=m_listCurrentRoads.Count; i<m_roadNum; i++)
		{
			SetupRoad();
		}
	}
	
	void Recycle(Road road)
	{
		m_listCurrentRoads.Remove(road);
		if(!m_dicRoadPool.ContainsKey(road.m_type))
		{
			m_dicRoadPool.Add(road.m_type, new Queue<Road>());
		}
		m_dicRoadPool[road.m_type].Enqueue(road);
		road.transform.gameObject.SetActive(false);
	}

	// 获取路类型 1.2 为拐角 3 为直路口
	public int GetCornerType()
	{
		// Only types picked fewer than twice in a row are eligible. The pick is counted and the
		// other type's count is reset. Example: after two picks of 1, only 2 is eligible; picking
		// it sets 2 to 1 and 1 to 0. At most one type can reach 2, so at least one type is always
		// eligible.
		int total = 0;
		for(int i=1; i<=m_cornerTypeNum; i++)
		{
			if(m_dicCornerCount[i] >= 2)
			{
				continue;
			}
			m_arrCornerType[total] = i;
			total++;
		}

		int index = Random.Range(0, total); // rand can not zero

		int cornerType = m_arrCornerType[index];


		m_dicCornerCount[cornerType] += 1;


		for(int i=1; i <= m_cornerTypeNum; i++)
		{
			if(i == cornerType)
			{
				continue;
			}
			m_dicCornerCount[i] = 0;
		}

		
		return cornerType;
	}

	public Road GetRoadById(int id)
	{
		for(int i=0; i<m_listCurrentRoads.Count; i++ )
		{
			if(m_listCurrentRoads[i].m_id == id)
			{
				return m_listCurrentRoads[i];
			}
		}
		return null;
	}
	public void SetupRoad()
	{
		
		Road currentRoad = null;
		// The body runs once: an accepted road breaks out, and a rejected one is recycled and the
		// method returns, so Update tries again next frame.
		while(true)
		{
			var cornerType = 0;

			// 判断首条路和尾条路
			if(GuideMgr.s_instance.NeedGuide && m_listCurrentRoads.Count >= (m_startStrightNum - 1))
			{
				cornerType = 3;
			}

			// 可以添加拐角的情况。 直路数量大于某值，并且类型为拐角的不超过某值
			if(CanAddCorner())
			{
				cornerType = GetCornerType();
			}

			// Pooled roads are reused by type before new ones are instantiated; a pooled road is
			// made active first, as its bounds are not updated while it is inactive.
			if(m_dicRoadPool.ContainsKey(cornerType) && m_dicRoadPool[cornerType].Count > 0)
			{
				currentRoad = m_dicRoadPool[cornerType].Dequeue();
				currentRoad.gameObject.SetActive(true);
			}
			else
			{
				// The type doubles as the prefab index, so m_arrRoadPrefab needs entries for 0 to
				// 3.
				currentRoad = Instantiate(m_arrRoadPrefab[cornerType]);
			}
			currentRoad.transform.SetParent(this.transform);
			currentRoad.transform.localScale = Vector3.one;

			if(m_listCurrentRoads.Count > 0)
			{
				var anchorRoad = m_listCurrentRoads[m_listCurrentRoads.Count-1];
				currentRoad.ConnectToAnotherRoad(anchorRoad);

			}
			else
			{
				// 设置初始位置
				currentRoad.transform.position = m_startPos.position;
				currentRoad.transform.eulerAngles = Vector3.zero;
				
			}

			
			if(IsOk(currentRoad))
			{
				break;
			}
			else
			{
				if(currentRoad != null)
				{
					Recycle(currentRoad);
				}
				return;


			}
		}

		
		// Ids are assigned only to accepted roads, keeping them consecutive in the list.
		currentRoad.m_id = m_currId;
		m_currId++;
		currentRoad.gameObject.SetActive(true);
		m_listCurrentRoads.Add(currentRoad);
		currentRoad.Init();
		if(currentRoad.m_isCorner)
		{
			// Cleared because a pooled road may still refer to a coin from its previous use.
			currentRoad.m_gold = null;
			AddGold(currentRoad);
		}
		if(m_listCurrentRoads.Count >= 3)
		{
			// Scenery is placed around the road three back. For a corner it is centred on the
			// bounds, lowered by half its height along its up axis; otherwise on its position.
			var roadG = m_listCurrentRoads[m_listCurrentRoads.Count-3];

			var offsetUp = roadG.GetBounds().size.y * 0.5f * roadG.transform.up.normalized;
			var posCenter = roadG.m_isCorner? roadG.GetBounds().center - offsetUp:roadG.transform.position;
			m_objGenerator.GenerateObjects(posCenter, roadG.m_type, roadG.transform.right.normalized, roadG.transform.up.normalized);
		}
	}

	void AddGold(Road resRoad)
	{
		var r = UnityEngine.Random.Range(0f, 1f);
		if(r >= m_goldRate)
		{
			return;
		}
		// With no free coin the road simply gets none.
		if(m_queueGold.Count <=0)
		{
			
			return;
		}
		var g = m_queueGold.Dequeue();
		g.transform.position = resRoad.m_posGold.position;
		resRoad.m_gold = g;
		g.m_road = resRoad;
		g.ShowUp();
	}

	public void RecycleGold(Gold g)
	{
        Debug.Log("RecycleGold:" + g.name);
		// The back-reference is cleared so Update does not recycle this coin again with its road.
		if(g.m_road!= null)
		{
			g.m_road.m_gold = null;
		}
		m_queueGold.Enqueue(g);
	}
    public void OnGoldEat(Gold g)
    {
        // Gold.OnEat runs this callback at once, so the coin is back in the pool while its eat
        // animation still plays.
        g.OnEat(()=>{
            RecycleGold(g);
        });
    }
	public bool CanRemove(Road road)
	{		
		if(Road.s_curRoad == null)
		{
			return false;
		}
		
		// Example: with the current road at id 10, roads with id 3 or lower are removable.
		return ((Road.s_curRoad.m_id - road.m_id) > 6) ;
	}

	public bool CanAddCorner()
	{
		// Before m_startStrightNum roads exist, no corner is allowed.
		if(m_listCurrentRoads.Count < m_startStrightNum)
		{
			return false;
		}

		int c = 0;
		// Scans back from the newest road. With m_strghtRoadNum 2, a chain ending corner,
		// straight, straight allows a corner; one ending straight, corner does not.
		for(int i=m_listCurrentRoads.Count - 1; i>=0; i--)
		{
			if(!m_listCurrentRoads[i].m_isCorner)
			{
				c ++;
			}
			else if(c < m_strghtRoadNum)
			{
				return false;				
			}
			if(c >= m_strghtRoadNum)
			{
				break;
			}
		}

		return ( c >= m_strghtRoadNum && m_listCurrentRoads.Count > 1);

	}

	public Road GetNextCorner()
	{
		var curId = Road.s_curRoad.m_id;
		// Returns the first corner with an id above the current road; the list is in id order.
		// Falls back to the current road when none is ahead.
		for(int i=0; i<m_listCurrentRoads.Count; i++)
		{
			if(m_listCurrentRoads[i].m_id <= curId)
			{
				continue;
			}
			if(!m_listCurrentRoads[i].m_isCorner)
			{
				continue;
			}
			return m_listCurrentRoads[i];
		}
		return Road.s_curRoad;
	}
	public bool IsOk(Road road)
	{

		var c = m_listCurrentRoads.Count;
		var isRight = true;
		// A single overlap with any road in the chain, as judged by Road.IsCrash, rejects the
		// candidate.
		for(int i = 0; i < c; i++)
		{
			if(m_listCurrentRoads[i].IsCrash(road))
			{
				Debug.Log("isCrash:" + road.m_type);
				isRight  = false;
				break;
			}
		}

		
		return isRight;
		
	}
}
