// Stand-in for the Unity engine's animation, sound, effects and GUI. Nothing is drawn or heard:
// what a player would see or hear is printed as a line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationState {
		public string name;
		public int layer;
		public float speed = 1, time, length = 1;
		public bool looping, playing;
		// Animation events: the method is sent as a message when the clip's time passes.
		public List<(float time, string method)> events = new();
	}

	public class Animation : Component {
		Dictionary<string, AnimationState> clips = new();
		public AnimationState this[string name] => clips.TryGetValue(name, out var a) ? a : clips[name] = new AnimationState { name = name };

		// Starts the clip if it is not playing already, stopping the others on its layer.
		public void CrossFade(string name, float fadeLength) {
			var a = this[name];
			if (a.playing) return;
			foreach (var o in clips.Values) if (o.layer == a.layer) Stop(o.name);
			a.playing = true;
			Engine.Log(gameObject.name + " plays " + name);
		}
		public void Stop(string name) { this[name].playing = false; this[name].time = 0; }
		public bool IsPlaying(string name) => this[name].playing;

		internal void Advance() {
			foreach (var a in clips.Values.Where(a => a.playing).ToList()) {
				float from = a.time;
				a.time += Time.deltaTime * a.speed;
				while (true) {
					foreach (var e in a.events) if (e.time > from && e.time <= a.time) gameObject.SendMessage(e.method);
					if (!a.playing || a.time < a.length) break;
					if (!a.looping) { Stop(a.name); break; }
					a.time -= a.length;
					from = 0;
				}
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Engine.Log(gameObject.name + " sound " + clip.name);
		public void Stop() => Engine.Log(gameObject.name + " sound stops");
	}

	public class ParticleEmitter : Component {
		public bool emit;
		public float minEnergy;
	}

	public class GUITexture : Behaviour { }
	public class Texture2D : Object { }
	public class GUISkin : Object { }

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public static class GUI {
		public static GUISkin skin;
		// GUI space has y from the top; a button is pressed when the left button goes down inside it.
		public static bool Button(Rect position, string text) =>
			Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}
}
