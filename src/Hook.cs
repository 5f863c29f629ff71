using UnityEngine;

/// <summary>
/// A pudge's hook: thrown along an aim it flies out about 8 units, or until signalled, then comes
/// home; in PullingPudge it brings home what it caught, its last child.
/// </summary>
public class Hook : MonoBehaviour {

	public enum HookState { Ready, Throwing, Returning, PullingPudge }

	public HookState State;
	public Vector3 hookSize;
	public bool signal;

	public float speed = 12f;
	public float range = 8f;

	Transform owner;
	Vector3 aim;

	void Awake () {
		owner = transform.parent;
	}

	public Transform GetOwner () {
		return owner;
	}

	/// <summary>
	/// The hook leaves its owner so it flies on its own; it rejoins the owner when it is home.
	/// </summary>
	public void Throw (Vector2 direction) {
		aim = ((Vector3)direction).normalized;
		signal = false;
		State = HookState.Throwing;
		transform.SetParent (null);
	}

	void Update () {
		float step = speed * Time.deltaTime;
		if (State == HookState.Throwing) {
			transform.position += aim * step;
			if (signal || (transform.position - owner.position).magnitude >= range) {
				State = HookState.Returning;
			}
		} else if (State != HookState.Ready) {
			Vector3 home = owner.position - transform.position;
			if (home.magnitude > step) {
				transform.position += home.normalized * step;
			} else {
				transform.SetParent (owner);
				transform.position = owner.position;
				State = HookState.Ready;
			}
		}
	}
}
