// Stand-in for the "PoolManager" asset (PathologicalGames): named spawn pools that hand out new
// active instances of their prefabs. No recycling: each Spawn makes a new instance.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The live pools by name; a pool registers itself in Awake and leaves in OnDestroy.</summary>
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        /// <summary>Prefab name to prefab.</summary>
        public Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        private void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        private void OnDestroy()
        {
            SpawnPool pool;
            if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this)
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        /// <summary>A new active instance of the named prefab, parented under this pool.</summary>
        public Transform Spawn(string prefabName)
        {
            GameObject instance = Instantiate(prefabs[prefabName], transform);
            instance.SetActive(true);
            return instance.transform;
        }
    }
}
