// Stand-in for the DOTween tweening library (DG.Tweening): tweens of float, Vector3 and Color values
// and sequences of them, with the eases and loops the game uses, advanced each frame by the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutSine, OutQuint }

	public enum LoopType { Restart, Yoyo, Incremental }

	public abstract class Tween
	{
		public object id;
		internal float duration;
		/// <summary>
		/// A tween whose ease is never set eases linearly in this stub. DOTween's default ease is
		/// OutQuad.
		/// </summary>
		internal Ease ease;
		internal bool killed, complete;
		int loops = 1, loop;
		LoopType loopType;
		float position;

		public Tween SetEase (Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>loops -1 repeats endlessly.</summary>
		public Tween SetLoops (int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public Tween SetId (object id)
		{
			this.id = id;
			return this;
		}

		public void Kill () => killed = true;

		/// <summary>False once killed, and once it has reached its end, before the callbacks there run.</summary>
		public bool IsActive () => !killed && !complete;

		internal void Update (float deltaTime)
		{
			position += deltaTime;
			while (position >= duration && (loops < 0 || loop < loops - 1) && !killed) {
				Render (duration, Backwards);
				position -= duration;
				loop++;
				Restart (loopType);
			}
			complete = loops >= 0 && position >= duration;
			if (!killed)
				Render (Math.Min (position, duration), Backwards);
		}

		bool Backwards => loopType == LoopType.Yoyo && loop % 2 == 1;

		internal abstract void Render (float position, bool backwards);

		internal abstract void Restart (LoopType loopType);
	}

	public class Tweener : Tween
	{
		internal Action start;
		internal Action<float> set;
		internal Action increment;
		bool started;

		internal override void Render (float position, bool backwards)
		{
			if (!started) {
				started = true;
				start ();
			}
			float t = duration > 0 ? position / duration : 1;
			if (backwards)
				t = 1 - t;
			set (ease switch {
				Ease.InSine => 1 - MathF.Cos (t * MathF.PI / 2),
				Ease.OutSine => MathF.Sin (t * MathF.PI / 2),
				Ease.OutQuint => 1 - MathF.Pow (1 - t, 5),
				_ => t
			});
		}

		internal override void Restart (LoopType loopType)
		{
			if (loopType == LoopType.Incremental)
				increment ();
		}
	}

	public class Sequence : Tween
	{
		class Step
		{
			public float time;
			public Tween tween;
			public Action callback;
			public bool done;
		}

		readonly List<Step> steps = new List<Step> ();

		/// <summary>From now on the tween is driven by this sequence alone.</summary>
		public Sequence Append (Tween tween)
		{
			DOTween.tweens.Remove (tween);
			steps.Add (new Step { time = duration, tween = tween });
			duration += tween.duration;
			return this;
		}

		public Sequence AppendInterval (float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback (Action callback) => InsertCallback (duration, callback);

		public Sequence InsertCallback (float time, Action callback)
		{
			steps.Add (new Step { time = time, callback = callback });
			duration = Math.Max (duration, time);
			return this;
		}

		internal override void Render (float position, bool backwards)
		{
			float time = backwards ? duration - position : position;
			foreach (Step step in backwards ? Enumerable.Reverse (steps) : steps) {
				float end = step.time + (step.tween?.duration ?? 0);
				if (step.done || (backwards ? end < time : step.time > time))
					continue;
				step.done = backwards ? time <= step.time : time >= end;
				if (step.tween != null)
					step.tween.Render (Math.Clamp (time - step.time, 0, step.tween.duration), false);
				else
					step.callback ();
				if (killed)
					return;
			}
		}

		internal override void Restart (LoopType loopType)
		{
			foreach (Step step in steps) {
				step.done = false;
				step.tween?.Restart (loopType);
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween> ();

		public static Tweener To (Func<float> getter, Action<float> setter, float end, float duration) =>
			To (getter, setter, end, duration, (a, b, t) => a + (b - a) * t);

		public static Tweener To (Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
			To (getter, setter, end, duration, (a, b, t) => new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));

		public static Tweener To (Func<Color> getter, Action<Color> setter, Color end, float duration) =>
			To (getter, setter, end, duration, (a, b, t) => new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));

		public static Tweener To (Action<float> setter, float start, float end, float duration) => To (() => start, setter, end, duration);

		// The start value is read when the tween starts, so tweens in a row go on from each other.
		static Tweener To<T> (Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
		{
			T start = default;
			var tween = new Tweener { duration = duration };
			tween.start = () => start = getter ();
			tween.set = t => setter (lerp (start, end, t));
			tween.increment = () => (start, end) = (end, lerp (start, end, 2));
			tweens.Add (tween);
			return tween;
		}

		public static Sequence Sequence ()
		{
			var sequence = new Sequence ();
			tweens.Add (sequence);
			return sequence;
		}

		/// <summary>Advances every playing tween: the player loop calls it once a frame.</summary>
		public static void Update (float deltaTime)
		{
			foreach (Tween tween in tweens.ToList ())
				if (!tween.killed)
					tween.Update (deltaTime);
			tweens.RemoveAll (tween => !tween.IsActive ());
		}

		public static void Clear () => tweens.Clear ();
	}
}
