/*
 * Runs one pudge from the pool, whether or not it has a PlayerController. Each enable recolors its
 * sprites, resets hook size and score, and, once Start has run, plays an untouchable flash before
 * its colliders come back on. Staggered coroutines report its position to AIManager and, for
 * pudges without a PlayerController, choose between hooking, boosting and running to pieces.
 * Update shrinks an idle player's hook and keeps the hook colliders and sprite scaled to hookSize.
 * Trigger contacts handle being hooked, touching another pudge (despawn, split into pieces,
 * respawn elsewhere) and eating pieces. State is shared with Hook, Brain, PudgeController and the
 * GameManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Pudge : MonoBehaviour {

	public Hook hook;
	Brain brain;

	public Collider2D magnet;
	private Transform poolHolder;

	public Transform nearestPudge;
	public Transform nearestPiece;

	public bool initialPudges;
	public bool isDead;
	public bool showTargetScore;

	public bool isSkinEquipped;

    PudgeController pudgeController;

	public GameObject pudgeSkin;
	public GameObject hookSkin;

	public int score;
	public int targetScore;
	public TextMesh playerName;

	public Color teamColor;

	public float x;
	public float y;

	public float randomScale;
	public float bigPieceBonus;

	public Vector3 bigVector;
	public Vector3 additionToHookVector;

	public float idleTimer;
	public int randomSkinNo;

	PlayerController playerController;
	BoxCollider2D[] hookColliders;

	Vector2 pieceDirection;

	/// <summary>
	/// Caches components. The magnet must be child 1, and hookColliders holds the hook's box
	/// colliders, which Update resizes every frame.
	/// </summary>
	void Awake () {
		brain = GetComponentInParent<Brain>();

		additionToHookVector = new Vector3 (0.04f, 0.04f, 0.04f);
		bigVector = new Vector3 (3f, 3f, 3f);

		isDead = false;

		hook = GetComponentInChildren<Hook>();
		magnet = transform.GetChild(1).GetComponent<Collider2D> ();
		hookColliders = hook.GetComponents<BoxCollider2D> ();

		playerName.GetComponent<MeshRenderer>().sortingOrder = 15;

		if (GetComponent<PlayerController> () != null) {
			initialPudges = true;
		}

		pudgeController = GetComponent<PudgeController>();
		playerController = GetComponent<PlayerController> ();
	}

	/// <summary>
	/// skinId indexes skinColors at skinId - 1 but skinsHead children at skinId, so skinId must be
	/// at least 1. For example, skin 4 takes skinColors[3] and skinsHead child 4. Both branches set
	/// the same sprites; two-part skins 4 and 2 also move the second part.
	/// </summary>
	public void equipSkin (int skinId, bool hasTwoPart) {
		randomSkinNo = skinId;
		isSkinEquipped = true;
		if (hasTwoPart) {
			teamColor = GameManager.Instance.skinColors[skinId - 1];
			pudgeSkin.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSprite;
			pudgeSkin.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSprite1;
			hookSkin.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSpriteHook;

			if (skinId == 4) {
				pudgeSkin.transform.GetChild (1).transform.localPosition = new Vector3(-0.05f, 0.2f, 0);
			} else if (skinId == 2) {
				pudgeSkin.transform.GetChild (1).transform.localPosition = new Vector3(0f, -0.5f, 0);
			}
		} else {
			teamColor = GameManager.Instance.skinColors[skinId - 1];
			pudgeSkin.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSprite;
			pudgeSkin.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSprite1;
			hookSkin.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.skinsHead.transform.GetChild(skinId).GetComponent<SkinController>().skinSpriteHook;
		}
	}

	/// <summary>
	/// Started by OnEnable with a random 0–2 s delay. It then starts the three polling loops 0.1 s
	/// apart, which spreads AIManager queries across frames.
	/// </summary>
	IEnumerator courutineStarter (float time) {
		yield return new WaitForSeconds(time);
		StartCoroutine (updatePositionRoutine ());

		yield return new WaitForSeconds(0.1f);
		StartCoroutine (getNearestPudge ());

		yield return new WaitForSeconds(0.1f);
		StartCoroutine (getNearestPiece ());
	}

	/// <summary>
	/// Unity calls this after the first OnEnable. From the second enable on, every pudge therefore
	/// goes through the flashing branch of OnEnable. For pudges without a PlayerController, sibling
	/// indexes 0–1 get skin 4, 2–3 get skin 5, and above 3 there is a 60% chance
	/// (Random.Range(0,10) returns 0–9, and 0–5 pass) of a random skin.
	/// </summary>
	void Start () {
		poolHolder = transform.parent;
		initialPudges = true;

		if (GetComponent<PlayerController> () == null) {
			if (transform.GetSiblingIndex () > 3) {
				if (Random.Range (0, 10) <6) {
					GameManager.Instance.getRandomSkin(this);
				}
			} else if (transform.GetSiblingIndex() < 2) {
				equipSkin (4, true);
			} else if (transform.GetSiblingIndex() >= 2 && transform.GetSiblingIndex() < 4) {
				equipSkin (5, false);
			}
		}
	}

	/// <summary>
	/// Players get one of three ad flag cases. If the ad was watched and is still unused, the
	/// player starts with score 200 and hookSize 3, and advUsed is cleared, so the next reset gives
	/// base size. The combination not watched but used matches no branch, so score and size stay as
	/// they were.
	/// </summary>
	void reset () {
		transform.GetChild(0).GetChild(2).gameObject.SetActive (false);
		idleTimer = 0;
		hook.State = Hook.HookState.Ready;

		if (GetComponent<PlayerController>() != null) {
			if (!GameManager.Instance.isAdvWatched && !GameManager.Instance.advUsed) {
				score = 0;
				hook.hookSize = new Vector3(1f, 1f, 1f);
				hook.GetComponent<BoxCollider2D> ().size = new Vector2 (0.35f, 0.35f);
				GetComponent<CircleCollider2D> ().radius = 0.8f;
				hook.transform.GetChild(0).localScale = new Vector3 (2f, 2f, 2f);
			} else if (GameManager.Instance.isAdvWatched && GameManager.Instance.advUsed) {
				score = 200;
				hook.hookSize = new Vector3(3f, 3f, 3f);
				GetComponent<CircleCollider2D> ().radius = 0.8f;
				hook.transform.GetChild(0).localScale = new Vector3 (4f, 4f, 4f);
				GameManager.Instance.advUsed = false;
            } else if (GameManager.Instance.isAdvWatched && !GameManager.Instance.advUsed) {
                score = 0;
                hook.hookSize = new Vector3(1f, 1f, 1f);
                hook.GetComponent<BoxCollider2D>().size = new Vector2(0.35f, 0.35f);
                GetComponent<CircleCollider2D>().radius = 0.8f;
                hook.transform.GetChild(0).localScale = new Vector3(2f, 2f, 2f);
            }
		} else {
			score = 0;
			hook.hookSize = new Vector3(1f, 1f, 1f);
			hook.GetComponent<BoxCollider2D> ().size = new Vector2 (0.35f, 0.35f);
			GetComponent<CircleCollider2D> ().radius = 0.8f;
			hook.transform.GetChild(0).localScale = new Vector3 (2f, 2f, 2f);
		}
	}

	/// <summary>
	/// Order matters here: teamColor must be set before the sprites are tinted, and reset must run
	/// before the flash. Pudges with a PlayerController keep the teamColor they already have.
	/// </summary>
	void OnEnable () {
		StartCoroutine(courutineStarter(Random.Range(0f, 2f)));
		hook.State = Hook.HookState.Ready;

		if (playerController == null) {
			if (!isSkinEquipped) {
				teamColor = GameManager.Instance.getRandomColor();
			} else {
				teamColor = GameManager.Instance.skinColors[randomSkinNo - 1];
			}
		}

		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sprites.Length; i++) {
			// && binds tighter than ||, so this tints any sprite that is neither Stroke nor
			// 1stPlace, plus any sprite whose name contains Skin.
			if (sprites [i].name != "Stroke" && sprites [i].name != "1stPlace" || sprites [i].name.Contains("Skin")) {
				sprites [i].color = teamColor;
			}
		}

		reset ();

		// Body and hook colliders stay off until FlashComponents turns them back on, so the pudge
		// can neither be hit nor hook during the flash.
		if (initialPudges) {
			GetComponent<Collider2D>().enabled = false;

			Collider2D[] allColliders = hook.GetComponents<Collider2D>();
			for (int i = 0; i < allColliders.Length; i++) {
				allColliders[i].enabled = false;
			}

			FlashPlayer();
		} else {
			pudgeSkin.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			pudgeSkin.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;

			hookSkin.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}

	/// <summary>
	/// Keeps the boost particle colored with teamColor.
	/// </summary>
	void Update () {
		if (pudgeController.boostParticle.startColor != teamColor) {
			pudgeController.boostParticle.startColor = teamColor;
		}

		idleTimer += Time.deltaTime;
		// idleTimer is reset whenever the pudge eats. After 5 s without eating, and with no button
		// held, a player's hook shrinks by 0.005 each frame until hookSize.x reaches 1.
		if (playerController != null && idleTimer > 5 && hook.hookSize.x > 1f && !pudgeController.buttonClicked) {
			hook.hookSize -= Vector3.one * 0.005f;
		}

		if (hookColliders [0] != null) {
			// Resizing only happens while hookSize.x is below 10. For example, at x = 2 the box
			// becomes 0.35 + 0.2 = 0.55 and the hook sprite scale becomes 3.
			if (hook.hookSize.x * 100f < 1000) {
				for (int i = 0; i < hookColliders.Length; i++) {
					hookColliders [i].size = Vector2.one * 0.35f + Vector2.one * (hook.hookSize.x / 10);
				}
				hook.transform.GetChild (0).localScale = Vector3.one + Vector3.one * hook.hookSize.x;
			}
		}
	}

	/// <summary>
	/// Loops until the GameObject is deactivated. Deactivation stops its coroutines, which is why
	/// OnEnable starts them again.
	/// </summary>
	IEnumerator updatePositionRoutine () {
		while (true) {
			yield return new WaitForSeconds(0.2f);
			AIManager.Instance.updatePosition (transform);
		}
	}

	/// <summary>
	/// Every 0.5 s this looks at the nearest pudge. Pudges without a PlayerController act only when
	/// that pudge is active and within 8 units on both axes. With a 25% chance they send a signal
	/// to a throwing hook, or otherwise set a 15 s boost. In the other 75% they hook at it if the
	/// brain allows.
	/// </summary>
	IEnumerator getNearestPudge () {
		while (true) {
			yield return new WaitForSeconds(0.5f);
			nearestPudge = AIManager.Instance.requestCloserPudge (gameObject);

			if (GetComponent<PlayerController> () == null && nearestPudge.gameObject.activeInHierarchy) {
				float rnd = Random.value;

				if (rnd < 0.25f) {
					if (Mathf.Abs(nearestPudge.transform.position.x - transform.position.x) < 8f) {
						if (Mathf.Abs (nearestPudge.transform.position.y - transform.position.y) < 8f) {
							if (hook.State == Hook.HookState.Throwing) {
								hook.signal = true;
							} else {
								brain.boostTimer = 15f;
							}
						}
					}
				} else {
					if (brain.canHook && !brain.buttonClicked) {
						if (Mathf.Abs (nearestPudge.transform.position.x - transform.position.x) < 8f) {
							if (Mathf.Abs (nearestPudge.transform.position.y - transform.position.y) < 8f) {
								brain.HookAI (nearestPudge.GetComponent<PudgeController>());
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Every 2 s this finds the closest piece. Pudges without a PlayerController run toward it when
	/// it lies within 8 units on both axes. The direction passed on is not normalized.
	/// </summary>
	IEnumerator getNearestPiece () {
		while(true) {
			yield return new WaitForSeconds(2f);
			nearestPiece = AIManager.Instance.requestClosestPiece(gameObject);
			pieceDirection =  nearestPiece.position - transform.position;

			if (Mathf.Abs(transform.position.x - nearestPiece.position.x) < 8f) {
				if (Mathf.Abs(transform.position.y - nearestPiece.position.y) < 8f && GetComponent<PlayerController>() == null) {
					brain.RunToPieces(pieceDirection);
				}
			}
		}
	}

	/// <summary>
	/// Renames both the GameObject and the label shown above the pudge.
	/// </summary>
	public void SetName (string pudgeName) {
		this.name = pudgeName;
		this.playerName.text = pudgeName;
	}

	/// <summary>
	/// Marks the pudge dead and unable to hook, and disables the magnet and the line renderer. It
	/// then starts one FlashComponents per sprite. When a skin is equipped, spr_Pudge and spr_Hook
	/// are set to transparent white instead. The player checks GameManager's skin flag; other
	/// pudges check their own.
	/// </summary>
	void FlashPlayer () {
		SpriteRenderer[] rends = GetComponentsInChildren<SpriteRenderer>();

		Color targetColor = Color.white;
		targetColor.a = 0f;

		GetComponent<PudgeController>().canHook = false;
		isDead = true;

		hook.State = Hook.HookState.Ready;

		magnet.enabled = false;
		// GetComponentInChildren skips inactive objects. If no LineRenderer is found, the hook's
		// second child is activated so the next call can find one.
		if (GetComponentInChildren<LineRenderer>() == null) {
			hook.transform.GetChild(1).gameObject.SetActive (true);
		}
		GetComponentInChildren<LineRenderer>().enabled = false;

		for (int i = 0; i < rends.Length; i++) {
			if (GetComponent<PlayerController>() != null) {
				if ( (GameManager.Instance.isSkinEquipped && (rends[i].name != "spr_Pudge" && rends[i].name != "spr_Hook")) || GameManager.Instance.isSkinEquipped == false) {
					StartCoroutine(FlashComponents(rends[i]));
				} else {
					rends[i].color = targetColor;
				}
			} else {
				if ((isSkinEquipped && (rends[i].name != "spr_Pudge" && rends[i].name != "spr_Hook")) || isSkinEquipped == false) {
					StartCoroutine(FlashComponents(rends[i]));
				} else {
					rends[i].color = targetColor;
				}
			}
		}
	}

	/// <summary>
	/// Runs three pulses. Each pulse raises timer by 4 × deltaTime up to 1, lerping toward alpha
	/// 0.3 in about 0.25 s, then lowers it back to 0 toward alpha 0.5. That makes about 1.5 s in
	/// total. Stroke, Crown and Skin sprites pulse toward white; the others pulse toward teamColor.
	/// </summary>
	IEnumerator FlashComponents (SpriteRenderer rend) {
		Color targetColor = teamColor;
		Color targetSkinColor = Color.white;

		for (int i = 0; i < 3; i++) {
			float timer = 0;

			targetColor.a = 0.3f;
			targetSkinColor.a = 0.3f;

			while (timer < 1f) {
				if (rend.name == "Stroke" || rend.name == "Crown" || rend.name.Contains("Skin")) {
					rend.color = Color.Lerp(rend.color, targetSkinColor, timer);
				} else {
					rend.color = Color.Lerp(rend.color, targetColor, timer);
				}
					
				timer += Time.deltaTime * 4;
				yield return null;
			}

			targetColor.a = 0.5f;
			targetSkinColor.a = 0.5f;
			// As timer falls to 0, the lerp weight moves onto the target, so each pulse ends at
			// alpha 0.5.
			while (timer > 0) {
				if (rend.name == "Stroke" || rend.name == "Crown" || rend.name.Contains("Skin")) {
					rend.color = Color.Lerp(targetSkinColor, rend.color, timer);
				} else {
					rend.color = Color.Lerp(targetColor, rend.color, timer);
				}

				timer -= Time.deltaTime * 4;
				yield return null;
			}
		}

		// Every flashing sprite's coroutine reaches this block, so the re-enable steps run once
		// per sprite.
		GetComponent<Collider2D>().enabled = true;

		Collider2D[] hookCols = hook.GetComponents<Collider2D>();
		for (int i = 0; i < hookCols.Length; i++) {
			hookCols[i].enabled = true;
		}

		GetComponentInChildren<LineRenderer>().enabled = true;

		magnet.enabled = true;

		GetComponent<PudgeController>().canHook = true;
		isDead = false;

		// targetColor was a local copy, but teamColor is the field itself, so its alpha is set
		// back to 1 here.
		teamColor.a = 1f;
		if (rend.name == "Stroke" || rend.name == "Crown" || rend.name.Contains("Skin")) {
			rend.color = Color.white;
		} else {
			rend.color = teamColor;
		}

		// The player gets its hook button sprite back from Resources, and GameManager's skin
		// renderers are reset to white. Other pudges reset their own skin renderers.
		if (GetComponent<PlayerController>() != null) {
			GameManager.Instance.gameScreen.transform.GetChild(1).GetChild (0).GetComponent<Image> ().sprite = Resources.Load <Sprite> ("Sprites/hookButton");
			GameManager.Instance.playerSkin.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			GameManager.Instance.hookSkin.GetComponent<SpriteRenderer>().color = Color.white;
		} else {
			pudgeSkin.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			pudgeSkin.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;

			hookSkin.GetComponent<SpriteRenderer>().color = Color.white;
		}
	}

	/// <summary>
	/// The first loop runs while frame &lt; (1.5 - 1) × 3 / 0.1 = 15, so 14 frames lerp toward 1.5
	/// × target with weight frame / 6. Lerp clamps that weight from frame 6 on, so the size snaps
	/// to the overshoot. The second loop has the same bound and settles back to the target.
	/// </summary>
	public IEnumerator ScaleHook (Hook hook, Vector3 targetSize) {
		int frame = 1;
		float bigRatio = 1.5f;
		float smallRatio = 0.9f;
		float stepRatio = 0.1f;
		float currentRatio = 1f;
		float frameCount = 3f; //0.1f equal to 3 frames
		while (frame < (bigRatio - currentRatio) * frameCount / stepRatio) {
			hook.hookSize = Vector3.Lerp(hook.hookSize, targetSize * bigRatio, (0.5f / frameCount) * frame);
			frame++;
			yield return null;
		}
		currentRatio = bigRatio;

		frame = 1;
		while (frame < (currentRatio - 1f) * frameCount / stepRatio) {
			hook.hookSize = Vector3.Lerp(hook.hookSize, targetSize, (0.5f / frameCount) * frame);
			frame++;
			yield return null;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Hook")) {
			Hook otherHook = other.GetComponent<Hook> ();

			// A pudge's own hook is ignored. When hooked, the other hook starts pulling, this
			// pudge despawns, and its own hook returns to it. The pieces object from
			// divideIntoPieces is parented to the other hook, and its radius grows by 0.1 ×
			// hookSize.x; a hook of size 3 adds 0.3.
			if (otherHook.GetOwner () != transform) {
				otherHook.State = Hook.HookState.PullingPudge;

				PoolManager.Instance.Despawn(gameObject);

				hook.transform.SetParent(transform);
				hook.transform.position = transform.position;
				GameObject currentPudge = GameManager.Instance.divideIntoPieces(gameObject, other.gameObject);
				currentPudge.transform.SetParent(otherHook.transform);

				currentPudge.GetComponent<CircleCollider2D>().radius += (otherHook.hookSize.x * 0.1f);

				// For pudges without a PlayerController, a kill is counted if the hook's owner is
				// the player. The pudge then respawns at a random point. The loop rerolls while
				// the point is within 15 units of the player on both axes.
				if (GetComponent<PlayerController>() == null) {
					if (otherHook.GetOwner().GetComponent<PlayerController>() != null) {
						GameManager.Instance.killCount++;
					}

					Vector2 randVector = Vector2.zero;
					x = Random.Range(GameManager.Instance.MIN_VECTOR.x, GameManager.Instance.MAX_VECTOR.x);
					y = Random.Range(GameManager.Instance.MIN_VECTOR.y, GameManager.Instance.MAX_VECTOR.y);

					while ((Mathf.Abs(GameManager.Instance.player.transform.position.x - x) < 15) && (Mathf.Abs(GameManager.Instance.player.transform.position.y - y) < 15)) {
						x = Random.Range(GameManager.Instance.MIN_VECTOR.x, GameManager.Instance.MAX_VECTOR.x);
						y = Random.Range(GameManager.Instance.MIN_VECTOR.y, GameManager.Instance.MAX_VECTOR.y);
					}
					randVector = new Vector3(x, y, 0);

					GameObject respawnedPudge = PoolManager.Instance.Spawn("Pudges", randVector, Quaternion.identity);

                    Brain brain = respawnedPudge.GetComponent<Brain>();

                    // Pudges whose brain is not Easy have a 15% chance to respawn with hookSize 3
                    // (score 300). Otherwise the size is uniform from 1 to 5; for example, 2.5
                    // gives score 250.
                    if (Random.value <= 0.15f && brain.difficulty != Brain.Difficulty.Easy) {
						brain.hook.hookSize = bigVector;

                        respawnedPudge.GetComponent<Pudge>().score = (int)(brain.hook.hookSize.x * 100f);
                    } else {
                        randomScale = Random.Range(1f, 5f);
                        brain.hook.hookSize = new Vector3(randomScale, randomScale, randomScale);

                        respawnedPudge.GetComponent<Pudge>().score = (int)(brain.hook.hookSize.x * 100f);
                    }
				}

				// A pulled pudge is parented under the hook pulling it. If this pudge's hook was
				// mid-pull, its last child is despawned too.
				if (hook.State == Hook.HookState.PullingPudge) {
					PoolManager.Instance.Despawn(hook.transform.GetChild(hook.transform.childCount - 1).gameObject);
				}
			}
		} else if (other.CompareTag ("Pudge")) {
			// Touching another pudge splits this one. It is moved back under the pool holder,
			// which undoes any parenting to a hook, and then respawns like a hooked pudge.
			PoolManager.Instance.Despawn (gameObject);

			GameManager.Instance.pudgesDivided(gameObject, hook.gameObject);

			transform.SetParent (poolHolder);
			hook.transform.SetParent (transform);
			hook.transform.position = transform.position;

			if (GetComponent<PlayerController>() == null) {
				Vector2 randVector = Vector2.zero;
				x = Random.Range (GameManager.Instance.MIN_VECTOR.x, GameManager.Instance.MAX_VECTOR.x);
				y = Random.Range (GameManager.Instance.MIN_VECTOR.y, GameManager.Instance.MAX_VECTOR.y);

				while ((Mathf.Abs (GameManager.Instance.player.transform.position.x - x) < 15) && (Mathf.Abs (GameManager.Instance.player.transform.position.y - y) < 15)) {
					x = Random.Range (GameManager.Instance.MIN_VECTOR.x, GameManager.Instance.MAX_VECTOR.x);
					y = Random.Range (GameManager.Instance.MIN_VECTOR.y, GameManager.Instance.MAX_VECTOR.y);
				}
				randVector = new Vector3 (x, y, 0);

				GameObject respawnedPudge = PoolManager.Instance.Spawn ("Pudges", randVector, Quaternion.identity);

                Brain brain = respawnedPudge.GetComponent<Brain>();

                if (Random.value <= 0.15f && brain.difficulty != Brain.Difficulty.Easy) {
					brain.hook.hookSize = bigVector;

                    respawnedPudge.GetComponent<Pudge>().score = (int)(brain.hook.hookSize.x * 100f);
                } else {
                    randomScale = Random.Range(1f, 5f);
                    brain.hook.hookSize = new Vector3(randomScale, randomScale, randomScale);

                    respawnedPudge.GetComponent<Pudge>().score = (int)(brain.hook.hookSize.x * 100f);
                }
			}
		} else if (other.CompareTag ("BigPiece")) {
			GameManager.Instance.setKillAchievements();

			idleTimer = 0;
			// A piece score P adds 0.01 × P to the hook size through the overshoot animation, and
			// about P points. For example, P = 50 gives +0.5 size and 50 points.
			bigPieceBonus = other.GetComponent<BigPiece> ().pieceScore;
			Vector3 bigPieceAdd = new Vector3 (0.01f * bigPieceBonus, 0.01f * bigPieceBonus, 0.01f * bigPieceBonus);

            StartCoroutine (ScaleHook (hook, hook.hookSize + bigPieceAdd));
			score += (int)(bigPieceAdd.x * 100f);

            PoolManager.Instance.Despawn(other.gameObject);
		} else if (other.CompareTag ("Piece")) {
			idleTimer = 0;
			// Each piece adds 0.04 to the hook size, and the truncated 0.04 × 75, about 3 points.
			hook.hookSize += additionToHookVector;
			score += (int)(additionToHookVector.x * 75f);

			PoolManager.Instance.Despawn (other.gameObject);

			// Natural pieces are replaced on eating, which keeps their count steady; pieces from
			// explosions are not.
			if (other.GetComponent<Piece>().fromExplosion == false) {
				PoolManager.Instance.Spawn("NaturalPieces", GameManager.Instance.MIN_VECTOR, GameManager.Instance.MAX_VECTOR, Quaternion.identity);
			}
		} else if(other.CompareTag("Boost Piece")) {
			// Boost points go up by 2 and are capped at 10. The player's bar glows only when the
			// button is not held, and a new boost piece is spawned within the field bounds.
			pudgeController.boostPoint += 2f;
			if (pudgeController.boostPoint > 10f) {
				pudgeController.boostPoint = 10f;
			}

            if (playerController != null && !pudgeController.buttonClicked) {
                StartCoroutine(glowEffect(playerController));
            }

			PoolManager.Instance.Despawn(other.gameObject);
			PoolManager.Instance.Spawn("BoostPieces", GameManager.Instance.MIN_VECTOR, GameManager.Instance.MAX_VECTOR, Quaternion.identity);
        }
	}

    /// <summary>
    /// Shows the boost bar glow for 0.5 s.
    /// </summary>
    IEnumerator glowEffect (PlayerController pc) {
        pc.boostBarGlow.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        pc.boostBarGlow.gameObject.SetActive(false);
    }
}
