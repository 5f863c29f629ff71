using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// One test a job of the scripts, through the example's arena with frames stepped by the host.
/// </summary>
public class JobTests {

	/// <summary>
	/// A fixed seed makes bot spots and skin picks repeat, and the expected skin numbers depend on
	/// it.
	/// </summary>
	static Arena Build (int bots, int pieces) {
		Random.InitState (3);
		return new Arena (bots, pieces);
	}

	static void Place (Component c, float x, float y) {
		c.transform.position = new Vector3 (x, y, 0f);
	}

	// The player alone in the middle, its first flash over, the bot far off.
	static Arena Settled () {
		Arena a = Build (1, 1);
		Place (a.bots [0], 200f, 200f);
		// Two seconds, or 60 frames, outlast the spawn flash.
		a.Step (2f);
		return a;
	}

	/// <summary>
	/// Turning the object off and then on runs the spawn path again without going through the pool.
	/// </summary>
	static void Respawn (Pudge pudge) {
		pudge.gameObject.SetActive (false);
		pudge.gameObject.SetActive (true);
	}

	[Fact]
	public void Spawn_resets_the_life_and_flashes_before_the_bot_can_hook () {
		Arena a = Build (2, 1);
		Pudge bot = a.bots [0];
		// Before the first frame, the body sprite already shows the team colour.
		Assert.Equal (bot.teamColor, bot.transform.GetChild (0).GetChild (0).GetComponent<SpriteRenderer> ().color);
		a.Step (Arena.FrameTime);
		bot.score = 50;
		bot.hook.hookSize = Vector3.one * 4f;
		bot.transform.GetChild (0).GetChild (2).gameObject.SetActive (true);
		PoolManager.Instance.Despawn (bot.gameObject);
		// The test expects this spawn, right after the despawn, to bring back the same bot.
		PoolManager.Instance.Spawn ("Pudges", new Vector3 (20f, 20f, 0f), Quaternion.identity);

		Brain brain = bot.GetComponent<Brain> ();
		// After respawn: score 0, hook size 1, hook box width 0.35, body radius 0.8, hook sprite
		// scale 2, crown off, no boost trail and no hooking.
		Assert.Equal (new object[] { 0, 1f, 0.35f, 0.8f, 2f, false, false, false }, new object[] { bot.score, bot.hook.hookSize.x, bot.hook.GetComponent<BoxCollider2D> ().size.x, bot.GetComponent<CircleCollider2D> ().radius, bot.hook.transform.GetChild (0).localScale.x, bot.transform.GetChild (0).GetChild (2).gameObject.activeSelf, brain.boostParticle.enableEmission, brain.canHook });
		Assert.Equal (a.game.skinColors [3], bot.teamColor);
		Assert.True (bot.isDead);
		Assert.False (bot.GetComponent<Collider2D> ().enabled || bot.hook.GetComponent<Collider2D> ().enabled || bot.magnet.enabled || bot.GetComponentInChildren<LineRenderer> ().enabled);

		a.Step (2f);
		Assert.False (bot.isDead);
		Assert.True (bot.GetComponent<Collider2D> ().enabled && bot.hook.GetComponent<Collider2D> ().enabled && bot.magnet.enabled && bot.GetComponentInChildren<LineRenderer> ().enabled && brain.canHook);
	}

	[Fact]
	public void Player_flash_end_sets_the_hook_button_and_whitens_the_skins () {
		Arena a = Build (1, 1);
		a.game.hookSkin.GetComponent<SpriteRenderer> ().color = new Color (1f, 0f, 0f, 1f);
		a.Step (2f);
		Assert.Equal ("hookButton", a.game.gameScreen.transform.GetChild (1).GetChild (0).GetComponent<Image> ().sprite.name);
		Assert.Equal (Color.white, a.game.hookSkin.GetComponent<SpriteRenderer> ().color);
		Assert.True (a.player.GetComponent<PlayerController> ().canHook);
	}

	[Fact]
	public void Player_respawn_after_a_watched_ad_starts_big_once () {
		Arena a = Settled ();
		a.game.isAdvWatched = true;
		a.game.advUsed = true;
		Respawn (a.player);
		// The ad bonus gives score 200 and hook size 3 once and clears advUsed; the next respawn
		// is back to size 1.
		Assert.Equal ((200, 3f, 4f, false), (a.player.score, a.player.hook.hookSize.x, a.player.hook.transform.GetChild (0).localScale.x, a.game.advUsed));
		Respawn (a.player);
		Assert.Equal ((0, 1f, 2f), (a.player.score, a.player.hook.hookSize.x, a.player.hook.transform.GetChild (0).localScale.x));
	}

	[Fact]
	public void Bots_take_skins_by_their_pool_index () {
		Arena a = Build (8, 1);
		a.Step (Arena.FrameTime);
		Transform skins = a.game.skinsHead.transform;
		Pudge first = a.bots [0];
		// With seed 3, the first and third bots get skins 4 and 5.
		Assert.Equal ((4, 5), (first.randomSkinNo, a.bots [2].randomSkinNo));
		Assert.Same (skins.GetChild (4).GetComponent<SkinController> ().skinSprite1, first.pudgeSkin.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite);
		Assert.Same (skins.GetChild (4).GetComponent<SkinController> ().skinSpriteHook, first.hookSkin.GetComponent<SpriteRenderer> ().sprite);
		// Skin 4 puts the body skin at y 0.2, and skin 2, set below, puts it at -0.5.
		Assert.Equal (0.2f, first.pudgeSkin.transform.GetChild (1).localPosition.y);
		Assert.Contains (a.bots.Skip (4), b => b.isSkinEquipped && b.randomSkinNo >= 1 && b.randomSkinNo <= 6);
		Assert.Contains (a.bots.Skip (4), b => !b.isSkinEquipped);

		a.bots [3].equipSkin (2, true);
		Assert.Equal (-0.5f, a.bots [3].pudgeSkin.transform.GetChild (1).localPosition.y);
		Assert.Equal (a.game.skinColors [1], a.bots [3].teamColor);
	}

	[Fact]
	public void Frame_update_sizes_the_hook_below_ten_and_colours_the_boost () {
		Arena a = Build (1, 1);
		Pudge bot = a.bots [0];
		bot.hook.hookSize = Vector3.one * 3f;
		a.Step (Arena.FrameTime);
		// The box width is expected to be 0.2 + 0.15 × size, so 0.65 for size 3, and the sprite
		// scale size + 1.
		Assert.Equal (0.65f, bot.hook.GetComponent<BoxCollider2D> ().size.x, 4);
		Assert.Equal (4f, bot.hook.transform.GetChild (0).localScale.x);
		Assert.Equal (bot.teamColor, bot.GetComponent<PudgeController> ().boostParticle.startColor);

		// Size 12 is not below ten, so the width stays at 0.65.
		bot.hook.hookSize = Vector3.one * 12f;
		a.Step (Arena.FrameTime);
		Assert.Equal (0.65f, bot.hook.GetComponent<BoxCollider2D> ().size.x, 4);
	}

	[Fact]
	public void Idle_player_loses_hook_size_down_to_one_unless_the_button_is_down () {
		Arena a = Settled ();
		Pudge player = a.player;
		player.hook.hookSize = Vector3.one * 1.1f;
		player.idleTimer = 5f;
		// Ten frames take the size from 1.1 to 1.05, 0.005 a frame. The next second would take
		// 0.15 more, but the size stops at 1.
		a.Step (10 * Arena.FrameTime);
		Assert.Equal (1.05f, player.hook.hookSize.x, 3);
		a.Step (1f);
		Assert.InRange (player.hook.hookSize.x, 0.995f, 1f);

		player.hook.hookSize = Vector3.one * 2f;
		player.GetComponent<PudgeController> ().buttonClicked = true;
		a.Step (1f);
		Assert.Equal (2f, player.hook.hookSize.x);
	}

	[Fact]
	public void Bot_runs_to_a_piece_and_hooks_or_boosts_near_a_rival () {
		Arena a = Build (2, 1);
		a.Step (Arena.FrameTime);
		Pudge bot = a.bots [0], rival = a.bots [1];
		Brain brain = bot.GetComponent<Brain> ();
		// The bot is far from the others. The rival is 4 units to the right with its collider off,
		// and the piece is 6 units below.
		Place (bot, 100f, 100f);
		Place (rival, 104f, 100f);
		rival.GetComponent<Collider2D> ().enabled = false;
		Place (GameObject.FindGameObjectsWithTag ("Piece") [0].transform, 100f, 94f);
		brain.canHook = true;
		bool threw = false, boosted = false;
		// 150 frames are five seconds, and either sign of boosting counts.
		for (int i = 0; i < 150; i++) {
			a.Step (Arena.FrameTime);
			threw |= bot.hook.State == Hook.HookState.Throwing && bot.hook.transform.position.x > 101f;
			boosted |= brain.boostTimer > 14f || bot.hook.signal;
		}
		Assert.True (threw && boosted);
		Assert.True (brain.direction.y < -0.9f);
	}

	[Fact]
	public void Hooked_bot_rides_home_as_a_big_piece_and_respawns_far_off () {
		Arena a = Build (2, 1);
		Place (a.bots [0], 200f, 200f);
		a.Step (2f);
		// Turning the far bot off frees it in the pool, and the test expects the kill to bring it
		// back as next.
		a.bots [0].gameObject.SetActive (false);
		Pudge bot = a.bots [1], next = a.bots [0];
		Place (bot, 4f, 0f);
		bot.score = 300;
		a.player.hook.Throw (new Vector2 (1f, 0f));
		// 0.4 s is 12 frames, which is enough for the hook to reach the bot 4 units away and start
		// pulling it.
		a.Step (0.4f);
		Assert.Equal (1, a.game.killCount);
		Assert.True (Mathf.Abs (next.transform.position.x) >= 15f || Mathf.Abs (next.transform.position.y) >= 15f);
		Assert.InRange (next.hook.hookSize.x, 1f, 5f);
		Assert.Equal ((int)(next.hook.hookSize.x * 100f), next.score);
		Assert.Equal (Hook.HookState.PullingPudge, a.player.hook.State);
		BigPiece big = a.player.hook.transform.GetChild (a.player.hook.transform.childCount - 1).GetComponent<BigPiece> ();
		Assert.Equal (300, big.pieceScore);

		a.Step (1f);
		Assert.False (big.gameObject.activeSelf);
		Assert.Equal (300, a.player.score);
		Assert.True (a.player.gameObject.activeSelf);
		Assert.Equal (Hook.HookState.Ready, a.player.hook.State);
	}

	[Fact]
	public void Rammed_bots_split_and_respawn_under_their_pool () {
		Arena a = Build (3, 1);
		a.Step (Arena.FrameTime);
		a.bots [0].gameObject.SetActive (false);
		Pudge bot = a.bots [1];
		Place (bot, 20f, 20f);
		// The bots are 1.2 apart, less than the 1.6 that two body radii of 0.8 add up to, so the
		// bodies touch.
		Place (a.bots [2], 21.2f, 20f);
		bot.score = 40;
		a.Step (Arena.FrameTime);
		Assert.Equal ("Pudges", bot.transform.parent.name);
		Assert.True (Mathf.Abs (bot.transform.position.x) >= 15f || Mathf.Abs (bot.transform.position.y) >= 15f);
		Assert.Same (bot.transform, bot.hook.transform.parent);
		Assert.True (bot.isDead && a.bots [0].isDead && !a.bots [2].gameObject.activeSelf);
		Assert.True (a.bots.Take (2).All (p => p.score == (int)(p.hook.hookSize.x * 100f) && p.score >= 100));
		Assert.Equal (4, GameObject.FindGameObjectsWithTag ("Piece").Count (p => p.GetComponent<Piece> ().fromExplosion));
	}

	[Fact]
	public void Big_piece_grows_the_hook_through_an_overshoot () {
		Arena a = Settled ();
		GameObject big = PoolManager.Instance.Spawn ("BigPieces", new Vector3 (50f, 50f, 0f), Quaternion.identity);
		big.GetComponent<BigPiece> ().pieceScore = 300;
		Place (big.transform, 0f, 0.5f);
		a.Step (8 * Arena.FrameTime);
		Assert.Equal (300, a.player.score);
		Assert.False (big.activeSelf);
		// The size passes 5 first and settles at 4 within a second.
		Assert.True (a.player.hook.hookSize.x > 5f);
		a.Step (1f);
		Assert.Equal (4f, a.player.hook.hookSize.x, 3);
	}

	[Fact]
	public void Eaten_piece_feeds_the_hook_and_only_a_natural_one_comes_back () {
		Arena a = Settled ();
		GameObject natural = GameObject.FindGameObjectsWithTag ("Piece") [0];
		Place (natural.transform, 0f, 0.5f);
		a.Step (Arena.FrameTime);
		// A natural piece gives 3 points and 0.04 hook size and comes back elsewhere; an explosion
		// piece gives the same points but stays off.
		Assert.Equal ((3, 1.04f), (a.player.score, a.player.hook.hookSize.x));
		Assert.True (natural.activeSelf && natural.transform.position.y != 0.5f);

		Vector3 naturalAt = natural.transform.position;
		GameObject bit = PoolManager.Instance.Spawn ("Pieces", new Vector3 (0f, 0.5f, 0f), Quaternion.identity);
		bit.GetComponent<Piece> ().fromExplosion = true;
		a.Step (Arena.FrameTime);
		Assert.Equal (6, a.player.score);
		Assert.False (bit.activeSelf);
		Assert.Equal (naturalAt.x, natural.transform.position.x);
	}

	[Fact]
	public void Boost_piece_fills_the_meter_up_to_ten_and_glows_unless_the_button_is_down () {
		Arena a = Settled ();
		PlayerController controller = a.player.GetComponent<PlayerController> ();
		GameObject boost = GameObject.FindGameObjectsWithTag ("Boost Piece") [0];
		controller.boostPoint = 9f;
		Place (boost.transform, 0f, 0.5f);
		a.Step (Arena.FrameTime);
		// 9 plus the piece's 2 is capped at 10.
		Assert.Equal (10f, controller.boostPoint);
		Assert.True (controller.boostBarGlow.gameObject.activeSelf);
		Assert.True (boost.activeSelf && boost.transform.position.y != 0.5f);
		a.Step (0.6f);
		Assert.False (controller.boostBarGlow.gameObject.activeSelf);

		controller.boostPoint = 0f;
		controller.buttonClicked = true;
		Place (boost.transform, 0f, 0.5f);
		a.Step (Arena.FrameTime);
		Assert.Equal (2f, controller.boostPoint);
		Assert.False (controller.boostBarGlow.gameObject.activeSelf);
	}

	[Fact]
	public void SetName_names_the_object_and_its_label () {
		Arena a = Build (1, 1);
		a.bots [0].SetName ("Zed");
		Assert.Equal (("Zed", "Zed"), (a.bots [0].gameObject.name, a.bots [0].playerName.text));
	}

	[Fact]
	public void Bot_moves_along_its_direction_and_faster_while_it_boosts () {
		Arena a = Build (1, 1);
		a.Step (Arena.FrameTime);
		Pudge bot = a.bots [0];
		Brain brain = bot.GetComponent<Brain> ();
		Place (bot, 100f, 100f);
		brain.direction = new Vector2 (1f, 0f);
		a.Step (1f);
		// The bot moves three units a second, or six while boosting, and boosting drains one boost
		// point a second.
		Assert.Equal (103f, bot.transform.position.x, 1);
		brain.boostTimer = 15f;
		brain.boostPoint = 2f;
		a.Step (1f);
		Assert.Equal (109f, bot.transform.position.x, 1);
		Assert.Equal (1f, brain.boostPoint, 1);
		Assert.True (brain.boostParticle.enableEmission);
	}

	[Fact]
	public void Thrown_hook_flies_out_and_comes_home_sooner_when_signalled () {
		Arena a = Settled ();
		Hook hook = a.player.hook;
		hook.Throw (new Vector2 (1f, 0f));
		a.Step (0.5f);
		Assert.Equal (Hook.HookState.Throwing, hook.State);
		// With zero decimals, the position must be within half a unit of 6.
		Assert.Equal (6f, hook.transform.position.x, 0);
		a.Step (0.5f);
		Assert.Equal (Hook.HookState.Returning, hook.State);
		a.Step (1f);
		Assert.Equal ((Hook.HookState.Ready, a.player.transform), (hook.State, hook.transform.parent));

		hook.Throw (new Vector2 (0f, 1f));
		a.Step (3 * Arena.FrameTime);
		hook.signal = true;
		a.Step (Arena.FrameTime);
		Assert.Equal (Hook.HookState.Returning, hook.State);
		Assert.True (hook.transform.position.y < 2f);
	}

	[Fact]
	public void Start_prints_the_game_state_each_second () {
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter ();
		// Console output is captured here and put back after Main.
		System.Console.SetOut (output);
		// The test expects one status line per second, up to the 2 given.
		Program.Main (new[] { "2" });
		System.Console.SetOut (console);
		Assert.Contains ("1s: Player 0/1.00  Bot1", output.ToString ());
		Assert.Contains ("2s: Player", output.ToString ());
	}
}
