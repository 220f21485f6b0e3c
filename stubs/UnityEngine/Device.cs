// Stand-in for Unity's engine services (UnityEngine): time, screen, touch input, log, the data
// folder, links, stored preferences, vibration, sound sources, cameras and textures. There is no
// device, sound card, renderer, browser or store here; each member says what it does instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Input
	{
		/// <summary>Where the finger is: set by the host, which stands for the touch screen.</summary>
		public static Vector3 mousePosition;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Application
	{
		static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "com.example.game");

		/// <summary>A folder of the user's; tests point it at a folder of their own.</summary>
		public static string persistentDataPath {
			get => Directory.CreateDirectory (path).FullName;
			set => path = value;
		}

		/// <summary>No browser or store here: prints the address.</summary>
		public static void OpenURL (string url) => Console.WriteLine ("open " + url);
	}

	/// <summary>Kept in a file in persistentDataPath by Save, and read back at the next start.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				string path = Path.Combine (Application.persistentDataPath, "preferences.txt");
				if (path != file) {
					file = path;
					values = File.Exists (path) ? File.ReadAllLines (path).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1])) : new Dictionary<string, int> ();
				}
				return values;
			}
		}

		public static int GetInt (string key) => Values.TryGetValue (key, out int value) ? value : 0;

		public static void SetInt (string key, int value) => Values [key] = value;

		public static void Save ()
		{
			Dictionary<string, int> saved = Values;
			File.WriteAllLines (file, saved.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Handheld
	{
		/// <summary>No device here: prints that it vibrated.</summary>
		public static void Vibrate () => Console.WriteLine ("vibrate");
	}

	public static class SystemInfo
	{
		public static bool supportsVibration => true;
	}

	/// <summary>No sound device here: Play only records that the source played.</summary>
	public class AudioSource : Component
	{
		public float volume = 1, pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
	}

	public class Camera : Component
	{
		/// <summary>The scene's first camera.</summary>
		internal static Camera main;

		public float orthographicSize = 5;

		public Camera ()
		{
			main ??= this;
		}

		public Vector3 ScreenToWorldPoint (Vector3 point)
		{
			Vector3 position = transform.position;
			float unit = orthographicSize * 2 / Screen.height;
			return new Vector3 (position.x + (point.x - Screen.width / 2f) * unit, position.y + (point.y - Screen.height / 2f) * unit, position.z);
		}

		/// <summary>The renderer is not rebuilt: it draws nothing.</summary>
		public void Render ()
		{
		}
	}

	public class RenderTexture
	{
		public static RenderTexture active;
		public int width, height;

		public RenderTexture (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Object
	{
		readonly int width, height;
		internal byte[] pixels;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte [width * height * 4];
		}

		/// <summary>Reads the active RenderTexture: nothing is drawn into it, so the blank pixels stay.</summary>
		public void ReadPixels (Rect source, int destinationX, int destinationY)
		{
		}

		/// <summary>Hands the pixels to the graphics card: there is none.</summary>
		public void Apply ()
		{
		}

		public byte[] EncodeToPNG ()
		{
			var stream = new MemoryStream ();
			new ImageWriter ().WritePng (pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray ();
		}
	}
}
