using System;

namespace Telretor.Audio
{
	/// <summary>A pitch that each Update raises by a step, from 1 until Reset.</summary>
	[Serializable]
	public class State
	{
		public float pitch = 1;

		public float Update (double step)
		{
			pitch += (float) step;
			return pitch;
		}

		public void Reset ()
		{
			pitch = 1;
		}
	}
}
