/*
 * The player's brick, carrying score text, a fill bar and a bonus state. Each frame it shows the
 * current score and destroys itself once it rises more than half its height above the top bound.
 * Outside a bonus it starts one when the hit pitch reaches the threshold, and it drains the fill
 * image. Destruction plays the finish sound, vibrates and switches the controller to FINISH after
 * 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Telretor;
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Platform;
using Telretor.Platform.Firebase;

namespace Telretor.Application.Entities
{
	public class Character : Brick
	{
		[Header ("Character references")]
		public Telretor.Entities.Text text;
		public Node node;

		public Audio audio;

		[HideInInspector]public bool bonus;
		[HideInInspector]public int count;

		protected override void OnCreate ()
		{
			base.OnCreate ();

			// Lane 2 is the middle of the lanes 0–4 that Control snaps to.
			x = 2;

			// At creation bonus is false, so this only sets count to -1 and skips the bounce,
			// sound and vibration.
			OnBonusFinish ();

			node.GetComponent <Image> ().fillAmount = 0;
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			Sound.Play (controller.environment.audio.finish, 1d, 1d);

			Vibration.Vibrate (Vibration.Style.Success);

			controller.Sequence (
				controller.Delay (0.5),
				controller.Finish (() => {
					controller.ChangeState (Controller.State.FINISH);
				})
			);
		}

		public virtual void OnBonusStart ()
		{
			bonus = true;
			count = 0;

			Sound.Play (audio.bonusStart, 1d, Math.Random (0.8, 1.6));

			// A bonus lowers the minimum scroll speed that Environment.UpdateGame uses.
			controller.environment.speedMin -= Parameters.GetFloat ("application_bricks_character_bonus_speed_decrease");
        }

        public virtual void OnBonusFinish ()
		{
			count = -1;

			if (bonus) {
            	// The character bounces 50 up and back down. The tween is named "tween.bonus" so
            	// that Control can stop it on a lane change.
            	Sequence (
					MoveBy (0.1, 0, 50).SetEase (Ease.InSine),
					MoveBy (0.2, 0, -50).SetEase (Ease.InSine),
					Name ("tween.bonus")
				);

				bonus = false;

				audio.hitState.Reset ();

                Sound.Play(audio.bonusFinish, 1d,  Math.Random (0.8, 1.6));

                Vibration.Vibrate(Vibration.Style.Success);
            }
		}

		protected override void Update ()
		{
			base.Update ();

			text.SetData (controller.counter.values.score.current);

			if (transform.position.y > controller.GetBoundsMax ().y + GetHeight () / 2) {
				Destroy ();
			}

			if (bonus == false) {
				// The threshold is 1 + 0.4*parameter, so a bonus count parameter of 2 needs a
				// pitch of 1.8.
				if (audio.hitState.pitch >= 1d + 0.4d * Parameters.GetDouble ("application_bricks_character_bonus_count")) {
					OnBonusStart ();
				}

				// The bar drains 0.4 per second, so a full bar empties in 2.5 s.
				node.GetComponent <Image> ().fillAmount -= 0.4f * Time.deltaTime;
			}
		}

		//Audio
		[System.Serializable]
		public struct Audio
		{
			public AudioSource hit;
			public AudioSource hitBonus;
			public AudioSource land;
			public AudioSource bonusStart;
            public AudioSource bonusFinish;

            public Telretor.Audio.State hitState;
		}
	}
}
