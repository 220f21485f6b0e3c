using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Telretor.Application;
using Telretor.Application.Entities;

/// <summary>
/// The start: what Unity's player does on the phone. Builds the scene on a screen of WIDTH HEIGHT
/// (1080 1920 by default), runs 60 frames a simulated second, and takes one command a line:
/// click NAME, down X, move X, up (the finger at screen x), wait SECONDS; after each it prints
/// a status line.
/// </summary>
public static class Program
{
	const float frame = 1 / 60f;

	public static void Main (string[] args)
	{
		Screen.SetResolution (args.Length == 2 ? int.Parse (args [0]) : 1080, args.Length == 2 ? int.Parse (args [1]) : 1920, true);
		var scene = new Scene ();
		Run (frame);
		Console.WriteLine (Status (scene));
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (line.Trim () != "")
				Console.WriteLine (Do (scene, line));
	}

	public static string Do (Scene scene, string command)
	{
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float value = words.Length > 1 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : 0;
		float seconds = frame;
		switch (words [0]) {
			case "click":
				Telretor.Entities.Button button = words.Length > 1 ? scene.Button (words [1]) : null;
				if (button == null || !button.gameObject.activeInHierarchy)
					return "no such button on screen: " + string.Join (" ", words.Skip (1)) + " | " + Status (scene);
				button.OnPointerDown (null);
				Run (0.1f);
				button.OnPointerUp (null);
				button.OnPointerClick (null);
				break;
			case "down":
			case "move":
				Input.mousePosition = new Vector3 (value, Screen.height / 2f, 0);
				if (words [0] == "down")
					scene.control.OnPointerDown ();
				else
					scene.control.OnPointerMove ();
				break;
			case "up":
				scene.control.OnPointerUp ();
				break;
			case "wait":
				seconds = value;
				break;
			default:
				return "commands: click NAME, down X, move X, up, wait SECONDS | " + Status (scene);
		}
		Run (seconds);
		return Status (scene);
	}

	static void Run (float seconds)
	{
		for (int i = 0; i < MathF.Round (seconds / frame); i++)
			Player.Frame (frame);
	}

	public static string Status (Scene scene)
	{
		Controller controller = scene.controller;
		Character character = controller.character;
		var below = controller.elements.brick.GetElements ().Where (brick => brick.states.create && brick.y == character.y + 1).OrderBy (brick => brick.x).Select (brick => brick.index.index);
		return $"{controller.state} score {controller.counter.values.score.current} best {controller.counter.values.score.best} | lane {character.x} row {character.y} colour {character.index?.index} bonus {(character.bonus ? "yes" : "no")} | below {string.Join (" ", below)}";
	}
}
