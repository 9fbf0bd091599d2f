// Stand-in for DOTween (DG.Tweening): a small working replacement of the calls the game makes - tweens that really
// interpolate over the engine's (scaled) time with the named Ease curves, delays and callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T v);
	public enum Ease { Linear, InSine, OutSine, OutQuad, OutBack }

	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool started, killed;
		internal TweenCallback onStart, onUpdate, onComplete;
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete) { if (!started) { started = true; Begin(); } Apply(1); onComplete?.Invoke(); }
			killed = true;
		}
		protected abstract void Begin();
		protected abstract void Apply(float eased);

		internal void Step(float dt)
		{
			if (killed) return;
			if (target is UnityEngine.Object o && o == null) { killed = true; return; }
			elapsed += dt;
			if (elapsed < delay) return;
			if (!started) { started = true; Begin(); onStart?.Invoke(); }
			float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
			Apply(Evaluate(ease, t));
			onUpdate?.Invoke();
			if (t < 1) return;
			killed = true;
			onComplete?.Invoke();
		}

		internal static float Evaluate(Ease e, float t)
		{
			const float s = 1.70158f;
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
				case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
				default: return -t * (t - 2);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action begin;
		readonly Action<float> apply;
		internal Tweener(Action begin, Action<float> apply) { this.begin = begin; this.apply = apply; }
		protected override void Begin() => begin?.Invoke();
		protected override void Apply(float e) => apply(e);
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		internal static T Add<T>(T t, object target, float duration) where T : Tween
		{
			t.target = target; t.duration = duration;
			tweens.Add(t);
			return t;
		}
		/// <summary>Stand-in only: the engine's frame loop ticks every tween.</summary>
		public static void Update()
		{
			foreach (var t in tweens.ToList()) t.Step(Time.deltaTime);
			tweens.RemoveAll(t => t.killed);
		}
		public static void Clear() => tweens.Clear();

		internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float d)
		{
			float from = 0;
			return Add(new Tweener(() => from = get(), e => set(Mathf.LerpUnclamped(from, end, e))), target, d);
		}
		internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
		{
			Vector3 from = default;
			return Add(new Tweener(() => from = get(), e => set(Vector3.LerpUnclamped(from, end, e))), target, d);
		}
		internal static Tweener Colour(object target, Func<Color> get, Action<Color> set, Color end, float d)
		{
			Color from = default;
			return Add(new Tweener(() => from = get(), e => set(new Color(Mathf.LerpUnclamped(from.r, end.r, e), Mathf.LerpUnclamped(from.g, end.g, e), Mathf.LerpUnclamped(from.b, end.b, e), Mathf.LerpUnclamped(from.a, end.a, e)))), target, d);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float end, float d) => Float(null, () => getter(), v => setter(v), end, d);
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = d; return t; }
		public static T SetEase<T>(this T t, Ease e) where T : Tween { t.ease = e; return t; }
		public static T OnStart<T>(this T t, TweenCallback cb) where T : Tween { t.onStart = cb; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback cb) where T : Tween { t.onUpdate = cb; return t; }
		public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// Here and in the other shortcuts, this stub ignores snapping. In DOTween, snapping set to
		/// true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 to, float d, bool snapping = false) => DOTween.Vector(t, () => t.position, v => t.position = v, to, d);
		public static Tweener DOMoveX(this Transform t, float to, float d, bool snapping = false) => DOTween.Float(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), to, d);
		public static Tweener DOLocalMove(this Transform t, Vector3 to, float d, bool snapping = false) => DOTween.Vector(t, () => t.localPosition, v => t.localPosition = v, to, d);
		public static Tweener DOLocalMoveX(this Transform t, float to, float d, bool snapping = false) => DOTween.Float(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), to, d);
		public static Tweener DOLocalMoveY(this Transform t, float to, float d, bool snapping = false) => DOTween.Float(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), to, d);
		public static Tweener DOScale(this Transform t, float to, float d) => DOTween.Vector(t, () => t.localScale, v => t.localScale = v, Vector3.one * to, d);
		public static Tweener DOLocalRotate(this Transform t, Vector3 to, float d) => DORot(t, () => t.localEulerAngles, v => t.localEulerAngles = v, to, d);
		static Tweener DORot(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 to, float d)
		{
			Vector3 from = default, delta = default;
			return DOTween.Add(new Tweener(() => { from = get(); delta = new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z)); },
				e => set(from + delta * e)), t, d);
		}
		public static Tweener DOShakePosition(this Transform t, float d, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
			DOShakePosition(t, d, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
		/// <summary>
		/// In this stub, vibrato, randomness and snapping are ignored, and a fresh random offset is
		/// drawn on every step. In DOTween, vibrato sets how much the target vibrates and
		/// randomness sets how far the direction of each shake may vary.
		/// </summary>
		public static Tweener DOShakePosition(this Transform t, float d, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			Vector3 origin = default;
			return DOTween.Add(new Tweener(() => origin = t.localPosition, e =>
			{
				if (e >= 1) { t.localPosition = origin; return; }
				float amp = fadeOut ? 1 - e : 1;
				t.localPosition = origin + new Vector3(UnityEngine.Random.Range(-amp, amp) * strength.x, UnityEngine.Random.Range(-amp, amp) * strength.y, UnityEngine.Random.Range(-amp, amp) * strength.z);
			}), t, d).SetEase(Ease.Linear);
		}
		public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float d, bool snapping = false) => DOTween.Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, to, d);
		public static Tweener DOFade(this CanvasGroup g, float to, float d) => DOTween.Float(g, () => g.alpha, v => g.alpha = v, to, d);
		public static Tweener DOFade(this Graphic g, float to, float d) => DOTween.Float(g, () => g.color.a, v => g.color = new Color(g.color.r, g.color.g, g.color.b, v), to, d);
		public static Tweener DOFade(this SpriteRenderer s, float to, float d) => DOTween.Float(s, () => s.color.a, v => s.color = new Color(s.color.r, s.color.g, s.color.b, v), to, d);
		public static Tweener DOColor(this Graphic g, Color to, float d) => DOTween.Colour(g, () => g.color, v => g.color = v, to, d);
		public static Tweener DOFillAmount(this Image i, float to, float d) => DOTween.Float(i, () => i.fillAmount, v => i.fillAmount = Mathf.Clamp01(v), to, d);
		public static Tweener DOValue(this Slider s, float to, float d, bool snapping = false) => DOTween.Float(s, () => s.value, v => s.value = v, to, d);
	}
}
