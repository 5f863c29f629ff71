using UnityEngine;
using System.Linq;

/// <summary>
/// Runs the arena for the game seconds given (60 by default), printing its state each second.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		float seconds = args.Length > 0 ? float.Parse (args [0], System.Globalization.CultureInfo.InvariantCulture) : 60f;
		Arena arena = new Arena ();
		int frames = (int)(seconds / Arena.FrameTime + 0.5f);
		for (int frame = 1; frame <= frames; frame++) {
			Host.Step (Arena.FrameTime);
			if (!arena.player.gameObject.activeSelf) {
				// The host's continue: the player is back in the middle for a new life.
				System.Console.WriteLine ($"{frame * Arena.FrameTime:F1}s: the player was caught or rammed");
				arena.player.transform.position = Vector3.zero;
				arena.player.gameObject.SetActive (true);
			}
			if (frame % 30 == 0) {
				var pudges = arena.bots.Prepend (arena.player).Where (p => p.gameObject.activeInHierarchy);
				System.Console.WriteLine ($"{frame / 30}s: " + string.Join ("  ", pudges.Select (p => $"{p.name} {p.score}/{p.hook.hookSize.x:F2}")) + $"  kills {arena.game.killCount}");
			}
		}
	}
}
