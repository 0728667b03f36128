using System;
using System.Collections.Generic;
using UnityEngine;

// Pools of item objects: a free (inactive) object is reused, otherwise a new one is made from
// the item's prefab. Objects are handed out inactive.
public class PoolManager : MonoBehaviour
{
    [Serializable]
    public class Pool
    {
        public ItemType type;
        public GameObject prefab;
    }

    public static PoolManager Instance;

    [SerializeField] private List<Pool> pools = new List<Pool>();

    private readonly Dictionary<ItemType, List<GameObject>> pooled = new Dictionary<ItemType, List<GameObject>>();

    private void Awake()
    {
        Instance = this;
    }

    public GameObject GetPooledObject(ItemType type)
    {
        if (!pooled.TryGetValue(type, out var list))
        {
            list = new List<GameObject>();
            pooled[type] = list;
        }

        list.RemoveAll(go => go == null);
        var free = list.Find(go => !go.activeSelf);
        if (free != null)
            return free;

        var pool = pools.Find(p => p.type == type);
        if (pool == null || pool.prefab == null)
            return null;

        var created = Instantiate(pool.prefab, transform);
        created.SetActive(false);
        list.Add(created);
        return created;
    }
}
