using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool per prefab that the scene registers by key.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    public class PrefabPool
    {
        public GameObject prefab;
        private readonly Stack<GameObject> despawned = new Stack<GameObject>();

        public PrefabPool(GameObject prefab)
        {
            this.prefab = prefab;
        }

        public GameObject Spawn()
        {
            return Spawn(prefab.transform.position, Quaternion.identity);
        }

        /// <summary>
        /// Reuses a despawned instance or makes a new one; the rotation is not applied.
        /// </summary>
        public GameObject Spawn(Vector3 position, Quaternion rotation)
        {
            var instance = despawned.Count > 0 ? despawned.Pop() : Object.Instantiate(prefab);
            instance.transform.position = position;
            instance.SetActive(true);
            return instance;
        }

        public void Despawn(GameObject instance)
        {
            instance.SetActive(false);
            despawned.Push(instance);
        }
    }

    public Dictionary<string, PrefabPool> Pools = new Dictionary<string, PrefabPool>();

    public PrefabPool GetPrefabPool(string key)
    {
        return Pools[key];
    }
}
