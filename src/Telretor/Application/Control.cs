/*
 * Turns pointer input in the GAME state into lane changes for the character. Pointer down marks
 * the control active and snaps at once, and each move runs the same snapping again. Pointer up
 * clears the flag and fades out the element node. Snapping maps the pointer's world x onto one of
 * five lanes across the design width. A successful change moves the character and calls the
 * generator when the move ends, and the first such move also removes the tutorial and spine nodes.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Application.Entities;

namespace Telretor.Application
{
	public class Control : Entity
	{
		[Header("Control references")]
		public Node element;

		protected bool active;

		public virtual void OnPointerDown ()
		{
			switch (controller.state) {
				case Controller.State.GAME:
					active = true;
					OnPointerUpdate (1d);
					break;
			}
		}

		public virtual void OnPointerUp ()
		{
			switch (controller.state) {
				case Controller.State.GAME:
					if (active) {
						active = false;
						// Only a release that follows an active press fades the element, and the
						// node is destroyed when the fade ends.
						element.Sequence (
							element.Fade (0.2),
							element.Finish (() => {
								element.Destroy ();
							})
						);
					}
					break;
			}
		}

		public virtual void OnPointerMove ()
		{
			OnPointerUpdate (1d);
		}

		public virtual void OnPointerUpdate (double sensitivity)
		{
			switch (controller.state) {
				case Controller.State.GAME:
					if (active && !controller.character.bonus) {
						// Dividing by the container scale puts the pointer x in the same unscaled
						// units as the lane centres computed below.
						double positionX = controller.cameras.main.GetComponent <Camera> ().ScreenToWorldPoint (controller.GetMousePosition ()).x / controller.environment.elements.GetScale () * sensitivity;
						
						bool allow = false;
						int index = 0;

						// Lane centres are laneWidth*i - halfLaneWidth - designWidth/2. For a
						// design width of 1000, lane 1 is 200-100-500 = -400 and lane 5 is 400. If
						// windows overlap, a later lane overwrites index.
						for (int i = 1; i < 6; i++) {
							var laneWidth = Settings.GetDesignResolutionWidth () / 5f;
							var halfLaneWidth = laneWidth / 2;

							// This is half of elementsWidth, so a snap happens only within that
							// distance of a lane centre.
							int width = controller.generator.elementsWidth / 2;

							var position = laneWidth * i;
							float value = position - halfLaneWidth - Settings.GetDesignResolutionWidth () / 2;

							bool falling = false;

							foreach (var brick in controller.elements.brick.GetElements ()) {
								if (brick.states.create && brick.y == controller.character.y + 1) {
									if (controller.character.GetPositionX () > brick.GetPositionX () - controller.generator.elementsWidth / 2
										&& controller.character.GetPositionX () < brick.GetPositionX () + controller.generator.elementsWidth / 2
										&& brick.index.index == controller.character.index.index) {
										falling = true;
									}
								}
							}
								
							// When a live brick in the row below overlaps the character in the
							// same index, the window shrinks by a quarter of elementsWidth. A drag
							// then has to land closer to a lane centre.
							if (falling) {
								width -= controller.generator.elementsWidth / 4;
							}

							if (positionX > value - width && positionX < value + width) {
								positionX = value;
								index = i - 1;
								allow = true;
							}
						}

						// Moving needs both a snap and a different lane. Running action, sleep and
						// bonus tweens are stopped so that only the new move drives the character.
						if (allow && controller.character.x != index) {
							controller.character.x = index;
							controller.character.StopTween ("tween.action");
							controller.character.StopTween ("tween.sleep");

							controller.character.StopTween ("tween.bonus");

							// The vertical target is elementsHeight*(2 - y). The move is named
							// "tween.sleep" so that the next lane change can stop it.
							controller.character.Sequence (
								controller.character.Move (0.1, positionX, controller.generator.elementsHeight * (-controller.character.y + 2)).SetEase (Ease.OutQuint),
								controller.character.Name ("tween.sleep"),
								controller.character.Finish (() => {
									controller.generator.OnAction ();
								})
							);

							// The tutorial goes from 0 to 1 only once, and Environment.UpdateGame
							// starts scrolling only when it is 1.
							if (controller.generator.tutorial == 0) {
								controller.generator.tutorial = 1;

								controller.environment.tutorial.Sequence (
									controller.environment.tutorial.Fade (0.1),
									controller.environment.tutorial.Finish (() => {
										controller.environment.tutorial.Destroy ();
									})
								);

								controller.environment.spine.Sequence (
									controller.environment.spine.Fade (0.1),
									controller.environment.spine.Finish (() => {
										controller.environment.spine.Destroy ();
									})
								);
							}
						}
					}
					break;
			}
		}
	}
}
