/*
 * Base component for scene objects. It combines a visibility flag, setters on the local transform
 * and its Graphic, and tweens made with DOTween. Create and Destroy change the GameObject's active
 * state and call OnCreate or OnDestroy only when states.create actually flips, unless forced.
 * Destroy also kills this node's sequences. The tween makers return single tweens or
 * Action<Sequence> steps. Sequence combines them and keeps each result in a per-node list, which
 * StopTween, StopTweens and GetTween search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Telretor
{
	/// <summary>
	/// Base of the game's scene objects. Create and Destroy show and hide it in place; the setters
	/// act on the local transform and on its Graphic; the steps (Move, Fade, Delay, Finish…) are
	/// played in order by Sequence.
	/// </summary>
	public class Node : MonoBehaviour
	{
		/// <summary>
		/// create is true from Create until Destroy. Pool reuses instances whose create is false.
		/// </summary>
		[HideInInspector]public States states;

		/// <summary>
		/// Holds sequences started through Sequence on this node. Finished or killed ones are
		/// removed only when the next Sequence call runs.
		/// </summary>
		readonly List<Sequence> sequences = new List<Sequence> ();

		public void Create (bool force = false)
		{
			// Creating an already created node does nothing. Force reactivates it and runs
			// OnCreate again.
			if (!states.create || force) {
				gameObject.SetActive (true);
				states.create = true;
				OnCreate ();
			}
		}

		public void Destroy (bool force = false)
		{
			if (states.create || force) {
				states.create = false;
				// Tweens are killed first, so a running move or fade stops changing the node.
				// Deactivation comes last, so OnDestroy runs while the object is still active.
				StopTweens ();
				OnDestroy ();
				gameObject.SetActive (false);
			}
		}

		protected virtual void OnCreate ()
		{
		}

		protected virtual void OnDestroy ()
		{
		}

		protected virtual void OnStart ()
		{
		}

		protected virtual void Update ()
		{
		}

		protected virtual void OnEnable ()
		{
		}

		protected virtual void OnDisable ()
		{
		}

		protected virtual void OnBecameVisible ()
		{
		}

		protected virtual void OnBecameInvisible ()
		{
		}

		/// <summary>
		/// Unity calls Start. It forwards to OnStart, which subclasses override.
		/// </summary>
		void Start ()
		{
			OnStart ();
		}

		public void SetPosition (double x, double y, double z = 0)
		{
			transform.localPosition = new Vector3 ((float) x, (float) y, (float) z);
		}

		public void SetPosition (Vector3 position)
		{
			transform.localPosition = position;
		}

		public void SetPositionX (double x)
		{
			// Keeps y and z. SetPositionY likewise keeps x and z.
			SetPosition (x, GetPositionY (), GetPosition ().z);
		}

		public void SetPositionY (double y)
		{
			SetPosition (GetPositionX (), y, GetPosition ().z);
		}

		public Vector3 GetPosition ()
		{
			return transform.localPosition;
		}

		public float GetPositionX ()
		{
			return transform.localPosition.x;
		}

		public float GetPositionY ()
		{
			return transform.localPosition.y;
		}

		public void SetScale (double scale)
		{
			transform.localScale = new Vector3 ((float) scale, (float) scale, (float) scale);
		}

		public void SetScaleX (double x)
		{
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3 ((float) x, scale.y, scale.z);
		}

		public void SetScaleY (double y)
		{
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3 (scale.x, (float) y, scale.z);
		}

		public float GetScale ()
		{
			// Only x is reported. After SetScaleY changes y alone, the result differs from y.
			return transform.localScale.x;
		}

		public void SetRotation (double z)
		{
			// Sets x and y rotation to 0 and keeps only z.
			transform.localEulerAngles = new Vector3 (0, 0, (float) z);
		}

		public void SetParent (Node parent)
		{
			transform.SetParent (parent.transform);
		}

		public float GetWidth ()
		{
			// sizeDelta equals the rect's size only when its anchors meet at one point.
			return GetComponent<RectTransform> ().sizeDelta.x;
		}

		public float GetHeight ()
		{
			return GetComponent<RectTransform> ().sizeDelta.y;
		}

		public void SetColor (Color color)
		{
			// The Graphic is the Image or UI Text that Make adds.
			GetComponent<Graphic> ().color = color;
		}

		public void SetColor (double r, double g, double b, double a)
		{
			SetColor (new Color ((float) r, (float) g, (float) b, (float) a));
		}

		public Color GetColor ()
		{
			return GetComponent<Graphic> ().color;
		}

		public void SetFade (double alpha)
		{
			Color color = GetColor ();
			color.a = (float) alpha;
			SetColor (color);
		}

		public void ChangeSprite (Sprite sprite)
		{
			GetComponent<Image> ().sprite = sprite;
		}

		public Tweener Move (double time, double x, double y, double z = 0)
		{
			return DOTween.To (GetPosition, SetPosition, new Vector3 ((float) x, (float) y, (float) z), (float) time);
		}

		public Tweener MoveBy (double time, double x, double y)
		{
			// The getter records the position when the tween starts and returns 0. t then runs
			// from 0 to 1 on top of that start. For example, from (100, 0), MoveBy(0.5, 50, -20)
			// is at (125, -10) halfway, and z is kept.
			Vector3 start = default;
			return DOTween.To (() => {
				start = GetPosition ();
				return 0f;
			}, t => SetPosition (start.x + x * t, start.y + y * t, start.z), 1f, (float) time);
		}

		public Tweener Fade (double time, double alpha = 0)
		{
			// Changes only the alpha and keeps r, g and b.
			return DOTween.To (() => GetColor ().a, a => SetFade (a), (float) alpha, (float) time);
		}

		public Tweener Scale (double time, double scale)
		{
			return Scale (time, scale, scale, scale);
		}

		public Tweener Scale (double time, double x, double y, double z)
		{
			return DOTween.To (() => transform.localScale, scale => transform.localScale = scale, new Vector3 ((float) x, (float) y, (float) z), (float) time);
		}

		public Tweener Color (double time, double r, double g, double b, double a)
		{
			return Color (time, new Color ((float) r, (float) g, (float) b, (float) a));
		}

		public Tweener Color (double time, Color color)
		{
			return DOTween.To (GetColor, SetColor, color, (float) time);
		}

		public Tweener Rotate (double time, double z)
		{
			// localEulerAngles.z lies in the range 0 to 360. Rotating from 350 to 10 therefore
			// turns back through 180, not forward through 0.
			return DOTween.To (() => transform.localEulerAngles.z, angle => SetRotation (angle), (float) z, (float) time);
		}

		public Action<Sequence> Delay (double time)
		{
			// The gap follows whatever the parts before it appended.
			return sequence => sequence.AppendInterval ((float) time);
		}

		public Action<Sequence> Finish (Action action)
		{
			return sequence => sequence.AppendCallback (action);
		}

		/// <summary>The action runs time seconds after the sequence starts.</summary>
		public Action<Sequence> Starts (double time, Action action)
		{
			// The time counts from the sequence's start, whatever the step's place in parts. A
			// time past the end lengthens the sequence.
			return sequence => sequence.InsertCallback ((float) time, action);
		}

		public Action<Sequence> Name (string name)
		{
			return sequence => sequence.SetId (name);
		}

		/// <summary>Repeats the sequence endlessly.</summary>
		public Action<Sequence> Loops (LoopType type = LoopType.Restart)
		{
			return sequence => sequence.SetLoops (-1, type);
		}

		/// <summary>Plays the parts (the tweens and steps above) in order on this node, from now.</summary>
		public Sequence Sequence (params object[] parts)
		{
			Sequence sequence = DOTween.Sequence ();
			// Tweens are appended in the given order. Any other part must be an Action<Sequence>,
			// or the cast throws. For example, Sequence(Fade(0.2, 0), Finish(hide)) runs hide at
			// 0.2 s.
			foreach (object part in parts) {
				if (part is Tween tween) {
					sequence.Append (tween);
				} else {
					((Action<Sequence>) part) (sequence);
				}
			}
			// Pruning here keeps the list from growing with finished sequences.
			sequences.RemoveAll (running => !running.IsActive ());
			sequences.Add (sequence);
			return sequence;
		}

		/// <summary>Sequence already plays each of them from now, so they run side by side.</summary>
		public void Spawn (params Sequence[] parts)
		{
		}

		public void StopTween (string name)
		{
			// Matches by the id that Name set, so unnamed sequences are never stopped here.
			sequences.FindAll (sequence => name.Equals (sequence.id)).ForEach (sequence => sequence.Kill ());
		}

		public void StopTweens ()
		{
			// Kills every kept sequence of any name. The list itself is emptied only by later
			// pruning.
			sequences.ForEach (sequence => sequence.Kill ());
		}

		/// <summary>A sequence of that name that has not reached its end, or null.</summary>
		public Sequence GetTween (string name)
		{
			// Finished or killed sequences with that name are skipped.
			return sequences.Find (sequence => sequence.IsActive () && name.Equals (sequence.id));
		}

		[Serializable]
		public struct States
		{
			public bool create;
		}
	}
}
