/*
 * Collects scene objects into per-type lists by tag and answers position queries about them.
 * Initialized must run after Awake to fill Spots, so that each list's index equals its SpotType
 * value. The three query methods read those lists and return Vector3.zero for a type with no list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpotManager : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance.
    /// </summary>
    public static SpotManager Instance;
    private void Awake()
    {
        Instance = this;
    }

    public enum SpotType
    {
        HidePoint,
        ParkourPoint,
        PatrolPoint,
        ExitPoint,
        Max,
    }
    public List<List<GameObject>> Spots = new List<List<GameObject>>();

    public void Initialized()
    {
        // Max only counts the types, so one list is added per tag name, such as "HidePoint".
        for (int i = 0; i < (int)SpotType.Max; i++)
        {
            SpotType type = (SpotType)i;
            List<GameObject> spots = GameObject.FindGameObjectsWithTag(type.ToString()).ToList<GameObject>(); 
            Spots.Add(spots);
        }
    }
    public Vector3 GetRandomPoint(SpotType spotType)
    {
        int type = (int)spotType;
        if (type < 0)
        {
            return Vector3.zero;
        }

        if (type >= Spots.Count)
        {
            return Vector3.zero;
        }

        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked.
        return Spots[type][Random.Range(0, Spots[type].Count)].transform.position;
    }

    public Vector3 GetNearPoint(SpotType spotType,Vector3 pos)
    {
        int type = (int)spotType;

        if (type < 0)
        {
            return Vector3.zero;
        }

        if (type >= Spots.Count)
        {
            return Vector3.zero;
        }

        // If every spot is at least 99999 away, minIndex stays 0 and the first spot is returned.
        float minDis = 99999;
        int minIndex = 0;
        for(int i = 0;i< Spots[type].Count;i++)
        {
            float dis = Vector3.Distance(pos, Spots[type][i].transform.position);
            if( dis < minDis)
            {
                minDis = dis;
                minIndex = i;
            }
        }
        return Spots[type][minIndex].transform.position;
    }


    /// <summary>
    /// 获取随机点位（但不包含pos）
    /// </summary>
    public Vector3 GetRandomPointDeduplication(SpotType spotType,Vector3 pos)
    {
        int type = (int)spotType;
        if (type < 0)
        {
            return Vector3.zero;
        }

        if (type >= Spots.Count)
        {
            return Vector3.zero;
        }

        // A spot within 1 unit of pos counts as pos itself, and only the first such spot is
        // excluded.
        int sameIndex = -1;
        for (int i = 0; i < Spots[type].Count; i++)
        {
            if (Vector3.Distance(pos, Spots[type][i].transform.position) < 1f)
            {
                sameIndex = i;
                break;
            }
        }

        if (sameIndex == -1)
        {
            return Spots[type][Random.Range(0, Spots[type].Count)].transform.position;
        }

        // Up to 100 random draws are tried. If the excluded spot is the only one in the list,
        // every draw hits it and the method returns Vector3.zero.
        for (int i = 0; i < 100; i++)
        {
            int index = Random.Range(0, Spots[type].Count);

            if (index != sameIndex)
            {
                return Spots[type][index].transform.position;
            }
        }

        return Vector3.zero;
    }
}
