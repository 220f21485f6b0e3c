using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Screens;
using Telretor.Application.UI;

namespace Telretor.Application
{
	/// <summary>
	/// Holds the game's state and the scene's references. ChangeState hands the new state to
	/// Environment, and every frame Environment's update for the state runs.
	/// </summary>
	public class Controller : Node
	{
		public enum State { NONE, MENU, GAME, FINISH }

		[HideInInspector]public State state;

		[Header ("Controller references")]
		public Screens screens;
		public Generator generator;
		public Counter counter;
		public Environment environment;
		public Character character;
		public Share share;
		public Elements elements;
		public Cameras cameras;

		protected override void OnStart ()
		{
			base.OnStart ();

			ChangeState (State.MENU);
		}

		public virtual void ChangeState (State state)
		{
			this.state = state;

			switch (state) {
				case State.MENU:
					environment.OnMenu ();
					break;
				case State.GAME:
					environment.OnGame ();
					break;
				case State.FINISH:
					environment.OnFinish ();
					break;
			}
		}

		protected override void Update ()
		{
			base.Update ();

			switch (state) {
				case State.MENU:
					environment.UpdateMenu ();
					break;
				case State.GAME:
					environment.UpdateGame ();
					break;
				case State.FINISH:
					environment.UpdateFinish ();
					break;
			}
		}

		/// <summary>The lower left corner of the main camera's view, in world units.</summary>
		public Vector3 GetBoundsMin ()
		{
			return cameras.main.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (0, 0, 0));
		}

		/// <summary>The upper right corner of the main camera's view, in world units.</summary>
		public Vector3 GetBoundsMax ()
		{
			return cameras.main.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (UnityEngine.Screen.width, UnityEngine.Screen.height, 0));
		}

		public Vector3 GetMousePosition ()
		{
			return Input.mousePosition;
		}

		[Serializable]
		public struct Screens
		{
			public Menu menu;
			public Game game;
		}

		[Serializable]
		public class Elements
		{
			public Pool<Brick> brick;
			public Pool<Particle> brickParticle;
			public Pool<Particle> characterParticle;
			public Pool<Telretor.Entities.Text> text;

			public void Clear ()
			{
				brick.Clear ();
				brickParticle.Clear ();
				characterParticle.Clear ();
				text.Clear ();
			}
		}

		[Serializable]
		public struct Cameras
		{
			public GameObject main;
		}
	}
}
