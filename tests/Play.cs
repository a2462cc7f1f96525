using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's level and plays it as a player does: keys held for frames at 30 a second,
/// with what the stand-in prints kept for the tests to read.
/// </summary>
static class Play {
	static StringWriter output = new StringWriter();

	public static void Load() {
		UnityEngine.Random.InitState(1);
		QualitySettings.SetQualityLevel(3);
		Physics.maxAngularVelocity = 7f;
		Console.SetOut(output = new StringWriter());
		Level.Register();
		Engine.LoadLevel(0);
	}

	// Holds the keys for the frames, then runs one frame with them released.
	public static void Keys(int frames, params KeyCode[] keys) {
		foreach (KeyCode key in keys) {
			Input.SetKey(key, true);
		}
		Frames(frames);
		foreach (KeyCode key in keys) {
			Input.SetKey(key, false);
		}
		Frames(1);
	}

	public static void Frames(int count) {
		Engine.Frames(count, 1f / 30f);
	}

	// One frame as long as one fixed step, so that exactly one physics step runs.
	public static void Step() {
		Engine.Frame(Time.fixedDeltaTime);
	}

	// How many printed lines began with the text since the level loaded or Forget.
	public static int Printed(string text) {
		return Array.FindAll(output.ToString().Split('\n'), l => l.TrimStart().StartsWith(text)).Length;
	}

	public static void Forget() {
		output.GetStringBuilder().Clear();
	}

	public static T Get<T>(string name) where T : class {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static Player Player { get { return Get<Player>("First Person Controller"); } }
	public static NaziSoldier Soldier { get { return Get<NaziSoldier>("Soldier"); } }

	public static void MovePlayer(float x, float z) {
		Player.transform.position = new Vector3(x, 1f, z);
	}

	// Steps into the soldier's activation sphere, which wakes it, and lets its parts start.
	public static void WakeSoldier() {
		MovePlayer(0f, 12f);
		Frames(2);
	}
}
