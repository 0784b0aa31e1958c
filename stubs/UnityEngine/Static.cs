// Stand-in for Unity's static services (Unity itself is not rebuilt): input that the host sets,
// the screen, levels, the clock, PlayerPrefs kept in a file, and Debug.Log on standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		/// <summary>Button 0 in this frame: pressed, held (also in the frame it is pressed) and released.</summary>
		public static bool mousePressed, mouseHeld, mouseReleased;
		public static float horizontal;

		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseReleased; }
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0; }
	}

	public static class Screen {
		public static int width = 640;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Handheld {
		/// <summary>No device here.</summary>
		public static void Vibrate() { }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Keys with int, float or string values; Save writes them all to the host's file, one a line.</summary>
	public static class PlayerPrefs {
		static string file;
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Open(string path) {
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (string[] item in File.ReadAllLines(path).Select(line => line.Split('\t'))) {
				string value = Uri.UnescapeDataString(item[2]);
				values[item[0]] = item[1] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
					: item[1] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		public static void Save() {
			File.WriteAllLines(file, values.Select(v => string.Join("\t", v.Key, v.Value is int ? "i" : v.Value is float ? "f" : "s",
				Uri.EscapeDataString(Convert.ToString(v.Value, CultureInfo.InvariantCulture)))));
		}

		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return values.GetValueOrDefault(key) is int value ? value : 0; }
		public static float GetFloat(string key) { return values.GetValueOrDefault(key) is float value ? value : 0; }
		public static string GetString(string key) { return values.GetValueOrDefault(key) as string ?? ""; }
	}
}
