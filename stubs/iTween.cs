// A small replacement of the iTween library, written from its callers for this project (not the real library).
using System.Collections;
using UnityEngine.UI;

namespace UnityEngine {
	/// <summary>
	/// Modes are matched with is-patterns on the Hashtable values, so a wrong type or a missing key
	/// falls back to the default.
	/// </summary>
	public class iTween : MonoBehaviour {
		public enum EaseType { linear, easeInOutSine }
		public enum LoopType { pingPong }

		enum Kind { Move, Scale, Fade, Shake }

		Kind kind;
		Vector3 a, b; // start and end (fade: alphas of Image, Text, SpriteRenderer; shake: amounts)
		float duration, elapsed;
		bool sine, pingPong, local, unscaled, stopped;
		string onComplete;
		GameObject completeTarget;
		object completeParams;
		Image image;
		Text text;
		SpriteRenderer sprite;

		/// <summary>
		/// Args are read as key and value pairs, and a last unpaired one is dropped without a
		/// message; the real iTween.Hash logs an error and returns null for an odd count.
		/// </summary>
		public static Hashtable Hash(params object[] args) {
			Hashtable h = new Hashtable();
			for (int i = 0; i + 1 < args.Length; i += 2)
				h[args[i]] = args[i + 1];
			return h;
		}

		public static void MoveTo(GameObject target, Hashtable args) {
			iTween t = Add(target, Kind.Move, args);
			t.local = args["islocal"] is bool l && l;
			t.a = t.local ? target.transform.localPosition : target.transform.position;
			t.b = args["position"] is Vector3 p ? p : Axes(args, t.a);
		}

		public static void ScaleTo(GameObject target, Vector3 scale, float time) {
			ScaleTo(target, Hash("x", scale.x, "y", scale.y, "z", scale.z, "time", time));
		}

		public static void ScaleTo(GameObject target, Hashtable args) {
			iTween t = Add(target, Kind.Scale, args);
			t.pingPong = args["looptype"] is LoopType.pingPong;
			t.a = target.transform.localScale;
			t.b = Axes(args, t.a);
		}

		public static void FadeTo(GameObject target, float alpha, float time) {
			iTween t = Add(target, Kind.Fade, Hash("time", time));
			t.image = target.GetComponent<Image>();
			t.text = target.GetComponent<Text>();
			t.sprite = target.GetComponent<SpriteRenderer>();
			t.a = new Vector3(t.image != null ? t.image.color.a : 0f, t.text != null ? t.text.color.a : 0f, t.sprite != null ? t.sprite.color.a : 0f);
			t.b = new Vector3(alpha, alpha, alpha);
		}

		public static void ShakeRotation(GameObject target, Hashtable args) {
			iTween t = Add(target, Kind.Shake, args);
			t.a = target.transform.localEulerAngles;
			t.b = Axes(args, Vector3.zero);
		}

		public static void Stop(GameObject target) {
			if (target == null)
				return;
			foreach (iTween t in target.GetComponents<iTween>())
				t.Halt();
		}

		static iTween Add(GameObject target, Kind kind, Hashtable args) {
			foreach (iTween old in target.GetComponents<iTween>())
				if (old.kind == kind)
					old.Halt();
			iTween t = target.AddComponent<iTween>();
			t.kind = kind;
			t.duration = args["time"] != null ? Num(args["time"]) : 1f;
			// Any ease other than easeInOutSine, including none given, runs linear here; the real
			// iTween defaults to easeOutExpo and applies each ease type it names.
			t.sine = args["easetype"] is EaseType.easeInOutSine;
			t.unscaled = args["ignoretimescale"] is bool u && u;
			t.onComplete = args["oncomplete"] as string;
			t.completeTarget = args["oncompletetarget"] as GameObject;
			if (t.completeTarget == null)
				t.completeTarget = target;
			t.completeParams = args["oncompleteparams"];
			return t;
		}

		static float Num(object o) {
			return System.Convert.ToSingle(o);
		}

		static Vector3 Axes(Hashtable args, Vector3 v) {
			if (args["x"] != null) v.x = Num(args["x"]);
			if (args["y"] != null) v.y = Num(args["y"]);
			if (args["z"] != null) v.z = Num(args["z"]);
			return v;
		}

		void Halt() {
			if (stopped)
				return;
			stopped = true;
			Destroy(this);
		}

		void Update() {
			if (stopped)
				return;
			elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float t;
			if (pingPong) {
				if (duration <= 0f) {
					Put(b);
					return;
				}
				elapsed %= 2f * duration;
				t = elapsed / duration;
				if (t > 1f)
					t = 2f - t;
			} else {
				// a 0.1 ms allowance so that float sums of frame times end on the expected frame
				t = elapsed + 0.0001f < duration ? elapsed / duration : 1f;
				if (t >= 1f) {
					Finish();
					return;
				}
			}
			if (kind == Kind.Shake) {
				float k = 1f - t;
				Put(new Vector3(a.x + Jitter(b.x * k), a.y + Jitter(b.y * k), a.z + Jitter(b.z * k)));
				return;
			}
			float e = sine ? -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f : t;
			Put(new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e));
		}

		static float Jitter(float amount) {
			return Random.Range(-amount, amount);
		}

		void Finish() {
			stopped = true;
			Put(kind == Kind.Shake ? a : b);
			try {
				if (onComplete != null)
					completeTarget.SendMessage(onComplete, completeParams);
			} finally {
				Destroy(this);
			}
		}

		void Put(Vector3 v) {
			switch (kind) {
			case Kind.Move:
				if (local)
					transform.localPosition = v;
				else
					transform.position = v;
				break;
			case Kind.Scale:
				transform.localScale = v;
				break;
			case Kind.Shake:
				transform.localEulerAngles = v;
				break;
			case Kind.Fade:
				if (image != null) {
					Color c = image.color;
					c.a = v.x;
					image.color = c;
				}
				if (text != null) {
					Color c = text.color;
					c.a = v.y;
					text.color = c;
				}
				if (sprite != null) {
					Color c = sprite.color;
					c.a = v.z;
					sprite.color = c;
				}
				break;
			}
		}
	}
}
