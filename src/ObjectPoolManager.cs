using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the bullets up front and hands out the ones not in use
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager Instance;

    public enum PoolTypes { BULLET, EXP_BULLETS }

    [System.Serializable]
    public class Pool
    {
        public PoolTypes type;
        public GameObject prefab;
        public int amount;
    }

    [SerializeField] private List<Pool> pools;

    private Dictionary<PoolTypes, List<GameObject>> pooledObjects = new Dictionary<PoolTypes, List<GameObject>>();

    private void Awake()
    {
        Instance = this;

        // make every copy now, inactive until it is fired
        foreach (Pool pool in pools)
        {
            pooledObjects[pool.type] = new List<GameObject>();
            for (int i = 0; i < pool.amount; i++)
            {
                GameObject copy = Instantiate(pool.prefab);
                copy.SetActive(false);
                pooledObjects[pool.type].Add(copy);
            }
        }
    }

    /// <summary>
    /// Returns null when every copy of that type is in use
    /// </summary>
    public GameObject GetPooledObject(PoolTypes type)
    {
        foreach (GameObject pooled in pooledObjects[type])
        {
            if (!pooled.activeInHierarchy)
            {
                return pooled;
            }
        }
        return null;
    }
}
