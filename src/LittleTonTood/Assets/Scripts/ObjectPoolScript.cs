/*
 * Makes size inactive prefab clones on Awake and hands out the first inactive one, activating it,
 * so a clone counts as in use while it is active. If none is free, grow adds a new clone, and
 * without grow the result is null. ReleaseAllObjects deactivates every clone at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolScript : MonoBehaviour
{
	public GameObject prefab;
	public int size = 10;

	List<GameObject> objects = new List<GameObject>();

	protected void Awake()
	{
		for (int i = 0; i < size; i++)
		{
			CreateObject();
		}
	}

	GameObject CreateObject()
	{
		GameObject obj = Instantiate(prefab);
		obj.SetActive(false);
		objects.Add(obj);
		return obj;
	}

	public GameObject GetFreeObject(bool grow)
	{
		GameObject freeObj = objects.Find(obj => !obj.activeSelf);

		if (freeObj == null && grow)
		{
			freeObj = CreateObject();
		}

		if (freeObj != null)
		{
			freeObj.SetActive(true);
		}
		return freeObj;
	}

	public void ReleaseAllObjects()
	{
		foreach (GameObject obj in objects)
		{
			obj.SetActive(false);
		}
	}
}
