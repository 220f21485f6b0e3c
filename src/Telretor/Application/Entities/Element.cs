/*
 * Reparents gameplay objects under the environment's elements container on creation, so they
 * follow its scroll and scale.
 */
using UnityEngine;
using Telretor;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	public class Element : Entity
	{
		protected override void OnCreate ()
		{
			base.OnCreate ();

			SetParent (controller.environment.elements);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		protected override void Update ()
		{
			base.Update ();
		}
	}
}
