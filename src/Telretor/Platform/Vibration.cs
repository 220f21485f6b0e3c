using UnityEngine;

namespace Telretor.Platform
{
	/// <summary>Vibrates while the player has vibration on and the device can; the choice is kept in Storage.</summary>
	public static class Vibration
	{
		public enum State { on, off }

		public enum Style { soft, Success }

		public static State state => (State) Storage.GetInt ("vibration.state");

		public static void ChangeState ()
		{
			Storage.SetInt ("vibration.state", (int) (state == State.on ? State.off : State.on));
			Storage.Save ();
		}

		public static bool Support ()
		{
			return SystemInfo.supportsVibration;
		}

		/// <summary>Handheld has one vibration, which every style gives.</summary>
		public static void Vibrate (Style style = Style.soft)
		{
			if (state == State.on && Support ()) {
				Handheld.Vibrate ();
			}
		}
	}
}
