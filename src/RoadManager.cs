/*
 * Places pooled obstacles along the current road's spline. Start builds one pool of inactive
 * instances per obstacle prefab type. CreateRoadObstacle then picks random obstacle sets of one
 * difficulty from DataManager's table and walks a spline parameter t forward, turning on a free
 * pooled obstacle at each step. RemovePoolRange and ResetObstaclePool turn them off again. Spline
 * positions run from 0 to 1, and world distances become steps of t by dividing by the spline's
 * velocity magnitude times its curve count. The pool dictionary is only filled in Start, so
 * obstacles can be created only after Start has finished.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadManager : MonoSingleton<RoadManager>
{
    [HideInInspector]
    public Transform m_transform;
    [SerializeField]
    private Material m_mainRoadMat;
    public Material MainRoadMat { get { return m_mainRoadMat; } }
    [SerializeField]
    private Road m_curRoad;
    public Road CurRoad { get { return m_curRoad; } }
    public List<Obstacle> m_obstaclePrefabs;
    private GameManager m_GM;
    private PlayerGuide m_playerGuide;
    /// <summary>
    /// Keyed by obstacle type, with one entry each for Score, Fence and DownFence prefabs only.
    /// Looking up any other type throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ObstacleType, List<Obstacle>> m_obstaclePool = new Dictionary<ObstacleType, List<Obstacle>>();

    public void Start()
    {
        // If any serialized reference is missing, Start returns before the pool is built and
        // before m_GM and m_transform are assigned.
        if (m_obstaclePrefabs == null)
        {
            return;
        }
        if (m_curRoad == null)
        {
            return;
        }
        if (m_mainRoadMat == null)
        {
            return;
        }

        m_GM = GameManager.Instance;
        m_playerGuide = m_GM.m_playerGuide;
        m_transform = transform;
        m_curRoad.gameObject.SetActive(false);
        InitObstaclePool();
    }

    public void ResetRoad()
    {
        m_curRoad.ResetRoad();
        ResetObstaclePool();
    }

    /// <summary>
    /// pos and pos2 are spline parameters that bound the region to fill, and offset is a world
    /// distance moved forward from pos before the first row. The call does nothing if either
    /// parameter lies outside 0 to 1, or if the offset carries the start past the end of the
    /// spline.
    /// </summary>
    public void CreateRoadObstacle(float pos, float pos2, float offset, RoadDifficulty difficulty = RoadDifficulty.Easy)
    {
        if (!m_curRoad)
        {
            return;
        }
        if (pos > 1 || pos < 0 || pos2 > 1 || pos2 < 0)
        {
            return;
        }

        List<ObstacleSetData> obSetDatas = DataManager.Instance.m_obstacleSetDataTable;
        // For example, with a velocity magnitude of 10 at pos and 4 curves, the speed is 40, so an
        // offset of 20 moves t forward by 0.5.
        float t = CalcOffset(pos, offset);
        if (t > 1)
        {
            return;
        }
        List<ObstacleSetData> targetDatas = new List<ObstacleSetData>();
        // Keeps only the table rows whose m_diffculty matches the requested difficulty. The random
        // pick below needs at least one match.
        if (difficulty == RoadDifficulty.Easy)
        {
            for (int i = 0; i < obSetDatas.Count; i++)
            {
                if (obSetDatas[i].m_diffculty == RoadDifficulty.Easy)
                {
                    targetDatas.Add(obSetDatas[i]);
                }
            }
        }
        else if (difficulty == RoadDifficulty.Normal)
        {
            for (int i = 0; i < obSetDatas.Count; i++)
            {
                if (obSetDatas[i].m_diffculty == RoadDifficulty.Normal)
                {
                    targetDatas.Add(obSetDatas[i]);
                }
            }
        }
        else if (difficulty == RoadDifficulty.Hard)
        {
            for (int i = 0; i < obSetDatas.Count; i++)
            {
                if (obSetDatas[i].m_diffculty == RoadDifficulty.Hard)
                {
                    targetDatas.Add(obSetDatas[i]);
                }
            }
        }

        // Converts the 8-unit row spacing into a step of t, measured at the spline's start rather
        // than at t. Filling stops once one more step would reach pos2.
        float dest = CalcOffset(.0f, 8);
        while (t+dest <= pos2)
        {
            int rand = Random.Range(0, targetDatas.Count);
            ObstacleSetData obstacleSet = targetDatas[rand];
            // Index i is one row: m_line1[i] goes in the left lane and m_line2[i] in the right
            // lane. Both lanes start from the same rowStart so they line up, which means m_line2
            // needs at least as many entries as m_line1. After each row, t is wherever the
            // right-lane call moved it.
            for (int i = 0; i < obstacleSet.m_line1.Count; i++)
            {
                if (t+dest >= pos2)
                {
                    break;
                }
                
                float rowStart = t;
                
                CreatyByType(obstacleSet.m_line1[i], RoadLinePosType.Left, ref t);
                t = rowStart;
                CreatyByType(obstacleSet.m_line2[i], RoadLinePosType.Right, ref t);
            }
        }
        targetDatas.Clear();
        targetDatas = null;
    }

    /// <summary>
    /// Returns pos + offset / (|velocity(pos)| × CurveCount), so the same world distance gives a
    /// smaller step of t where the curve moves faster.
    /// </summary>
    private float CalcOffset(float pos, float offset)
    {
        float speed = m_curRoad.Spline.GetVelocity(pos).magnitude;
        speed *= m_curRoad.Spline.CurveCount;
        return pos + offset / speed;
    }

    /// <summary>
    /// A Nothing entry still moves t forward by 8 units, so a gap keeps the row spacing. Fence and
    /// Score are shifted 1.5 units toward their lane's side. DownFence is always centred, so if
    /// both lanes hold DownFence, two are placed at the same spot.
    /// </summary>
    private void CreatyByType(ObstacleType obType, RoadLinePosType posType, ref float t)
    {
        if (obType == ObstacleType.Nothing)
        {
            float dist = m_curRoad.Spline.GetVelocity(t).magnitude;
            dist *= m_curRoad.Spline.CurveCount;
            t = t + 8 / dist;
        }
        else if (obType == ObstacleType.Fence)
        {
            if (posType == RoadLinePosType.Left)
                CreateObstacle(ObstacleType.Fence, ref t, Vector3.right * -1.5f);
            else if (posType == RoadLinePosType.Right)
                CreateObstacle(ObstacleType.Fence, ref t, Vector3.right * 1.5f);
        }
        else if (obType == ObstacleType.DownFence)
        {
            CreateObstacle(ObstacleType.DownFence, ref t, Vector3.zero);
        }
        else if (obType == ObstacleType.Score)
        {
            if (posType == RoadLinePosType.Left)
                CreateObstacle(ObstacleType.Score, ref t, Vector3.right * -1.5f);
            else if (posType == RoadLinePosType.Right)
                CreateObstacle(ObstacleType.Score, ref t, Vector3.right * 1.5f);
        }
    }

    /// <summary>
    /// t moves forward 8 units before placing, so each obstacle lands one spacing after the
    /// previous t. Past the end of the spline, nothing is placed but t keeps its new value. If the
    /// pool has no free instance, the obstacle is silently skipped.
    /// </summary>
    private void CreateObstacle(ObstacleType type, ref float t, Vector3 offset)
    {
        Vector3 velo = m_curRoad.Spline.GetVelocity(t);
        float dist = velo.magnitude;
        dist *= m_curRoad.Spline.CurveCount;
        t = t + 8 / dist;
        if (t > 1)
        {
            return;
        }
        Vector3 position = m_curRoad.Spline.GetPoint(t);
        Vector3 dir = m_curRoad.Spline.GetDirection(t);
        float twist = m_curRoad.Spline.GetTwist(t);
        Obstacle obstacle = SearchObstaclePool(type, false);
        if (!obstacle)
        {
            return;
        }
        // The stored spline position lets RemovePoolRange find and recycle this obstacle later.
        obstacle.m_splinePos = t;
        obstacle.m_transform.position = position;
        // LookAt points the obstacle along the tangent, and RotateAround applies the road's twist
        // about that tangent. Translate then moves along the obstacle's own axes, so the lane
        // offset follows the twisted road surface.
        obstacle.m_transform.LookAt(position + dir);
        obstacle.m_transform.RotateAround(position, dir, twist);
        obstacle.m_transform.Translate(offset);
        obstacle.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates 150 Score instances and 100 each of Fence and DownFence. Prefabs of any other type
    /// are ignored. Two prefabs of the same type would make Add throw ArgumentException.
    /// </summary>
    private void InitObstaclePool()
    {
        for (int i = 0; i < m_obstaclePrefabs.Count; i++)
        {
            ObstacleType tempType = m_obstaclePrefabs[i].m_obstacleType;
            switch (tempType)
            {
                case ObstacleType.Score:
                    m_obstaclePool.Add(m_obstaclePrefabs[i].m_obstacleType, new List<Obstacle>());
                    for (int j = 0; j < 150; j++)
                    {
                        InstantiateObstacle(m_obstaclePrefabs[i], ObstacleType.Score);
                    }
                    break;
                case ObstacleType.Fence:
                    m_obstaclePool.Add(m_obstaclePrefabs[i].m_obstacleType, new List<Obstacle>());
                    for (int j = 0; j < 100; j++)
                    {
                        InstantiateObstacle(m_obstaclePrefabs[i], ObstacleType.Fence);
                    }
                    break;
                case ObstacleType.DownFence:
                    m_obstaclePool.Add(m_obstaclePrefabs[i].m_obstacleType, new List<Obstacle>());
                    for (int j = 0; j < 100; j++)
                    {
                        InstantiateObstacle(m_obstaclePrefabs[i], ObstacleType.DownFence);
                    }
                    break;
            }
        }
    }

    private void InstantiateObstacle(Obstacle obs, ObstacleType type)
    {
        // Instances are parented under this manager and start inactive; an inactive instance
        // counts as free.
        Obstacle obstacle = Instantiate(obs, m_transform);
        obstacle.gameObject.SetActive(false);
        obstacle.m_transform.localPosition = Vector3.zero;
        m_obstaclePool[type].Add(obstacle);
    }

    /// <summary>
    /// Searches the list in order and returns the first inactive instance when active is false, or
    /// the first active one when it is true. Returns null if none matches.
    /// </summary>
    private Obstacle SearchObstaclePool(ObstacleType type, bool active)
    {
        List<Obstacle> pool = m_obstaclePool[type];
        for (int i = 0; i < pool.Count; i++)
        {
            if (!active)
            {
                if (!pool[i].ActiveSelf)
                {
                    return pool[i];
                }
            }
            else
            {
                if (pool[i].ActiveSelf)
                {
                    return pool[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Both bounds are inclusive, and a range that runs past 1 wraps around to the start. For
    /// example, start 0.9 and end 1.2 clears [0.9, 1] and then [0, 0.2]. Cleared obstacles go back
    /// to the free state with m_splinePos set to 0.
    /// </summary>
    public void RemovePoolRange(float start, float end)
    {
        if (end > 1)
        {
            RemovePoolRange(start, 1);
            RemovePoolRange(0, end - 1);
            return;
        }
        foreach (var pool in m_obstaclePool)
        {
            for (int i = 0; i < pool.Value.Count; i++)
            {
                float splinePos = pool.Value[i].m_splinePos;
                if (splinePos >= start && splinePos <= end)
                {
                    if (pool.Value[i].ActiveSelf)
                    {
                        pool.Value[i].gameObject.SetActive(false);
                        pool.Value[i].m_transform.localPosition = Vector3.zero;
                        pool.Value[i].m_splinePos = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Frees every pooled obstacle, whatever its position.
    /// </summary>
    public void ResetObstaclePool()
    {
        foreach (var pool in m_obstaclePool)
        {
            for (int i = 0; i < pool.Value.Count; i++)
            {
                pool.Value[i].gameObject.SetActive(false);
                pool.Value[i].m_transform.localPosition = Vector3.zero;
                pool.Value[i].m_splinePos = 0;
            }
        }
    }
}
