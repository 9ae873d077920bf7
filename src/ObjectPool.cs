using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent pool of grid cells and the cover cells laid over solved cells. Objects are handed
/// out active at their prefab's scale for the caller to reparent; ClearAllUsedObjects takes them
/// all back, inactive under this object, before a scene load destroys their parents.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    public GameObject cellObjectPrefab;
    public GameObject coverCellObjectPrefab;

    List<GameObject> pooledCellObjects = new List<GameObject>();
    List<GameObject> usedCellObjects = new List<GameObject>();
    List<GameObject> pooledCoverCellObjects = new List<GameObject>();
    List<GameObject> usedCoverCellObjects = new List<GameObject>();

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public GameObject GetCellObject()
    {
        return GetObject(cellObjectPrefab, pooledCellObjects, usedCellObjects);
    }

    public GameObject GetCoverCellObject()
    {
        return GetObject(coverCellObjectPrefab, pooledCoverCellObjects, usedCoverCellObjects);
    }

    GameObject GetObject(GameObject prefab, List<GameObject> pooled, List<GameObject> used)
    {
        GameObject pooledObject;
        if (pooled.Count > 0)
        {
            pooledObject = pooled[pooled.Count - 1];
            pooled.RemoveAt(pooled.Count - 1);
        }
        else
        {
            pooledObject = Instantiate(prefab);
            pooledObject.transform.SetParent(transform);
        }

        pooledObject.transform.localScale = prefab.transform.localScale;
        pooledObject.SetActive(true);
        used.Add(pooledObject);
        return pooledObject;
    }

    public void ClearAllUsedObjects()
    {
        ReturnObjects(cellObjectPrefab, pooledCellObjects, usedCellObjects);
        ReturnObjects(coverCellObjectPrefab, pooledCoverCellObjects, usedCoverCellObjects);
    }

    /// <summary>
    /// Stops their tweens and puts back what a level changes: the letter's scale (hidden in a
    /// cell) and colours, extra children such as a daily puzzle heart, and the cell's state.
    /// </summary>
    void ReturnObjects(GameObject prefab, List<GameObject> pooled, List<GameObject> used)
    {
        for (int i = 0; i < used.Count; i++)
        {
            GameObject usedObject = used[i];
            // Objects already destroyed with their scene cannot come back.
            if (!usedObject)
                continue;

            Transform letter = usedObject.transform.GetChild(0);
            usedObject.transform.DOKill();
            letter.DOKill();
            letter.GetComponent<Text>().DOKill();
            letter.localScale = prefab.transform.GetChild(0).localScale;
            letter.GetComponent<Text>().color = prefab.transform.GetChild(0).GetComponent<Text>().color;

            Image image = usedObject.GetComponent<Image>();
            if (image)
            {
                image.DOKill();
                image.color = prefab.GetComponent<Image>().color;
            }

            for (int j = usedObject.transform.childCount - 1; j >= prefab.transform.childCount; j--)
            {
                Destroy(usedObject.transform.GetChild(j).gameObject);
            }

            CellObject cellObject = usedObject.GetComponent<CellObject>();
            if (cellObject)
                cellObject.Reset();

            usedObject.transform.SetParent(transform);
            usedObject.SetActive(false);
            pooled.Add(usedObject);
        }
        used.Clear();
    }
}
