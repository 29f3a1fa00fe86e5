/*
 * An object pool for one prefab. GetObjectPool makes (or finds) the pool and fills it with the
 * initial count of inactive copies under the common pool root. GetInstance activates a free copy,
 * adding copies a step at a time up to the maximum, and gives null when all are in use.
 * Objects return to the pool by deactivating themselves.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolScript : MonoBehaviour
{
    private static GameObject PoolRoot;                 // 全プールの親

    private GameObject PoolPrefab;
    private int MaxCount;
    private int StepCount;
    private List<GameObject> PoolList = new List<GameObject>();

    public static Transform GetTransform()
    {
        if (PoolRoot == null)
        {
            PoolRoot = new GameObject("ObjectPool");
        }
        return PoolRoot.transform;
    }

    public static PoolScript GetObjectPool(GameObject prefab, int max, int initial, int step)
    {
        Transform root = GetTransform();
        foreach (PoolScript pool in root.GetComponents<PoolScript>())
        {
            if (pool.PoolPrefab == prefab)
            {
                return pool;
            }
        }

        PoolScript sc = root.gameObject.AddComponent<PoolScript>();
        sc.PoolPrefab = prefab;
        sc.MaxCount = max;
        sc.StepCount = step;
        sc.AddObject(initial);
        return sc;
    }

    private void AddObject(int count)
    {
        for (int i = 0; i < count && PoolList.Count < MaxCount; i++)
        {
            GameObject go = Instantiate(PoolPrefab, GetTransform());
            go.SetActive(false);
            PoolList.Add(go);
        }
    }

    public GameObject GetInstance()
    {
        PoolList.RemoveAll(go => go == null);
        GameObject obj = PoolList.Find(go => !go.activeSelf);
        if (obj == null)
        {
            int count = PoolList.Count;
            AddObject(StepCount);
            if (PoolList.Count == count)
            {
                return null;
            }
            obj = PoolList[count];
        }
        obj.SetActive(true);
        return obj;
    }

    public GameObject GetInstance(Transform parent)
    {
        GameObject obj = GetInstance();
        if (obj != null)
        {
            obj.transform.parent = parent;
        }
        return obj;
    }
}
