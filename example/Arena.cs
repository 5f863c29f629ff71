using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the scene and prefabs that the scripts look up, built in code. Everything is made
/// inactive, its fields set, then activated managers first, as Unity loads a scene.
/// </summary>
public class Arena {

	/// <summary>
	/// Step runs whole frames of this length, so every stepped time is rounded to thirtieths of a
	/// second.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	public GameManager game;
	public Pudge player;
	public Pudge[] bots;

	public Arena (int botCount = 8, int naturalPieces = 60) {
		Host.Clear ();
		GameObject manager = Make ("GameManager", null);
		game = manager.AddComponent<GameManager> ();
		game.MIN_VECTOR = new Vector3 (-30f, -30f, 0f);
		game.MAX_VECTOR = new Vector3 (30f, 30f, 0f);
		game.skinsHead = Make ("Skins", manager.transform);
		// Seven skins are made but only six colours. Skin0 gets no sprites and no colour, and skin
		// id takes colour id - 1, so skin 3 gets (0.5, 0.5, 0.5, 1) at index 2.
		game.skinColors = new Color[6];
		for (int id = 0; id <= 6; id++) {
			SkinController skin = Make ("Skin" + id, game.skinsHead.transform).AddComponent<SkinController> ();
			if (id > 0) {
				game.skinColors [id - 1] = new Color (id / 6f, 1f - id / 6f, 0.5f, 1f);
				skin.skinSprite = new Sprite { name = "head" + id };
				// Only skins 2 and 4 have a body sprite; the others leave it null.
				skin.skinSprite1 = id == 2 || id == 4 ? new Sprite { name = "body" + id } : null;
				skin.skinSpriteHook = new Sprite { name = "hook" + id };
			}
		}
		game.gameScreen = Make ("GameScreen", manager.transform);
		Make ("BoostBar", game.gameScreen.transform);
		// HookButton must stay GameScreen's second child, with its Image as first child, because
		// the tests reach it by these indices.
		Make ("Image", Make ("HookButton", game.gameScreen.transform).transform).AddComponent<Image> ();
		Image glow = Make ("BoostBarGlow", game.gameScreen.transform).AddComponent<Image> ();
		glow.gameObject.SetActive (false);

		GameObject ai = Make ("AIManager", null);
		ai.AddComponent<AIManager> ();

		GameObject pools = Make ("PoolManager", null);
		pools.AddComponent<PoolManager> ();
		Transform pudges = Make ("Pudges", pools.transform).transform;
		bots = new Pudge[botCount];
		for (int i = 0; i < botCount; i++) {
			bots [i] = MakePudge ("Bot" + (i + 1), pudges, false);
			// RandomSpot reads MIN_VECTOR and MAX_VECTOR, so they must be set before any bot or
			// piece is placed.
			bots [i].transform.position = RandomSpot ();
		}
		// Natural and boost pieces start active, while Pieces and BigPieces start inactive. Boost
		// pieces get only a tag and a collider, no script.
		MakePieces ("NaturalPieces", pools.transform, "Piece", naturalPieces, true);
		MakePieces ("Pieces", pools.transform, "Piece", 40, false);
		MakePieces ("BigPieces", pools.transform, "BigPiece", 10, false);
		MakePieces ("BoostPieces", pools.transform, "Boost Piece", 6, true);

		player = MakePudge ("Player", null, true);
		player.GetComponent<PlayerController> ().boostBarGlow = glow;
		game.player = player.gameObject;
		game.playerSkin = player.pudgeSkin;
		game.hookSkin = player.hookSkin;

		manager.SetActive (true);
		ai.SetActive (true);
		pools.SetActive (true);
		player.gameObject.SetActive (true);
	}

	public void Step (float seconds) {
		// Rounds to the nearest frame: 2 s gives 60 frames and 0.4 s gives 12; less than half a
		// frame gives none.
		int frames = (int)(seconds / FrameTime + 0.5f);
		for (int frame = 0; frame < frames; frame++) {
			Host.Step (FrameTime);
		}
	}

	Vector3 RandomSpot () {
		return new Vector3 (Random.Range (game.MIN_VECTOR.x, game.MAX_VECTOR.x), Random.Range (game.MIN_VECTOR.y, game.MAX_VECTOR.y), 0f);
	}

	static GameObject Make (string name, Transform parent, string tag = "Untagged") {
		GameObject obj = new GameObject (name);
		obj.tag = tag;
		// Only roots start inactive; children keep activeSelf true and follow their root through
		// activeInHierarchy.
		if (parent == null) {
			obj.SetActive (false);
		}
		obj.transform.SetParent (parent);
		return obj;
	}

	static SpriteRenderer MakeSprite (string name, Transform parent) {
		return Make (name, parent).AddComponent<SpriteRenderer> ();
	}

	/// <summary>
	/// The pudge prefab: body, magnet, hook with its sprite and rope, name label, skin and boost particle.
	/// </summary>
	Pudge MakePudge (string name, Transform parent, bool isPlayer) {
		GameObject obj = Make (name, parent, "Pudge");
		Pudge pudge = obj.AddComponent<Pudge> ();
		obj.AddComponent<CircleCollider2D> ().radius = 0.8f;
		PudgeController controller = isPlayer ? obj.AddComponent<PlayerController> () : obj.AddComponent<Brain> ();

		// Children are found by index, so keep this order: Body is the first child, with spr_Pudge
		// at 0 and 1stPlace at 2.
		Transform body = Make ("Body", obj.transform).transform;
		MakeSprite ("spr_Pudge", body);
		MakeSprite ("Stroke", body);
		MakeSprite ("1stPlace", body);
		Make ("Magnet", obj.transform).AddComponent<CircleCollider2D> ().radius = 2f;

		GameObject hook = Make ("Hook", obj.transform, "Hook");
		hook.AddComponent<Hook> ();
		hook.AddComponent<BoxCollider2D> ();
		pudge.hookSkin = MakeSprite ("HookSkin", MakeSprite ("spr_Hook", hook.transform).transform).gameObject;
		Make ("Rope", hook.transform).AddComponent<LineRenderer> ();

		pudge.playerName = Make ("Name", obj.transform).AddComponent<TextMesh> ();
		pudge.playerName.gameObject.AddComponent<MeshRenderer> ();
		pudge.pudgeSkin = Make ("Skins", obj.transform);
		MakeSprite ("HeadSkin", pudge.pudgeSkin.transform);
		MakeSprite ("BodySkin", pudge.pudgeSkin.transform);
		controller.boostParticle = Make ("Boost", obj.transform).AddComponent<ParticleSystem> ();
		pudge.SetName (name);
		return pudge;
	}

	void MakePieces (string pool, Transform pools, string tag, int count, bool scattered) {
		Transform holder = Make (pool, pools).transform;
		for (int i = 0; i < count; i++) {
			GameObject piece = Make (tag + i, holder, tag);
			piece.AddComponent<CircleCollider2D> ().radius = tag == "BigPiece" ? 0.5f : 0.3f;
			if (tag == "Piece") {
				piece.AddComponent<Piece> ();
			} else if (tag == "BigPiece") {
				piece.AddComponent<BigPiece> ();
			}
			piece.transform.position = RandomSpot ();
			piece.SetActive (scattered);
		}
	}
}
