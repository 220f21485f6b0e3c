// Stand-in for Unity's UI graphics, events and pointer interfaces (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): they hold what the game sets on them; the renderer is not rebuilt, so
// nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color (1, 1, 1);
		internal bool visible;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount { get => fill; set => fill = Math.Clamp (value, 0, 1); }
	}

	public class Text : Graphic
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action> ();

		public void AddListener (Action listener) => listeners.Add (listener);

		public void Invoke () => listeners.ForEach (listener => listener ());
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick (PointerEventData eventData);
	}
}
