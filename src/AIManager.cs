using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where the pudges are: each reports its position, and bots ask for their nearest rival and piece.
/// </summary>
public class AIManager : MonoBehaviour {

	public static AIManager Instance;

	Dictionary<Transform, Vector3> positions = new Dictionary<Transform, Vector3> ();

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Every pudge of the scene is known from the start, so requestCloserPudge always finds one.
	/// </summary>
	void Start () {
		foreach (GameObject pudge in GameObject.FindGameObjectsWithTag ("Pudge")) {
			updatePosition (pudge.transform);
		}
	}

	public void updatePosition (Transform pudge) {
		positions [pudge] = pudge.position;
	}

	public Transform requestCloserPudge (GameObject pudge) {
		Transform closest = null;
		foreach (KeyValuePair<Transform, Vector3> other in positions) {
			if (other.Key != pudge.transform && (closest == null || Distance (pudge, other.Value) < Distance (pudge, positions [closest]))) {
				closest = other.Key;
			}
		}
		return closest;
	}

	public Transform requestClosestPiece (GameObject pudge) {
		Transform closest = null;
		foreach (GameObject piece in GameObject.FindGameObjectsWithTag ("Piece")) {
			if (closest == null || Distance (pudge, piece.transform.position) < Distance (pudge, closest.position)) {
				closest = piece.transform;
			}
		}
		return closest;
	}

	float Distance (GameObject pudge, Vector3 position) {
		return (position - pudge.transform.position).magnitude;
	}
}
