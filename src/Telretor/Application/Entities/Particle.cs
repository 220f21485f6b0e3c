/*
 * A background particle whose scale, opacity, drift direction and speed are drawn from the
 * inspector ranges. It spawns 200 units below the lower bound and is destroyed once it leaves the
 * view.
 */
using UnityEngine;
using DG.Tweening;
using Telretor;

namespace Telretor.Application.Entities
{
	public class Particle : Entity
	{
		[Header ("Particle settings")]
		public float minVectorX;
		public float maxVectorX;
		public float minVectorY;
		public float maxVectorY;
		public float minScale;
		public float maxScale;
		public float minFade;
		public float maxFade;
		public float minSpeed;
		public float maxSpeed;

		protected override void OnCreate ()
		{
			base.OnCreate ();

			float speed = Math.Random (minSpeed, maxSpeed);

			float scale = Math.Random (minScale, maxScale);
			float fade = Math.Random (minFade, maxFade);

			Vector2 vector = new Vector2 (Math.Random (minVectorX, maxVectorX), Math.Random (minVectorY, maxVectorY));

			SetScale (scale);
			SetFade (fade);

			SetPosition (0, controller.GetBoundsMin ().y - 200);

			// Two sequences run together. The incremental loop adds the same offset every second,
			// and the yoyo loop fades to 1 and back.
			Spawn (
				Sequence (
					MoveBy (1, vector.x * speed, vector.y * speed),
					Loops (LoopType.Incremental)
				),

				Sequence (
					Fade (1, 1),
					Loops (LoopType.Yoyo)
				)
			);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		protected override void OnBecameInvisible ()
		{
			// The states.create guard limits destruction to a particle whose creation has
			// happened.
			if (states.create == true) {
				Destroy ();
			}
		}

		protected override void OnBecameVisible ()
		{
			
		}
	}
}
