/*
 * A coloured grid element. On creation it becomes fully opaque, starts at x 0 and y 1, and takes
 * the first Index in the environment list. UpdateStates then applies that index's colour.
 */
using UnityEngine;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Entities;

namespace Telretor.Application.Entities
{
	public class Brick : Element
	{
		[HideInInspector]public Index index;

		[HideInInspector]public int x;
		[HideInInspector]public int y;

		protected override void OnCreate ()
		{
			base.OnCreate ();

			SetFade (1d);

			x = 0;
			y = 1;

			index = new Index (controller.environment.indexes [0].index, controller.environment.indexes [0].color);

			UpdateStates ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		public virtual void UpdateStates ()
		{
			SetColor (index.color);
		}
	}
}
