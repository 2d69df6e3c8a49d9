using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Element {
	public string _name;
	public Transform _prefab;
	public int _count;
	public Transform _parent;
}

public class Pool {

	public string _name;
	public List<PoolElement> _elements = new List<PoolElement> ();

	// Fills the pool with the element's count of copies of its prefab under parent.
	public Pool (Element element, Transform parent)
	{
		_name = element._name;
		for (int i = 0; i < element._count; i++) {
			Transform copy = UnityEngine.Object.Instantiate (element._prefab);
			copy.parent = parent;
			PoolElement poolElement = ScriptableObject.CreateInstance<PoolElement> ();
			poolElement._transform = copy;
			poolElement._script = copy.GetComponent<MonoBehaviour> ();
			_elements.Add (poolElement);
		}
	}

	public void FreeElement (Transform element, bool deactivate)
	{
		PoolElement poolElement = _elements.Find (e => e._transform == element);
		poolElement.IsBusy = false;
		if (deactivate)
			element.gameObject.SetActive (false);
	}
}
