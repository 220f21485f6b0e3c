/*
 * Runs the MENU, GAME and FINISH phases by showing the right screen and forwarding each phase and
 * per-frame update to the generator and then the counter. On start it shrinks the elements
 * container to fit the screen. During GAME it loads speed parameters and clears the elements. Once
 * the tutorial is 1 and the character exists, it scrolls the container at a speed that grows
 * toward speedMax.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Screens;
using Telretor.Platform;
using Telretor.Platform.Firebase;

namespace Telretor.Application
{
	public class Environment : Entity
	{
		[Header ("Environment references")]
		public Node elements;
		public Node tutorial;
		public Node spine;

		public Audio audio;

		[Header ("Environment settings")]
		public List<Index> indexes;

		[HideInInspector]public float speedMin;
		[HideInInspector]public float speedMax;
		[HideInInspector]public float speedUpdate;

		protected override void OnStart ()
		{
			base.OnStart ();

			UpdateElements ();
		}

		public virtual void OnMenu ()
		{
			controller.screens.menu.ChangeState (Menu.State.MENU);
			controller.screens.menu.Show ();

			controller.generator.OnMenu ();
			controller.counter.OnMenu ();
		}

		public virtual void OnGame ()
		{
			speedMin = Parameters.GetFloat ("application_bricks_environment_speed_min");
			speedMax = Parameters.GetFloat ("application_bricks_environment_speed_max");
			speedUpdate = Parameters.GetFloat ("application_bricks_environment_speed_update");

			// The container is cleared before the generator's OnGame, so generation starts with no
			// elements left from the previous round.
			controller.elements.Clear ();

			controller.screens.game.Show ();

			controller.generator.OnGame ();
			controller.counter.OnGame ();
		}

		public virtual void OnFinish ()
		{
			controller.elements.Clear ();

			controller.screens.menu.ChangeState (Menu.State.FINISH);
			controller.screens.menu.Show ();

			controller.generator.OnFinish ();
			controller.counter.OnFinish ();
		}

		protected virtual void UpdateElements ()
		{
			// The value is (designHeight/screenHeight)*(screenWidth/designWidth), and it is
			// applied only when it is at most 1, so the container can shrink but never grows.
			float value =  Settings.GetDesignResolutionHeight () / UnityEngine.Screen.height * (UnityEngine.Screen.width / Settings.GetDesignResolutionWidth ());
			if (value <= 1) {
				elements.SetScale (value);
			}
		}

		public virtual void UpdateMenu ()
		{
			controller.generator.UpdateMenu ();
			controller.counter.UpdateMenu ();
		}	

		public virtual void UpdateFinish ()
		{
			controller.generator.UpdateFinish ();
			controller.counter.UpdateFinish ();
		}

		public virtual void UpdateGame ()
		{
			controller.generator.UpdateGame ();
			controller.counter.UpdateGame ();

			if (controller.generator.tutorial == 1 && controller.character.states.create == true) {
				// The y position rises by speedMin per second. Math.Max keeps it no lower than a
				// limit derived from the character's position and height, so a character moving up
				// pulls the container along.
				elements.SetPosition (elements.GetPositionX (), 
					Math.Max (elements.GetPositionY () + speedMin * Time.deltaTime, -(controller.character.GetPositionY () + controller.character.GetHeight () * 2 - 100) * elements.GetScale ()));

				// speedMin grows by speedUpdate per second, with speedMax passed to Math.Range as
				// the upper bound.
				speedMin = Math.Range (speedMin + speedUpdate * Time.deltaTime, speedMin, speedMax);
			}
		}

		protected override void Update ()
		{
			base.Update ();
		}

		//Audio
		[System.Serializable]
		public struct Audio
		{
			public AudioSource finish;
		}
	}
}
