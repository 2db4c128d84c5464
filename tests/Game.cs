using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the MainGame scene through the console host's commands, as the program does.
static class Game
{
	public static PlayerShipController Ship => PlayerShipController.instance;
	public static SoundSystem Music => All<SoundSystem>()[0];

	public static void Start()
	{
		// MainGame keeps static state, so it is reset before each start. This is also why tests do
		// not run in parallel.
		Application.hasQuit = false;
		Input.axes.Clear();
		MainGame.Start();
	}

	public static void Launch()
	{
		Start();
		Do("key W", "wait 12");
	}

	public static void Do(params string[] lines)
	{
		foreach (var line in lines)
			Assert.Equal("", Host.Do(line));
	}

	/// <summary>
	/// Invariant formatting keeps a decimal point whatever the culture.
	/// </summary>
	public static void Aim(Vector3 at) => Do(FormattableString.Invariant($"mouse {at.x} {at.y}"));

	// Nose to the first point and click, to the second and click: a rope from the one to the other.
	public static RopeScript Rope(Vector3 head, Vector3 tail)
	{
		Aim(head);
		Do("click", "wait 2");
		// Last is the rope just fired.
		var rope = All<RopeScript>().Last();
		Aim(tail);
		// The 3-second wait gives the tail time to fasten.
		Do("click", "wait 3");
		return rope;
	}

	public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();
	public static Planet Planet(string name) => All<Planet>().Single(planet => planet.gameObject.name == name);
	/// <summary>
	/// Enemies carry Shootable as well, so asteroids are told apart by having no Turret.
	/// </summary>
	public static Shootable[] Asteroids() => All<Shootable>().Where(shootable => !shootable.GetComponent<Turret>()).ToArray();
	public static Vector3 BesideShip(float x) => Ship.transform.position + new Vector3(x, 0, 0);
}
