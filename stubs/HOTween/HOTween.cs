// Stand-in for HOTween (a tween library no registry serves): real tweens of Vector3 properties and
// fields, eased with the named curves and stepped each frame by an updater object of its own.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Plugins { }

namespace Holoville.HOTween.Core {
	public class TweenDelegate {
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent e);
	}
}

namespace Holoville.HOTween {
	/// <summary>
	/// Only four curves; HOTween's own EaseType has many more, such as the sine, cubic and elastic
	/// ones.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad, EaseInBounce, EaseOutBounce }

	public class TweenEvent {
		public object[] parms;
	}

	public class TweenParms {
		internal readonly List<Tuple<string, Vector3, bool>> props = new List<Tuple<string, Vector3, bool>>();
		internal float delay;
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete, onUpdate;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] parms;

		/// <summary>
		/// Every end value is cast to Vector3, so a float or Color end value throws
		/// InvalidCastException here, whereas HOTween tweens those types too.
		/// </summary>
		public TweenParms Prop(string propName, object endValue, bool isRelative = false) { props.Add(Tuple.Create(propName, (Vector3)endValue, isRelative)); return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms callback, params object[] callbackParms) { onCompleteWParms = callback; parms = callbackParms; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback callback) { onUpdate = callback; return this; }
	}

	/// <summary>
	/// This Tweener has none of the library's Play, Pause or Kill controls; a tween runs until it
	/// is done or its target is destroyed.
	/// </summary>
	public class Tweener {
		internal object target;
		internal float duration, elapsed;
		internal TweenParms p;
		internal MemberInfo[] members;
		internal Vector3[] from, to;

		Vector3 Get(int i) { PropertyInfo pi = members[i] as PropertyInfo; return (Vector3)(pi != null ? pi.GetValue(target) : ((FieldInfo)members[i]).GetValue(target)); }

		void Set(int i, Vector3 v) {
			PropertyInfo pi = members[i] as PropertyInfo;
			if (pi != null) pi.SetValue(target, v); else ((FieldInfo)members[i]).SetValue(target, v);
		}

		// Returns true when done. Start values are taken when the delay has passed.
		internal bool Step(float dt) {
			elapsed += dt;
			if (elapsed < p.delay) return false;
			if (from == null) {
				members = new MemberInfo[p.props.Count];
				from = new Vector3[members.Length];
				to = new Vector3[members.Length];
				for (int i = 0; i < members.Length; i++) {
					Tuple<string, Vector3, bool> prop = p.props[i];
					members[i] = (MemberInfo)target.GetType().GetProperty(prop.Item1) ?? target.GetType().GetField(prop.Item1);
					from[i] = Get(i);
					to[i] = prop.Item3 ? from[i] + prop.Item2 : prop.Item2;
				}
			}
			float k = duration <= 0f ? 1f : Math.Min(1f, (elapsed - p.delay) / duration), e = HOTween.Ease(p.ease, k);
			for (int i = 0; i < members.Length; i++) Set(i, from[i] + (to[i] - from[i]) * e);
			if (p.onUpdate != null) p.onUpdate();
			return k >= 1f;
		}
	}

	public static class HOTween {
		static readonly List<Tweener> tweens = new List<Tweener>();
		static Updater updater;

		public static Tweener To(object target, float duration, TweenParms parms) {
			if (updater == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<Updater>();
			}
			Tweener t = new Tweener { target = target, duration = duration, p = parms };
			tweens.Add(t);
			return t;
		}

		internal static float Ease(EaseType ease, float t) {
			switch (ease) {
				case EaseType.Linear: return t;
				case EaseType.EaseInBounce: return 1f - OutBounce(1f - t);
				case EaseType.EaseOutBounce: return OutBounce(t);
				default: return -t * (t - 2f);
			}
		}

		static float OutBounce(float t) {
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}

		// A tween whose target was destroyed is dropped without its callbacks.
		internal static void Step(float dt) {
			foreach (Tweener t in tweens.ToArray()) {
				UnityEngine.Object o = t.target as UnityEngine.Object;
				if (!ReferenceEquals(o, null) && o == null) { tweens.Remove(t); continue; }
				if (!t.Step(dt)) continue;
				tweens.Remove(t);
				if (t.p.onComplete != null) t.p.onComplete();
				if (t.p.onCompleteWParms != null) t.p.onCompleteWParms(new TweenEvent { parms = t.p.parms });
			}
		}

		class Updater : MonoBehaviour {
			void Update() { Step(Time.deltaTime); }
		}
	}
}
