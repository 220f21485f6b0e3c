// Stand-in for remote config (Telretor.Platform.Firebase.Parameters): none can be had here, so it
// serves the game's parameters with fixed values.
using System.Collections.Generic;

namespace Telretor.Platform.Firebase
{
	public static class Parameters
	{
		static readonly Dictionary<string, double> values = new Dictionary<string, double> {
			["application_bricks_environment_speed_min"] = 100,
			["application_bricks_environment_speed_max"] = 400,
			["application_bricks_environment_speed_update"] = 2,
			["application_bricks_character_bonus_count"] = 3,
			["application_bricks_character_bonus_speed_decrease"] = 20,
		};

		public static float GetFloat (string key) => (float) values [key];

		public static double GetDouble (string key) => values [key];
	}
}
