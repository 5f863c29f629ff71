// A stand-in for the Unity engine, not Unity itself: colliders, renderers, resources and the
// achievements service, with only the members that the game's scripts call.
using System;
using System.IO;

namespace UnityEngine {

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
	}

	public class TextMesh : Component {
		public string text;
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		public bool enableEmission = true;
	}

	public class Sprite : Object {
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Resources {
		// An asset at Resources/<path>.png in the program's folder; null when there is none.
		public static T Load<T> (string path) where T : Object, new () {
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName (path) } : null;
		}
	}

	// A plain stand-in for the achievements service: it prints what it was given and answers false.
	public static class Social {
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			Console.WriteLine ($"Social.ReportProgress {achievementID} {progress}: no achievements service here");
			callback (false);
		}
	}
}

namespace UnityEngine.UI {

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}
}
