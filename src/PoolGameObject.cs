using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects in use and a cache of objects put back for reuse, so boxes, texts and sounds are not
/// created again for every note.
/// </summary>
public class PoolGameObject {
    public List<GameObject> listInUse = new List<GameObject>();
    private List<GameObject> listCache = new List<GameObject>();

    /// <summary>
    /// Returns a cached object, active and back in use, or null when the cache is empty.
    /// </summary>
    public GameObject getInCache() {
        if (listCache.Count == 0) {
            return null;
        }

        GameObject obj = listCache[0];
        listCache.RemoveAt(0);
        listInUse.Add(obj);
        obj.SetActive(true);
        return obj;
    }

    public void cacheNew(GameObject obj) {
        listInUse.Add(obj);
    }

    /// <summary>
    /// isDeactive false leaves the object shown, for one that hides itself.
    /// </summary>
    public void backToCache(GameObject obj, bool isDeactive = true) {
        if (listInUse.Remove(obj)) {
            listCache.Add(obj);
        }

        if (isDeactive) {
            obj.SetActive(false);
        }
    }

    public void deleteAllCurrent() {
        foreach (GameObject obj in listInUse) {
            obj.SetActive(false);
            listCache.Add(obj);
        }
        listInUse.Clear();
    }

    public void destroyAll() {
        foreach (GameObject obj in listInUse) {
            Object.Destroy(obj);
        }
        foreach (GameObject obj in listCache) {
            Object.Destroy(obj);
        }
        listInUse.Clear();
        listCache.Clear();
    }
}
