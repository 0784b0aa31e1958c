using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the README does, on a save file of the test's own.</summary>
static class Start {
	public static string Boot(string file = null) {
		file = file ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Game.Boot(file);
		return file;
	}

	public static void Do(params string[] commands) {
		foreach (string command in commands) Assert.Equal("", Game.Command(command));
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Find<TextMesh>(name).text; }

	public static AudioSource Sound(string name) {
		return GameObject.Find("zFoxSoundManager").GetComponentsInChildren<AudioSource>().Single(a => a.clip.name == name);
	}
}
