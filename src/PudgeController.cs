/*
 * Holds a pudge's direction, hook and button flags, boost points and particle. Each enable stops
 * boost emission and blocks hooking.
 */
using UnityEngine;

public class PudgeController : MonoBehaviour {

	public Vector2 direction;

	public bool canHook;
	public bool buttonClicked;

	public float boostPoint;

	public ParticleSystem boostParticle;

	public Vector2 GetDirection () {
		return direction;
	}

	void OnEnable () {
		boostParticle.enableEmission = false;
		canHook = false;
	}
}
