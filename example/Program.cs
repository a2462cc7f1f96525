using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the host's part: builds the level and plays it at 30 frames a second from standard input. Each
/// line names the keys held down (KeyCode names) and how many frames to hold them (1 by default); a
/// line with only a number runs that many frames with no key down. A line "look YAW PITCH" (degrees) turns
/// the view as the mouse does: the player about the up axis (right for positive), the camera about its own
/// x axis (down for positive); it runs no frame. A status line follows each line.
/// </summary>
public static class Program {
	public static void Main() {
		Level.Register();
		Engine.LoadLevel(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
			Console.WriteLine("> " + line.Trim());
			if (words.Length == 3 && words[0] == "look") {
				Transform body = GameObject.Find("First Person Controller").transform;
				body.rotation = Quaternion.AngleAxis(float.Parse(words[1], CultureInfo.InvariantCulture), Vector3.up) * body.rotation;
				Camera.main.transform.localRotation *= Quaternion.AngleAxis(float.Parse(words[2], CultureInfo.InvariantCulture), Vector3.right);
			} else {
				List<KeyCode> keys = new List<KeyCode>();
				int frames = 1;
				foreach (string word in words) {
					if (!int.TryParse(word, out frames)) {
						keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), word, true));
						frames = 1;
					}
				}
				foreach (KeyCode key in keys) {
					Input.SetKey(key, true);
				}
				Engine.Frames(frames, 1f / 30f);
				foreach (KeyCode key in keys) {
					Input.SetKey(key, false);
				}
			}
			Console.WriteLine(Status());
		}
	}

	public static string Status() {
		GameObject playerObject = GameObject.Find("First Person Controller");
		Player player = playerObject.GetComponent<Player>();
		string status = string.Format(CultureInfo.InvariantCulture, "t={0:F2} pos={1} health={2} bullets={3} knives={4} shovel={5}",
			Time.time, playerObject.transform.position, player.health, player.pistol.Ammo, player.knives, player.shovel.Ammo > 0 ? "yes" : "no");
		foreach (NaziSoldier soldier in UnityEngine.Object.FindObjectsOfType<NaziSoldier>()) {
			status += " | " + soldier.name + " " + soldier.health + (soldier.activationSphere.activeSelf ? " asleep" : " awake");
		}
		foreach (DoorObject door in UnityEngine.Object.FindObjectsOfType<DoorObject>()) {
			status += " | door " + (door.opening ? "opening" : !door.closing ? "open" : door.transform.localPosition.x < 0f ? "closing" : "closed");
		}
		return status;
	}
}
