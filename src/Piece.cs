using UnityEngine;

/// <summary>
/// A small piece; one from a split pudge is fromExplosion and is not replaced when eaten.
/// </summary>
public class Piece : MonoBehaviour {

	public bool fromExplosion;
}
