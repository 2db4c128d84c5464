/*
 * Reuses instances of one prefab. The constructor pre-creates initialSize inactive copies under a
 * parent. Create reactivates the first inactive tracked copy, or makes and tracks a new one.
 * Remove hands an object back by reparenting, renaming and deactivating it while keeping it in the
 * list. RemoveFromList stops tracking an object without touching it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingSystem
{

	GameObject original;
	Transform objectParent;
	List<GameObject> pooledObjects = new List<GameObject>();
	string objectName = "ObjectName";
	
	public PoolingSystem(GameObject obj, int initialSize, string name, Transform parent)
	{
		original = obj;
		objectName = name;
		objectParent = parent;
		GameObject buffer = null;
		for(int i = 0; i < initialSize; i++)
		{
			buffer = Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
			buffer.name = name;
			buffer.transform.parent = objectParent;
			buffer.SetActive(false);
			pooledObjects.Add(buffer);
		}	
	}
	
	public void Remove(GameObject obj)
	{
		obj.transform.parent = objectParent;
		obj.name = objectName;
		obj.SetActive(false);
	}
	
	public void RemoveFromList(GameObject obj)
	{
		pooledObjects.Remove(obj);	
	}
	
	public GameObject Create()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			// The scan is linear, so each Create grows slower as the pool grows.
			if(pooledObjects[i].activeInHierarchy == false)
			{
				pooledObjects[i].SetActive(true);
				return pooledObjects[i];
			}
		}
		GameObject go = Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
		pooledObjects.Add(go);
		go.name = objectName;
		go.transform.parent = objectParent;
		return go;
	}
}
