using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of the Resources prefabs under one root, by key. GetObject hands out an
/// inactive copy and makes a new one when none is left; ReturnObject hides a copy and keeps it
/// for the next GetObject of its key.
/// </summary>
public class ObjectPool
{
    private static ObjectPool instance;

    private Transform root;
    private Dictionary<string, GameObject> prefabs;
    private Dictionary<string, List<GameObject>> objects;

    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }

    /// <summary>
    /// Forgets every registered key, so a new scene starts with an empty pool under its own root.
    /// </summary>
    public void Init(Transform root)
    {
        this.root = root;
        prefabs = new Dictionary<string, GameObject>();
        objects = new Dictionary<string, List<GameObject>>();
    }

    public void RegisterObject(string resourcePath, string key, int initialCount)
    {
        prefabs[key] = Resources.Load<GameObject>(resourcePath);
        objects[key] = new List<GameObject>();

        for (int i = 0; i < initialCount; i++)
        {
            objects[key].Add(CreateObject(key));
        }
    }

    /// <summary>
    /// The object comes back inactive and still under the pool root; callers parent and activate it.
    /// </summary>
    public GameObject GetObject(string key)
    {
        List<GameObject> available = objects[key];

        if (available.Count == 0)
        {
            return CreateObject(key);
        }

        GameObject pooledObject = available[available.Count - 1];
        available.RemoveAt(available.Count - 1);
        return pooledObject;
    }

    /// <summary>
    /// Moves the object back under the pool root, so it outlives the game object it was shown in.
    /// Returning an object twice keeps one copy of it.
    /// </summary>
    public void ReturnObject(GameObject pooledObject, string key)
    {
        pooledObject.SetActive(false);
        pooledObject.transform.SetParent(root);

        if (!objects[key].Contains(pooledObject))
        {
            objects[key].Add(pooledObject);
        }
    }

    private GameObject CreateObject(string key)
    {
        GameObject pooledObject = Object.Instantiate(prefabs[key]);
        pooledObject.SetActive(false);
        pooledObject.transform.SetParent(root);
        return pooledObject;
    }
}
