namespace Telretor
{
	public static class Math
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>A whole number from min to max, both included.</summary>
		public static int Random (int min, int max)
		{
			return random.Next (min, max + 1);
		}

		public static float Random (float min, float max)
		{
			return min + (float) random.NextDouble () * (max - min);
		}

		public static double Random (double min, double max)
		{
			return min + random.NextDouble () * (max - min);
		}

		/// <summary>True with the given chance in percent.</summary>
		public static bool Probably (double percent)
		{
			return random.NextDouble () * 100 < percent;
		}

		public static float Max (float a, float b)
		{
			return System.Math.Max (a, b);
		}

		/// <summary>value kept within min and max.</summary>
		public static float Range (float value, float min, float max)
		{
			return System.Math.Min (System.Math.Max (value, min), max);
		}
	}
}
