/*
 * Keeps inactive copies of one prefab under this object. Start makes 50, PopObj hands out and
 * activates the first one, and PushObj takes one back and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
public class GameObjPool : MonoBehaviour {
    [SerializeField]
    private GameObject prefab;
    public List<Transform> singleList = new List<Transform>();
    private void Start () {
        for (int i = 0; i < 50; i++)
        {
            GameObject go = Instantiate(prefab,Vector3.zero,Quaternion.Euler(Vector3.zero),transform);
            singleList.Add(go.transform);
            go.SetActive(false);
        }
	}
    public GameObject PopObj()
    {
        GameObject go;
        // An empty pool grows by another 50 instances before taking one, so a call on an empty
        // list still hands out an object.
        if (singleList.Count == 0)
        {
            for (int i = 0; i < 50; i++)
            {
                GameObject go1 = Instantiate(prefab, Vector3.zero, Quaternion.Euler(Vector3.zero), transform);
                singleList.Add(go1.transform);
                go1.SetActive(false);
            }
        }
        go = singleList[0].gameObject;
        singleList.Remove(go.transform);
        go.SetActive(true);
        return go;
    }
    public void PushObj(GameObject obj)
    {
        singleList.Add(obj.transform);
        obj.SetActive(false);
    }
}
