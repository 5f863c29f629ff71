using UnityEngine;

/// <summary>
/// A bot's PudgeController: it moves along its direction, faster while boostTimer runs and
/// boostPoint lasts, and throws its hook when Pudge finds a rival in reach.
/// </summary>
public class Brain : PudgeController {

	public enum Difficulty { Easy, Normal, Hard }

	public Difficulty difficulty;
	public Hook hook;
	public float boostTimer;

	public float speed = 3f;
	public float boostSpeed = 6f;

	void Awake () {
		hook = GetComponentInChildren<Hook> ();
	}

	void Update () {
		boostTimer -= Time.deltaTime;
		bool boosting = boostTimer > 0 && boostPoint > 0;
		if (boosting) {
			boostPoint -= Time.deltaTime;
		}
		boostParticle.enableEmission = boosting;
		buttonClicked = hook.State != Hook.HookState.Ready;

		transform.position += (Vector3)direction.normalized * (boosting ? boostSpeed : speed) * Time.deltaTime;
	}

	public void RunToPieces (Vector2 pieceDirection) {
		direction = pieceDirection.normalized;
	}

	/// <summary>
	/// Aims where the target will be, leading it by its direction.
	/// </summary>
	public void HookAI (PudgeController target) {
		if (hook.State == Hook.HookState.Ready) {
			hook.Throw ((Vector2)(target.transform.position - transform.position) + target.GetDirection ());
			buttonClicked = true;
		}
	}
}
