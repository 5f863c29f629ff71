using UnityEngine;

/// <summary>
/// What is left of a caught pudge, worth its score.
/// </summary>
public class BigPiece : MonoBehaviour {

	public int pieceScore;
}
