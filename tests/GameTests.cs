/*
 * Drives the game through its commands and checks what it does and the rules behind it. Each test
 * builds a new scene and sends it text commands (wait, click, down, move, up) through Program.Do.
 * The constructor resets all the state the stubs keep in statics, and the assembly attribute runs
 * the tests one at a time because that state is shared. Launch and Start bring a scene to the menu
 * or into a run. Fall and GameOver drag the character to land or to lose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Screens;
using Telretor.Platform;
using Xunit;
using Index = Telretor.Application.Index;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>What the game does, each on a new scene driven by the start's commands, then the rules they rest on.</summary>
public class GameTests
{
	/// <summary>
	/// The stubs report by printing ("open", "share", "vibrate", "leaderboards"), so tests assert
	/// on this captured console text.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	Scene scene;
	Controller controller => scene.controller;
	Character character => controller.character;
	Menu menu => controller.screens.menu;
	Counter.Values values => controller.counter.values;

	public GameTests ()
	{
		// A fresh folder per test: PlayerPrefs reloads when the path changes, finds no file and
		// starts empty, so a stored best exists only if the test sets it.
		UnityEngine.Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		// Leaderboards and the ad counter are static, so they would otherwise carry over from the
		// previous test.
		Services.leaderboards.Clear ();
		Ad.counters.square = 0;
		Console.SetOut (output);
	}

	void Launch (int height = 1920)
	{
		// The resolution is set before the scene is built; only the height varies, and the width
		// stays 1080.
		UnityEngine.Screen.SetResolution (1080, height, true);
		scene = new Scene ();
		Do ("wait 0.1");
	}

	void Do (string command) => Program.Do (scene, command);

	/// <summary>
	/// Centre of a lane in screen x, with 1080 split into five lanes of 216; lane 2 gives 108 + 432
	/// = 540, the middle.
	/// </summary>
	static string X (int lane) => (108 + 216 * lane).ToString ();

	void Start ()
	{
		Launch ();
		Do ("click start");
		Do ("wait 1");
	}

	/// <summary>
	/// Only bricks in use (states.create) count, because GetElements also returns pooled ones, as
	/// the pool test shows.
	/// </summary>
	IEnumerable<Brick> Row (int y) => controller.elements.brick.GetElements ().Where (brick => brick.states.create && brick.y == y);

	// Drags onto the lane whose brick below has the character's colour, from another lane when it is there already.
	void Fall ()
	{
		// The lane in the row below whose brick shares the character's colour index.
		int lane = Row (character.y + 1).First (brick => brick.index.index == character.index.index).x;
		// If the character is already in that lane, the press starts one lane over (lane 4 wraps
		// to 0), so the move is a real lane change.
		Do ("down " + X (lane == character.x ? (lane + 1) % 5 : lane));
		Do ("move " + X (lane));
		Do ("up");
		Do ("wait 0.25");
	}

	void GameOver ()
	{
		// Pressing and releasing without moving switches to the next lane, wrapping; the loop then
		// waits whole seconds until the state is FINISH.
		Do ("down " + X ((character.x + 1) % 5));
		Do ("up");
		while (controller.state != Controller.State.FINISH)
			Do ("wait 1");
	}

	[Fact]
	public void LaunchShowsTheMenuWithTheStoredBest ()
	{
		PlayerPrefs.SetInt ("counter.values.score.best", 12);
		Launch ();
		Assert.Equal (Controller.State.MENU, controller.state);
		Assert.True (menu.name.states.create && menu.buttons.start.states.create && menu.backgroundButtons.states.create);
		Assert.Equal ("12", menu.texts.scoreBest.GetComponent<UnityEngine.UI.Text> ().text);
		// Reads the red part of each title letter's colour, joined into one string.
		Func<string> letters = () => string.Join (" ", menu.name.transform.Cast<Transform> ().Select (letter => letter.GetComponent<Node> ().GetColor ().r));
		string first = letters ();
		// Passes if any of five readings, one a second apart, differs from the first, so the
		// letters must change colour within five seconds.
		Assert.Contains (Enumerable.Range (0, 5).Select (_ => { Do ("wait 1"); return letters (); }).ToList (), colours => colours != first);
	}

	[Fact]
	public void StartRaisesTheTowerAndLandsTheCharacterWithTheTutorialOnTheFirstRunOnly ()
	{
		Start ();
		Assert.Equal (Controller.State.GAME, controller.state);
		// Compared to one decimal place.
		Assert.Equal (controller.GetBoundsMin ().y + 500, controller.environment.elements.GetPositionY (), 1);
		Assert.Equal ((2, 1, 216f), (character.x, character.y, character.GetPositionY ()));
		Assert.True (controller.environment.tutorial.states.create && controller.environment.spine.states.create);
		Do ("down " + X (1));
		Do ("wait 0.2");
		Assert.False (controller.environment.tutorial.states.create || controller.environment.spine.states.create);
		// A second Start builds a new scene over the same data folder, so what the first run
		// stored decides whether the tutorial returns.
		Start ();
		Assert.False (controller.environment.tutorial.states.create);
	}

	[Fact]
	public void ADragOntoItsColourFallsClearsTheRowAndCountsAndChains ()
	{
		Start ();
		Do ("down " + X (1));
		Do ("wait 0.5");
		Assert.Equal ((1, 1, 0), (character.x, character.y, values.score.current));
		Brick next = Row (3).Single (brick => brick.x == 0);
		// Gives the brick at row 3, lane 0 the character's colour, so moving there drops it
		// through rows 2 and 3.
		next.index = new Index (character.index.index, character.index.color);
		Do ("move " + X (0));
		Do ("wait 0.6");
		Assert.True (character.x == 0 && character.y >= 3);
		// The score equals the rows fallen below row 1; landing on row 3 gives 2.
		Assert.Equal ((character.y - 1, character.y - 1), (values.score.current, values.score.best));
		Assert.Empty (Row (2).Concat (Row (3)));
		Assert.True (character.audio.hit.isPlaying && character.audio.land.isPlaying);
	}

	[Fact]
	public void TheTowerGrowsBelowAndScrollsFasterFromTheFirstLaneChange ()
	{
		Start ();
		Node elements = controller.environment.elements;
		float y = elements.GetPositionY ();
		Do ("wait 2");
		// Before any lane change the tower does not scroll.
		Assert.Equal (y, elements.GetPositionY ());
		Do ("down " + X (1));
		Do ("wait 1");
		(y, float speed, int rows) = (elements.GetPositionY (), controller.environment.speedMin, controller.generator.y);
		Do ("wait 3");
		Assert.True (elements.GetPositionY () > y && controller.environment.speedMin > speed && controller.generator.y > rows);
		// The lowest brick in use is below the screen's bottom bound, so rows are made before they
		// scroll into view.
		Assert.True (controller.elements.brick.GetElements ().Where (brick => brick.states.create).Min (brick => brick.transform.position.y) < controller.GetBoundsMin ().y);
	}

	[Fact]
	public void ThreeFallsStartTheBonusThroughAnyColourUntilItEndsInANewColour ()
	{
		Start ();
		(float speed, int colour) = (0, character.index.index);
		while (values.score.current < 3) {
			// Recorded before each fall, so after the third fall the bonus's slower speed is
			// compared with the speed just before it; the stub parameters set a bonus count of 3
			// and a decrease of 20.
			speed = controller.environment.speedMin;
			Fall ();
		}
		Do ("wait 0.05");
		Assert.True (character.bonus && controller.environment.speedMin < speed);
		Do ("wait 1.5");
		Assert.False (character.bonus);
		Assert.True (values.score.current >= 6);
		Assert.NotEqual (colour, character.index.index);
	}

	[Fact]
	public void CarriedOffTheTopTheFinishFollowsAndTheBestIsStoredAndSent ()
	{
		Start ();
		Fall ();
		// Waits in tenths of a second until the character has been carried off the top.
		while (character.states.create)
			Do ("wait 0.1");
		Assert.Equal (Controller.State.GAME, controller.state);
		Assert.True (controller.environment.audio.finish.isPlaying);
		Do ("wait 0.5");
		Assert.Equal (Controller.State.FINISH, controller.state);
		Assert.Equal (values.score.best.ToString (), menu.texts.scoreBest.GetComponent<UnityEngine.UI.Text> ().text);
		// The stub leaderboard keeps the highest score sent to board 0.
		Assert.Equal ((values.score.best, values.score.best), (PlayerPrefs.GetInt ("counter.values.score.best"), Services.leaderboards [0]));
	}

	[Fact]
	public void ReviveContinuesTheRunOncePerRun ()
	{
		Start ();
		Fall ();
		GameOver ();
		int score = values.score.current;
		Do ("click revive");
		Do ("wait 1");
		Assert.Equal ((Controller.State.GAME, score), (controller.state, values.score.current));
		GameOver ();
		// After the second game over in one run, no revive panel is offered, only the buttons.
		Assert.False (menu.backgroundRevive.states.create);
		Assert.True (menu.backgroundButtons.states.create);
	}

	[Fact]
	public void CancelShowsTheButtonsAndRestartStartsFromZero ()
	{
		Start ();
		Fall ();
		GameOver ();
		Assert.True (menu.backgroundRevive.states.create);
		Do ("click cancel");
		Do ("wait 0.5");
		Assert.False (menu.backgroundRevive.states.create);
		Assert.True (menu.backgroundButtons.states.create);
		Do ("click restart");
		Do ("wait 1");
		Assert.Equal ((Controller.State.GAME, 0), (controller.state, values.score.current));
	}

	[Fact]
	public void TogglesFlipTheirIconsLastAndSilence ()
	{
		Launch ();
		Do ("click sound");
		Do ("click vibration");
		Launch ();
		Assert.Equal ((Sound.State.off, Vibration.State.off), (Sound.state, Vibration.state));
		Assert.Same (menu.sprites.sound1, menu.buttons.sound.icon.GetComponent<UnityEngine.UI.Image> ().sprite);
		Assert.Same (menu.sprites.vibration1, menu.buttons.vibration.icon.GetComponent<UnityEngine.UI.Image> ().sprite);
		Assert.Equal (menu.colors.sound1, menu.buttons.sound.decoration.GetColor ());
		// Cleared so that only this run's output is checked for "vibrate".
		output.GetStringBuilder ().Clear ();
		Do ("click start");
		Do ("wait 1");
		Fall ();
		Assert.False (character.audio.hit.isPlaying || character.audio.land.isPlaying);
		Assert.DoesNotContain ("vibrate", output.ToString ());
	}

	[Fact]
	public void RateFacebookLeaderboardsAndShareAreOpened ()
	{
		PlayerPrefs.SetInt ("counter.values.score.best", 7);
		Launch ();
		foreach (string button in new[] { "rate", "facebook", "services", "share" })
			Do ("click " + button);
		// Rate must print before facebook; "\r" is removed because WriteLine ends lines with the
		// platform's newline.
		Assert.Contains ("open " + Settings.GetStoreLink () + "\nopen https://www.facebook.com/", output.ToString ().Replace ("\r", ""));
		Assert.Contains ("leaderboards\n", output.ToString ());
		string picture = Path.Combine (UnityEngine.Application.persistentDataPath, "share.picture.png");
		Assert.Contains ("share " + picture + " OMG! I scored 7 points", output.ToString ());
		// The first four bytes of the PNG signature, written by the stub's EncodeToPNG from blank
		// pixels.
		Assert.Equal ("\x89PNG", string.Concat (File.ReadAllBytes (picture).Take (4).Select (b => (char) b)));
	}

	[Fact]
	public void TheFinishScreenShowsAnotherAppWhenTheAdLayerSaysSo ()
	{
		Ad.counters.square = 2;
		Start ();
		GameOver ();
		// The tile comes at four finishes in five: show the finish screen until it does.
		while (scene.Button ("app") == null)
			controller.ChangeState (Controller.State.FINISH);
		Do ("wait 1");
		Do ("click app");
		Assert.Contains ("open " + Settings.GetStoreLink (((Telretor.Application.Entities.Application) scene.Button ("app")).bundle), output.ToString ());
	}

	[Fact]
	public void PressingAButtonSquashesItsDecorationUntilRelease ()
	{
		Launch ();
		Telretor.Application.UI.Button button = menu.buttons.start;
		button.OnPointerDown (null);
		Do ("wait 0.2");
		// While pressed, x is 0.9 and y is 1 - 20/180 ≈ 0.889, to three decimals.
		Assert.Equal (0.9, button.decoration.transform.localScale.x, 3);
		Assert.Equal (1 - 0.1 * 200 / 180, button.decoration.transform.localScale.y, 3);
		button.OnPointerUp (null);
		Do ("wait 0.2");
		Assert.Equal ((1f, 1f), (button.decoration.transform.localScale.x, button.decoration.transform.localScale.y));
	}

	[Fact]
	public void ATallerScreenShrinksTheField ()
	{
		Launch (2340);
		// The field's scale is 1920 / 2340 ≈ 0.821.
		Assert.Equal (1920 / 2340.0, controller.environment.elements.GetScale (), 3);
	}

	[Fact]
	public void TheBestFollowsAScorePastItAndReachesTheLeaderboardOnlyOutsideAGame ()
	{
		PlayerPrefs.SetInt ("counter.values.score.best", 1);
		Start ();
		controller.counter.OnCount ();
		// With a stored best of 1, the first point only equals it: best stays 1 and the flag stays
		// false.
		Assert.Equal ((1, false), (values.score.best, values.best));
		controller.counter.OnCount ();
		controller.counter.OnCount ();
		// The third point passes the old best, so best follows the score to 3 and the flag turns
		// true.
		Assert.Equal ((3, true), (values.score.best, values.best));
		controller.counter.Save ();
		Assert.Equal (3, PlayerPrefs.GetInt ("counter.values.score.best"));
		// Save writes the preference during a game but sends nothing to the leaderboard.
		Assert.Empty (Services.leaderboards);
	}

	[Fact]
	public void RandomWholeNumbersReachBothEnds ()
	{
		// 500 draws must hit all of 0 to 4, so both bounds are inclusive.
		Assert.Equal (new[] { 0, 1, 2, 3, 4 }, Enumerable.Range (0, 500).Select (_ => Telretor.Math.Random (0, 4)).Distinct ().OrderBy (n => n));
	}

	[Fact]
	public void ThePoolReusesDestroyedElements ()
	{
		Start ();
		int all = controller.elements.brick.GetElements ().Count;
		controller.elements.Clear ();
		controller.elements.brick.Create ();
		// After Clear, creating one brick reuses a pooled element: the total stays the same and
		// one is in use.
		Assert.Equal ((all, 1), (controller.elements.brick.GetElements ().Count, controller.elements.brick.Count ()));
	}
}
