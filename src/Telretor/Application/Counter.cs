/*
 * Keeps the score, best score, currency and play counters in a Values struct, and stores all of
 * them except the current score and lines in PlayerPrefs. Reset reloads the stored values and
 * zeroes the current score. Save writes them back and reports a new best to leaderboard 0 outside
 * the GAME state. OnGame saves and then resets only while reset is true, and OnFinish saves and
 * sets reset again.
 */
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Platform;

namespace Telretor.Application
{
	public class Counter : Entity
	{
		/// <summary>
		/// Values is a struct held in a field, so its members are changed in place through the
		/// field.
		/// </summary>
		public Values values;

		//Controll
		public bool reset = true;

		public virtual void OnMenu ()
		{
		}

		public virtual void OnGame ()
		{
			Save ();
			if (reset) {
				Reset ();
			}
		}

		public virtual void OnFinish ()
		{
			Save ();
			reset = true;
		}

		public virtual void OnCount (int count = 1)
		{
			values.score.current += count;

			// Best is updated before UpdateData so that the data hook sees the new best.
			UpdateBest ();
			UpdateData ();
		}

		public virtual void OnCoin (int count = 1)
		{
			values.currency += count;

			UpdateData ();
		}

		public virtual void OnAction ()
		{
			
		}

		public virtual void OnBest ()
		{
			values.best = true;
		}

		public virtual void Reset ()
		{
			values.score.current = 0;

			values.score.best = PlayerPrefs.GetInt ("counter.values.score.best");
			values.currency = PlayerPrefs.GetInt ("counter.values.currency");
			values.actions = PlayerPrefs.GetInt ("counter.values.actions");
			values.games = PlayerPrefs.GetInt ("counter.values.games");

			values.lines = 1;

			values.best = false;

			UpdateData ();
		}

		public virtual void Save ()
		{
			PlayerPrefs.SetInt ("counter.values.currency", values.currency);
			PlayerPrefs.SetInt ("counter.values.score.best", values.score.best);
			PlayerPrefs.SetInt ("counter.values.actions", values.actions);
			PlayerPrefs.SetInt ("counter.values.games", values.games);

			// During GAME a new best is only saved locally, and values.best stays set until Reset
			// clears it.
			if (values.best) {
				switch (controller.state) {
					case Controller.State.MENU:
					case Controller.State.FINISH:
						Services.UpdateLeaderboard (0, values.score.best);
						break;
					case Controller.State.GAME:
						break;
				}
			}

			PlayerPrefs.Save ();
		}

		protected override void OnStart ()
		{
            Reset();
		}

		public virtual void UpdateMenu ()
		{
			
		}

		public virtual void UpdateGame ()
		{
			
		}

		public virtual void UpdateFinish ()
		{

		}

		public virtual void UpdateBest ()
		{
			// Once the stored best is beaten, best follows the current score. With best 10, a
			// score of 11 flags OnBest and sets best to 11, and a score of 12 then sets it through
			// the else branch.
			if (values.best == false) {
				if (values.score.current > values.score.best) {
					OnBest ();
					values.score.best = values.score.current;
				}
			} else {
				values.score.best = values.score.current;
			}
		}

		public virtual void UpdateData ()
		{
			
		}

		public struct Values
		{
			public Score score;

			public int games;
			public int actions;
			public int currency;
			public int lines;
			public bool best;
		}

		public struct Score
		{
			public int current;
			public int best;
		}
	}
}
