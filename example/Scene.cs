/*
 * Builds the game's object tree in code and wires it for the command loop in Program. Make creates
 * every node: a GameObject with a size, a blank Text or Image graphic and the requested component,
 * recorded in parts. The Controller is added to the root last and given the screens, pools and
 * other parts. A final reflection pass then sets each recorded part's public controller field.
 * Button(name) looks up menu buttons by their field name, or the visible app tile, so that Program
 * can click them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Screens;
using Button = Telretor.Application.UI.Button;
using Index = Telretor.Application.Index;
using Text = Telretor.Entities.Text;

/// <summary>
/// What Unity's scene file holds, built in code: every object the game's references name, with
/// its inspector values. The art is blank placeholders.
/// </summary>
public class Scene
{
	/// <summary>
	/// Program reads the state, the score, the character and the brick pool through this reference.
	/// </summary>
	public readonly Controller controller;
	/// <summary>
	/// Program sends the down, move and up commands here after it sets Input.mousePosition.
	/// </summary>
	public readonly Control control;
	/// <summary>
	/// Every component made by Make, in creation order. The Controller is not in it, because it is
	/// added directly.
	/// </summary>
	readonly List<Component> parts = new List<Component> ();

	public Scene ()
	{
		Player.Clear ();
		var root = new GameObject ("Controller");
		((RectTransform) root.transform).sizeDelta = new Vector2 (1080, 1920);
		var camera = new GameObject ("Main Camera");
		camera.transform.SetParent (root.transform);
		// A Unity orthographic size is half the view's height in world units, so 960 fits the 1920
		// design height at one unit per pixel.
		camera.AddComponent<UnityEngine.Camera> ().orthographicSize = 960;

		// Five colours. Each becomes an Index numbered 0 to 4, one menu title colour and one
		// Letter node.
		Color[] colors = { new Color (0.91f, 0.3f, 0.24f), new Color (0.95f, 0.77f, 0.06f), new Color (0.18f, 0.8f, 0.44f), new Color (0.2f, 0.6f, 0.86f), new Color (0.61f, 0.35f, 0.71f) };
		Color off = new Color (0.5f, 0.5f, 0.5f), on = new Color (1, 1, 1);

		// The size is 0 by 0. The character and the pooled bricks and particles are parented here.
		var elements = Make<Node> ("Elements", root.transform, 0, 0);
		var environment = Make<Telretor.Application.Environment> ("Environment", root.transform);
		environment.elements = elements;
		environment.tutorial = Make<Node> ("Tutorial", root.transform, 100, 100, false);
		environment.spine = Make<Node> ("Spine", root.transform, 100, 100, false);
		environment.audio.finish = environment.gameObject.AddComponent<AudioSource> ();
		environment.indexes = new List<Index> ();
		for (int i = 0; i < colors.Length; i++)
			environment.indexes.Add (new Index (i, colors [i]));
		var generator = Make<Generator> ("Generator", root.transform);
		// 216 × 5 = 1080, so five elements of this size span the design width. The character and
		// brick prefabs use the same 216 by 216 size.
		generator.elementsWidth = 216;
		generator.elementsHeight = 216;
		var counter = Make<Counter> ("Counter", root.transform);
		control = Make<Control> ("Control", root.transform);
		control.element = Make<Node> ("Element", root.transform, 100, 100, false);

		// The character starts inactive under Elements.
		var character = Make<Character> ("Character", elements.transform, 216, 216, false);
		character.text = Make<Text> ("Score", character.transform, 216, 100);
		character.node = Make<Node> ("Meter", character.transform, 216, 20);
		GameObject sounds = character.gameObject;
		// All five sources sit on the character's own object. hitState's pitch starts at 1.
		character.audio = new Character.Audio { hit = sounds.AddComponent<AudioSource> (), hitBonus = sounds.AddComponent<AudioSource> (), land = sounds.AddComponent<AudioSource> (), bonusStart = sounds.AddComponent<AudioSource> (), bonusFinish = sounds.AddComponent<AudioSource> (), hitState = new Telretor.Audio.State () };

		var menu = Make<Menu> ("Menu", root.transform, 1080, 1920, false);
		menu.name = Make<Node> ("Name", menu.transform, 800, 200, false);
		// The loop variable only counts, so Name gets one Letter per colour: five in all.
		foreach (Color color in colors)
			Make<Node> ("Letter", menu.name.transform, 150, 200);
		menu.sprites = new Menu.Sprites { sound1 = new Sprite (), sound2 = new Sprite (), vibration1 = new Sprite (), vibration2 = new Sprite () };
		menu.colors = new Menu.Colors { sound1 = off, sound2 = on, vibration1 = off, vibration2 = on, name = new List<Color> (colors) };
		menu.backgroundButtons = Make<Node> ("Buttons", menu.transform, 1080, 300, false);
		menu.backgroundRevive = Make<Node> ("Revive", menu.transform, 1080, 300, false);
		menu.backgroundScore = Make<Node> ("Score", menu.transform, 1080, 400, false);
		menu.texts = new Menu.Texts { scoreCurrent = Make<Text> ("Current", menu.backgroundScore.transform, 600, 200), scoreBest = Make<Text> ("Best", menu.backgroundScore.transform, 600, 100) };
		// start, restart and vibration start inactive. The other buttons are active but sit under
		// backgroundButtons or backgroundRevive, which are inactive, so Program's
		// activeInHierarchy check rejects them until those parents are shown.
		menu.buttons = new Menu.Buttons {
			start = Button ("start", menu.transform, menu.OnStart, false),
			restart = Button ("restart", menu.transform, menu.OnRestart, false),
			rate = Button ("rate", menu.backgroundButtons.transform, menu.OnRate),
			facebook = Button ("facebook", menu.backgroundButtons.transform, menu.OnFacebook),
			services = Button ("services", menu.backgroundButtons.transform, menu.OnServices),
			share = Button ("share", menu.backgroundButtons.transform, menu.OnShare),
			sound = Button ("sound", menu.backgroundButtons.transform, menu.OnSound),
			vibration = Button ("vibration", menu.backgroundButtons.transform, menu.OnVibration, false),
			revive = Button ("revive", menu.backgroundRevive.transform, menu.OnRevive),
			cancel = Button ("cancel", menu.backgroundRevive.transform, menu.OnCancel),
		};
		menu.applications = new List<Node> ();
		// Both tiles start inactive. Button("app") returns the first one that is active in the
		// hierarchy.
		foreach (string bundle in new[] { "com.example.puzzle", "com.example.runner" }) {
			var application = Make<Telretor.Application.Entities.Application> ("app", menu.transform, 300, 300, false);
			application.bundle = bundle;
			application.id = "0";
			application.scale = Scale (0.9f);
			menu.applications.Add (application);
		}

		var share = Make<Telretor.Application.UI.Share> ("Share", root.transform, 1080, 1080);
		var view = new GameObject ("Share Camera");
		view.transform.SetParent (share.transform);
		// The share node has its own camera and a 1080 by 1080 RenderTexture.
		share.camera = view.AddComponent<UnityEngine.Camera> ();
		share.texture = new RenderTexture (1080, 1080);
		share.text = Make<Text> ("Best", share.transform, 600, 200);

		// Added last, so the parts above have started (the Counter has read the stored best) when it shows the menu.
		controller = root.AddComponent<Controller> ();
		// This holds the GameObject, not the Camera. GetBoundsMin and GetBoundsMax fetch the
		// Camera component from it on each call.
		controller.cameras.main = camera;
		controller.screens = new Controller.Screens { menu = menu, game = Make<Game> ("Game", root.transform, 1080, 1920, false) };
		(controller.generator, controller.counter, controller.environment, controller.character, controller.share) = (generator, counter, environment, character, share);
		// The prefabs have no parent and are inactive, so they stay out of the visible tree.
		// Pool.Create clones them under Elements, or under the root for texts.
		controller.elements = new Controller.Elements {
			brick = new Pool<Brick> { prefab = Make<Brick> ("Brick", null, 216, 216, false), parent = elements.transform },
			brickParticle = new Pool<Particle> { prefab = Particle ("Brick particle"), parent = elements.transform },
			characterParticle = new Pool<Particle> { prefab = Particle ("Character particle"), parent = elements.transform },
			text = new Pool<Text> { prefab = Make<Text> ("Text", null, 600, 150, false), parent = root.transform },
		};
		// GetField returns null for a type without a public field named controller, and the null
		// check skips it. Until this loop runs, every part's controller is unset.
		foreach (Component part in parts)
			part.GetType ().GetField ("controller")?.SetValue (part, controller);
	}

	/// <summary>The buttons by name: those of the menu, and "app" for the cross-promotion tile on screen.</summary>
	public Telretor.Entities.Button Button (string name)
	{
		Menu menu = controller.screens.menu;
		// Returns null when no tile is active. The cast of null succeeds.
		if (name == "app")
			return (Telretor.Entities.Button) menu.applications.Find (application => application.gameObject.activeInHierarchy);
		// A name that is not a field of Menu.Buttons gives null, which Program reports as no such
		// button.
		return (Telretor.Entities.Button) typeof (Menu.Buttons).GetField (name)?.GetValue (menu.buttons);
	}

	// A node with a blank graphic: a Text for text nodes, else an Image.
	T Make<T> (string name, Transform parent, float width = 100, float height = 100, bool active = true) where T : Component
	{
		var gameObject = new GameObject (name);
		// The active flag is set before parenting. A node made active under an inactive parent,
		// such as the letters under Name, is still not active in the hierarchy.
		gameObject.SetActive (active);
		gameObject.transform.SetParent (parent);
		((RectTransform) gameObject.transform).sizeDelta = new Vector2 (width, height);
		// The Telretor Text alias is used here, so Telretor Text and its subclasses get a UI Text
		// for SetData. Every other node gets an Image, so Node's Graphic setters and ChangeSprite
		// always find a component.
		if (typeof (Text).IsAssignableFrom (typeof (T)))
			gameObject.AddComponent<UnityEngine.UI.Text> ();
		else
			gameObject.AddComponent<Image> ();
		T part = gameObject.AddComponent<T> ();
		parts.Add (part);
		return part;
	}

	// A menu button, with its decoration and icon, calling click.
	Button Button (string name, Transform parent, Action click, bool active = true)
	{
		Button button = Make<Button> (name, parent, 200, 200, active);
		button.decoration = Make<Node> ("Decoration", button.transform, 200, 180);
		button.icon = Make<Node> ("Icon", button.transform, 100, 100);
		// It presses to 0.9 scale. Program holds a click 0.1 s, which at 60 frames a second is 6
		// frames and matches the press tween's time.
		button.scale = Scale (0.9f);
		button.onClick.AddListener (click);
		return button;
	}

	Particle Particle (string name)
	{
		// Like the pool prefabs, it has no parent and starts inactive.
		Particle prefab = Make<Particle> (name, null, 40, 40, false);
		(prefab.minVectorX, prefab.maxVectorX, prefab.minVectorY, prefab.maxVectorY) = (-1, 1, 0.5f, 1);
		(prefab.minScale, prefab.maxScale, prefab.minFade, prefab.maxFade, prefab.minSpeed, prefab.maxSpeed) = (0.5f, 1, 0.3f, 0.8f, 50, 150);
		return prefab;
	}

	static Telretor.Entities.Button.Scales Scale (float pressed)
	{
		// The press scales to the given value in 0.1 s, and the release returns to 1 in 0.1 s.
		return new Telretor.Entities.Button.Scales { onPointerDown = new Telretor.Entities.Button.Step { scale = pressed, time = 0.1f }, onPointerUp = new Telretor.Entities.Button.Step { scale = 1, time = 0.1f } };
	}
}
