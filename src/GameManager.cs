using UnityEngine;

/// <summary>
/// The arena's rules that outlive a single pudge: skins and colours, what a split pudge leaves
/// behind, and the kill achievements.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public Color[] skinColors;
	public GameObject skinsHead;
	public GameObject gameScreen;
	public GameObject playerSkin;
	public GameObject hookSkin;
	public GameObject player;

	public bool isAdvWatched;
	public bool advUsed;
	public bool isSkinEquipped;

	public int killCount;

	public Vector3 MIN_VECTOR;
	public Vector3 MAX_VECTOR;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Skin 0 under skinsHead is none, so the pick runs from 1 to the last child.
	/// </summary>
	public void getRandomSkin (Pudge pudge) {
		int skinId = Random.Range (1, skinsHead.transform.childCount);
		pudge.equipSkin (skinId, skinsHead.transform.GetChild (skinId).GetComponent<SkinController> ().skinSprite1 != null);
	}

	public Color getRandomColor () {
		return new Color (Random.value, Random.value, Random.value, 1f);
	}

	/// <summary>
	/// Scatters one piece per 20 points of the pudge's score, and one more, within 1.5 units of it.
	/// </summary>
	public void pudgesDivided (GameObject pudge, GameObject hook) {
		Vector3 spread = new Vector3 (1.5f, 1.5f, 0f);
		int pieces = pudge.GetComponent<Pudge> ().score / 20 + 1;
		for (int i = 0; i < pieces; i++) {
			GameObject piece = PoolManager.Instance.Spawn ("Pieces", pudge.transform.position - spread, pudge.transform.position + spread, Quaternion.identity);
			piece.GetComponent<Piece> ().fromExplosion = true;
		}
	}

	/// <summary>
	/// Scatters the pudge's pieces and returns the big piece worth its score, for the catching hook.
	/// </summary>
	public GameObject divideIntoPieces (GameObject pudge, GameObject hook) {
		pudgesDivided (pudge, hook);
		GameObject bigPiece = PoolManager.Instance.Spawn ("BigPieces", pudge.transform.position, Quaternion.identity);
		bigPiece.GetComponent<BigPiece> ().pieceScore = pudge.GetComponent<Pudge> ().score;
		return bigPiece;
	}

	public void setKillAchievements () {
		Social.ReportProgress ("kills", killCount, success => { });
	}
}
