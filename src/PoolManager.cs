using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of reusable objects: each child is a pool named by the tag that callers pass.
/// </summary>
public class PoolManager : MonoBehaviour {

	public static PoolManager Instance;

	Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>> ();

	/// <summary>
	/// Objects are listed here once, so one that is re-parented stays in its pool.
	/// </summary>
	void Awake () {
		Instance = this;
		for (int i = 0; i < transform.childCount; i++) {
			Transform pool = transform.GetChild (i);
			pools [pool.name] = new List<GameObject> ();
			for (int j = 0; j < pool.childCount; j++) {
				pools [pool.name].Add (pool.GetChild (j).gameObject);
			}
		}
	}

	/// <summary>
	/// The pool's first inactive object, or its first object when none is free.
	/// </summary>
	public GameObject Spawn (string tag, Vector3 position, Quaternion rotation) {
		GameObject obj = pools [tag].Find (o => !o.activeSelf) ?? pools [tag] [0];
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive (true);
		return obj;
	}

	public GameObject Spawn (string tag, Vector3 min, Vector3 max, Quaternion rotation) {
		return Spawn (tag, new Vector3 (Random.Range (min.x, max.x), Random.Range (min.y, max.y), 0f), rotation);
	}

	public void Despawn (GameObject obj) {
		obj.SetActive (false);
	}
}
