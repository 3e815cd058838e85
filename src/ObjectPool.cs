/*
 * Two static maps share the pool state. pooled holds, for each prefab, inactive copies waiting for
 * reuse, and spawned maps each live copy back to its prefab. Spawn makes the prefab's list on
 * demand, pops from its end or instantiates, and records the copy in spawned. Recycle uses that
 * record to put the copy back on the right list and destroys anything the pool did not spawn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENVELIX.WelleVik
{
    /// <summary>
    /// Reuses spawned copies of a prefab: Recycle hides a copy and takes it out of its parent, and
    /// the next Spawn of the same prefab takes it back instead of instantiating a new one.
    /// </summary>
    public static class ObjectPool
    {
        private static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

        public static void CreatePool(this GameObject prefab)
        {
            if (prefab != null && !pooled.ContainsKey(prefab))
            {
                pooled.Add(prefab, new List<GameObject>());
            }
        }

        public static GameObject Spawn(this GameObject prefab)
        {
            CreatePool(prefab);
            List<GameObject> list = pooled[prefab];
            GameObject obj = null;
            // A pooled copy that was destroyed meanwhile compares equal to null and is discarded;
            // the loop runs until it finds a live copy or the list is empty.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
            if (obj == null)
            {
                obj = (GameObject)Object.Instantiate(prefab);
            }
            // The indexer is used so that re-recording the same object never throws.
            spawned[obj] = prefab;
            obj.SetActive(true);
            return obj;
        }

        public static GameObject Spawn(string resourcePath)
        {
            return Spawn((GameObject)ResourcesManager.Load(resourcePath, true));
        }

        public static T Spawn<T>(T prefab, Transform parent) where T : Component
        {
            GameObject obj = Spawn(prefab.gameObject);
            obj.transform.parent = parent;
            return obj.GetComponent<T>();
        }

        public static void Recycle(this GameObject obj)
        {
            GameObject prefab;
            if (spawned.TryGetValue(obj, out prefab))
            {
                spawned.Remove(obj);
                obj.SetActive(false);
                // The copy is detached so that destroying its former parent does not destroy the
                // pooled copy.
                obj.transform.parent = null;
                pooled[prefab].Add(obj);
            }
            else
            {
                // A second Recycle of the same object lands here because the first call removed it
                // from spawned. It is destroyed, and its stale entry in the list is later skipped
                // by the loop in Spawn.
                Object.Destroy(obj);
            }
        }
    }
}
