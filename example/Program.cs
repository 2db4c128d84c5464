// The host's part: loads the MainGame scene in the stand-in engine and runs it from lines typed on
// standard input, until Application.Quit (Escape) or the end of the input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Starts the game, puts the mouse at the top middle of the screen, (400, 600) in pixels, then
// passes each typed line to Host.Do and prints what it returns, until the game quits or input
// ends. Do turns a command into input state and player-loop frames. A key or click runs one frame,
// and that frame clears the press at its end; mouse and axis values stay set for later frames.
// Show lists what is on screen and where the scene's objects are.
MainGame.Start();
Input.mousePosition = new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight);
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
	Console.Write(Host.Do(line));

public static class Host
{
	const string Usage = "usage: key NAME | click | mouse X Y | axis H V | wait S | show\n";

	// Runs one command and returns what it prints.
	public static string Do(string line)
	{
		// Two empty words are appended so word[1] and word[2] always exist; a missing key name
		// then fails TryParse and a missing number fails to parse, and both end in Usage.
		var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "" }).ToArray();
		float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
		try
		{
			switch (word[0])
			{
				case "key" when Enum.TryParse(word[1], out KeyCode key):
					Input.keysDown.Add(key);
					PlayerLoop.Frame();
					return "";
				case "click":
					Input.buttonsDown.Add(0);
					PlayerLoop.Frame();
					return "";
				case "mouse":
					// Takes world units: with the camera at the origin there are 300 / 5 = 60
					// pixels per unit, so (1, 2) becomes (460, 420).
					Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(1), Number(2)));
					return "";
				case "axis":
					(Input.axes["Horizontal"], Input.axes["Vertical"]) = (Number(1), Number(2));
					return "";
				case "wait":
					// Time.time is frameCount times 1/50, so wait 1 from time 0 runs 50 frames;
					// the 0.001 margin keeps float rounding from adding one more.
					for (float end = Time.time + Number(1); Time.time < end - 0.001f && !Application.hasQuit;)
						PlayerLoop.Frame();
					return "";
				case "show":
					return string.Join("", Show().Select(shown => shown + "\n"));
			}
		}
		catch (FormatException)
		{
		}
		return Usage;
	}

	// What the screen would show, a line each.
	static IEnumerable<string> Show()
	{
		yield return "time " + F(Time.time);
		foreach (var ui in UnityEngine.Object.FindObjectsOfType<Behaviour>())
		{
			var p = ui.transform.position;
			// Text, and images directly under a Canvas, count only if their position lies within
			// the 800 by 600 pixel screen.
			if ((ui is Text || ui is Image && ui.transform.parent.GetComponent<Canvas>()) && p.x >= 0 && p.x <= Camera.pixelWidth && p.y >= 0 && p.y <= Camera.pixelHeight)
				yield return "ui " + (ui is Text text ? text.text.Replace("\n", " ") : ui.gameObject.name);
		}
		foreach (var waves in UnityEngine.Object.FindObjectsOfType<WaveSystem>())
			yield return "checkmarks " + waves.checkMarks.Count(mark => mark.sprite == waves.completedCheckMark) + " of " + waves.checkMarks.Length;
		var ship = PlayerShipController.instance.transform;
		yield return "ship at " + F(ship.position) + " heading " + F(ship.rotation.eulerAngles.z) + (PlayerShipController.instance.enabled ? "" : " (on the menu)");
		foreach (var planet in UnityEngine.Object.FindObjectsOfType<Planet>())
			yield return "planet " + planet.gameObject.name + " at " + F(planet.transform.position) + (planet.powered ? " powered" : " unpowered");
		foreach (var rope in UnityEngine.Object.FindObjectsOfType<RopeScript>())
			yield return "rope from " + F(rope.firstTarget.transform.position) + " to " + F(rope.secondTarget.transform.position) + (rope.powered ? " powered" : " unpowered");
		foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
			yield return "enemy at " + F(enemy.transform.position);
		// Any Shootable without a Turret on its object is listed as an asteroid.
		foreach (var asteroid in UnityEngine.Object.FindObjectsOfType<Shootable>().Where(s => !s.GetComponent<Turret>()))
			yield return "asteroid at " + F(asteroid.transform.position);
		foreach (var music in UnityEngine.Object.FindObjectsOfType<SoundSystem>())
			yield return "music level " + music.AudioLevel;
	}

	/// <summary>
	/// Invariant culture keeps a dot as the decimal sign; the vector form prints only x and y.
	/// </summary>
	static string F(float f) => f.ToString("0.0", CultureInfo.InvariantCulture);
	static string F(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ")";
}
