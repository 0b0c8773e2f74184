/*
 * Spawn takes the first free object under the key pool + "/" + name, or loads and instantiates
 * that prefab when none is free. DespawnObj hides an object and files it under the key recorded
 * when it was made. Both share the static free lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool over the prefabs at Resources path pool/name. Despawned objects are hidden and reused;
/// ones destroyed meanwhile (a scene change) are skipped.
/// </summary>
public static class MyPool
{
    static Dictionary<string, List<Transform>> free = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// Holds the key each instance was made under, so DespawnObj files it back there even if the
    /// caller passes another pool name.
    /// </summary>
    static Dictionary<Transform, string> keys = new Dictionary<Transform, string>();

    public static Transform SpawnObj(string pool, string name)
    {
        return Spawn(pool, name, Vector3.zero, Quaternion.identity, null);
    }

    public static Transform SpawnObj(string pool, string name, Vector3 pos, Quaternion rot)
    {
        return Spawn(pool, name, pos, rot, null);
    }

    public static Transform SpawnObj(string pool, string name, Transform parent)
    {
        return Spawn(pool, name, parent.position, Quaternion.identity, parent);
    }

    static Transform Spawn(string pool, string name, Vector3 pos, Quaternion rot, Transform parent)
    {
        string key = pool + "/" + name;
        List<Transform> list = GetList(key);
        // Unity's == treats destroyed objects as null, so this drops them before any is reused.
        list.RemoveAll(t => t == null);
        Transform obj;
        if (list.Count > 0)
        {
            obj = list[0];
            list.RemoveAt(0);
            // The first two SpawnObj overloads pass a null parent, so a reused object leaves
            // whatever parent it had.
            obj.parent = parent;
            obj.position = pos;
            obj.rotation = rot;
            obj.gameObject.SetActive(true);
        }
        else
        {
            obj = (Object.Instantiate(Resources.Load(key), pos, rot) as GameObject).transform;
            obj.parent = parent;
            obj.name = name;
            keys[obj] = key;
        }
        return obj;
    }

    public static void DespawnObj(string pool, Transform t)
    {
        string key;
        if (!keys.TryGetValue(t, out key))
        {
            key = pool + "/" + t.name;
        }
        t.gameObject.SetActive(false);
        List<Transform> list = GetList(key);
        // A second despawn of the same object is ignored, so it is never listed twice and handed
        // to two spawns.
        if (!list.Contains(t))
        {
            list.Add(t);
        }
    }

    static List<Transform> GetList(string key)
    {
        if (!free.ContainsKey(key))
        {
            free[key] = new List<Transform>();
        }
        return free[key];
    }
}
