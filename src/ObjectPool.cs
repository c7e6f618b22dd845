using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps instances of its prefabs and hands out an inactive one again before making a new one.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject[] prefabs;

    private Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();

    public GameObject Pool(GameObject prefab)
    {
        List<GameObject> pooled;
        if (!pooledObjects.TryGetValue(prefab, out pooled))
        {
            pooled = new List<GameObject>();
            pooledObjects[prefab] = pooled;
        }

        for (int i = 0; i < pooled.Count; i++)
        {
            if (pooled[i] != null && !pooled[i].activeSelf)
            {
                pooled[i].SetActive(true);
                return pooled[i];
            }
        }

        GameObject obj = Instantiate(prefab);
        obj.transform.parent = transform;
        obj.SetActive(true);
        pooled.Add(obj);
        return obj;
    }
}
