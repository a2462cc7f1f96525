// Stand-in for Unity's camera, screen, quality settings, sound, particles, renderers and debug output.
// Nothing is drawn or heard: sounds and effects print one line each, so that a run can be followed.
using System;

namespace UnityEngine {
	/// <summary>
	/// Camera rays use the transform and an 800 by 600 default screen; AudioSource play state is
	/// timed from Time.time and the clip length.
	/// </summary>
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public DepthTextureMode depthTextureMode;

		public static Camera main {
			get {
				foreach (GameObject g in Engine.objects) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.tag == "MainCamera" && g.activeInHierarchy) {
						return c;
					}
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 screenPoint) {
			float h = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2f) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2f);
			float sx = (screenPoint.x / Screen.width * 2f - 1f) * h * Screen.width / Screen.height;
			float sy = (screenPoint.y / Screen.height * 2f - 1f) * h;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(sx, sy, 1f)));
		}
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public static class QualitySettings {
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		// A blank clip of the given length, as a placeholder for missing sound.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		float endTime = float.NegativeInfinity;

		public bool isPlaying { get { return loop ? endTime > float.NegativeInfinity : Time.time < endTime; } }

		public void Play() {
			endTime = Time.time + clip.length;
			Console.WriteLine("  sound " + clip.name + " at " + transform.position + string.Format(System.Globalization.CultureInfo.InvariantCulture, " (volume {0:F2}, pitch {1:F2})", volume, pitch));
		}

		internal override void Reset() {
			base.Reset();
			endTime = float.NegativeInfinity;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play() {
			if (!isPlaying) {
				isPlaying = true;
				Console.WriteLine("  effect " + name + " at " + transform.position);
			}
		}

		internal override void Reset() {
			base.Reset();
			isPlaying = false;
		}

		// Plays on waking, as Unity's particle systems do by default.
		internal override void OnAwake() {
			Play();
		}
	}

	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class Mesh : Object {
	}

	public class Renderer : Component {
		public Material material;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("  log " + message); }
		public static void LogError(object message) { Console.WriteLine("  error " + message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, whereas Unity adds the required component automatically.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
