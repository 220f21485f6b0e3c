using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Telretor.Entities
{
	/// <summary>
	/// Scales to scale.onPointerDown while pressed and back to scale.onPointerUp on release (a scale
	/// of 0 leaves it as it is); a click invokes onClick.
	/// </summary>
	public class Button : Node, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		public Scales scale;
		public UnityEvent onClick = new UnityEvent ();

		public void OnPointerDown (PointerEventData eventData)
		{
			OnPointerDownScale ();
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			OnPointerUpScale ();
		}

		public void OnPointerClick (PointerEventData eventData)
		{
			OnPointerClick ();
		}

		protected virtual void OnPointerDownScale ()
		{
			ScaleTo (scale.onPointerDown);
		}

		protected virtual void OnPointerUpScale ()
		{
			ScaleTo (scale.onPointerUp);
		}

		protected virtual void OnPointerClick ()
		{
			onClick.Invoke ();
		}

		void ScaleTo (Step step)
		{
			if (step.scale != 0) {
				StopTween ("tween.button.scale");
				Sequence (Scale (step.time, step.scale), Name ("tween.button.scale"));
			}
		}

		[Serializable]
		public struct Scales
		{
			public Step onPointerDown;
			public Step onPointerUp;
		}

		[Serializable]
		public struct Step
		{
			public float scale;
			public float time;
		}
	}
}
