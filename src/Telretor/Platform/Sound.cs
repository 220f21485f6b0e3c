using UnityEngine;

namespace Telretor.Platform
{
	/// <summary>Plays sounds while the player has sound on; the choice is kept in Storage.</summary>
	public static class Sound
	{
		public enum State { on, off }

		public static State state => (State) Storage.GetInt ("sound.state");

		public static void ChangeState ()
		{
			Storage.SetInt ("sound.state", (int) (state == State.on ? State.off : State.on));
			Storage.Save ();
		}

		public static void Play (AudioSource source, double volume, double pitch = 1)
		{
			if (state == State.on) {
				source.volume = (float) volume;
				source.pitch = (float) pitch;
				source.Play ();
			}
		}
	}
}
