// Stand-in for the leaderboard service (Telretor.Platform.Services): none can be had here, so the
// boards are kept in memory, each with its highest score, and shown by printing them.
using System;
using System.Collections.Generic;

namespace Telretor.Platform
{
	public static class Services
	{
		public static readonly Dictionary<int, int> leaderboards = new Dictionary<int, int> ();

		public static void UpdateLeaderboard (int leaderboard, int score) =>
			leaderboards [leaderboard] = System.Math.Max (score, leaderboards.GetValueOrDefault (leaderboard));

		public static void ShowLeaderboards ()
		{
			Console.WriteLine ("leaderboards");
			foreach (var board in leaderboards)
				Console.WriteLine ($"leaderboard {board.Key}: {board.Value}");
		}
	}
}
