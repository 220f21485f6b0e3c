/*
 * Wraps PlayerPrefs. A key never set reads as 0, the on state of Sound and Vibration.
 */
using UnityEngine;

namespace Telretor.Platform
{
	public static class Storage
	{
		public static int GetInt (string key)
		{
			return PlayerPrefs.GetInt (key);
		}

		public static void SetInt (string key, int value)
		{
			PlayerPrefs.SetInt (key, value);
		}

		public static void Save ()
		{
			PlayerPrefs.Save ();
		}
	}
}
