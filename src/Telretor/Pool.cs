using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor
{
	/// <summary>
	/// Instances of a prefab: Create reuses one that is not created before it clones the prefab
	/// under parent.
	/// </summary>
	[Serializable]
	public class Pool<T> where T : Node
	{
		public T prefab;
		public Transform parent;

		readonly List<T> elements = new List<T> ();

		public T Create ()
		{
			T element = elements.Find (item => !item.states.create);
			if (element == null) {
				element = UnityEngine.Object.Instantiate (prefab, parent);
				elements.Add (element);
			}
			element.Create ();
			return element;
		}

		/// <summary>Every instance, created or not.</summary>
		public List<T> GetElements ()
		{
			return elements;
		}

		public int Count ()
		{
			return elements.Count (element => element.states.create);
		}

		public void Clear ()
		{
			elements.ForEach (element => element.Destroy ());
		}
	}
}
