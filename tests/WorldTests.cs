/*
 * These tests check the world around the ship in the MainGame scene: enemies arriving with the
 * music level, turret fire, conversion by a powering rope, the asteroid pool and field, pointers,
 * rope breaking, quitting and reloading, and the background and flicker. They move objects or set
 * fields directly to reach a situation quickly, then let frames run with Game.Do and inspect the
 * results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// This is the colour MainGame gives every enemy's turret head.
	/// </summary>
	static readonly Color Red = new Color(0.8f, 0.13f, 0.31f, 1);

	[Fact]
	public void EnemiesComeWithTheMusicPushTowardsTheShipAndAPoweringRopeConvertsThem()
	{
		// Music level 1 brings one enemy, which appears within 0.5 of a spawn point and is more
		// than 0.2 closer to the ship five seconds later. A rope from it to Home removes the enemy
		// and its marker, recolours the head and leaves numEnemies at 1. Level 4 then gives four
		// enemies after a second and five after five more.
		Game.Launch();
		Game.Music.AudioLevel = 1;
		Game.Do("wait 1");
		var enemy = Game.All<Enemy>().Single();
		var spawner = Game.All<EnemySpawner>()[0];
		Assert.Contains(spawner.spawnLocations, at => Vector2.Distance(at.position, enemy.transform.position) < 0.5f);
		float far = Vector2.Distance(enemy.transform.position, Game.Ship.transform.position);
		Game.Do("wait 5");
		Assert.True(Vector2.Distance(enemy.transform.position, Game.Ship.transform.position) < far - 0.2f);
		enemy.transform.position = Game.BesideShip(2.5f);
		var head = enemy.GetComponent<Turret>().theHead.GetComponent<SpriteRenderer>();
		var marker = enemy.marker;
		Game.Rope(enemy.transform.position, new Vector3(0, -3));
		// A destroyed Unity object converts to false, so these asserts check that the Enemy
		// component and the marker are gone.
		Assert.False(enemy);
		Assert.False(marker);
		Assert.NotEqual(Red, head.color);
		Assert.Equal(1, Enemy.numEnemies);
		Game.Music.AudioLevel = 4;
		Game.Do("wait 1");
		Assert.Equal(4, Game.All<Enemy>().Length);
		Game.Do("wait 5");
		Assert.Equal(5, Game.All<Enemy>().Length);
	}

	[Fact]
	public void AnEnemyTurretShootsTheRopedAsteroidTillItGoesBackToThePool()
	{
		// The asteroid gets only a rope head, no tail. With the enemy placed 1.5 above it, the
		// laser is awaited frame by frame for up to 300 frames, which is 6 s.
		Game.Launch();
		var asteroid = Game.Asteroids()[0];
		asteroid.transform.position = Game.BesideShip(2.5f);
		Game.Aim(asteroid.transform.position);
		Game.Do("click", "wait 1");
		Game.Music.AudioLevel = 1;
		Game.Do("wait 0.5");
		var enemy = Game.All<Enemy>().Single();
		enemy.transform.position = asteroid.transform.position + new Vector3(0, 1.5f, 0);
		var laser = enemy.GetComponent<LineRenderer>();
		for (int frame = 0; frame < 300 && !laser.enabled; frame++)
			Game.Do("wait 0.02");
		// One hit halves the asteroid's health and leaves an explosion where the asteroid is,
		// while the laser runs from the enemy to the asteroid.
		Assert.Equal(0.5f, asteroid.health);
		Assert.Equal((Vector2)asteroid.transform.position, (Vector2)laser.positions[1]);
		Assert.Equal((Vector2)enemy.transform.position, (Vector2)laser.positions[0]);
		var explosion = Game.All<Explosion>().Single();
		Assert.Equal((Vector2)asteroid.transform.position, (Vector2)explosion.transform.position);
		Game.Do("wait 0.12");
		// 0.12 s later the camera rig has been shaken off the origin and the laser is off. The
		// explosion is gone 2.4 s after that. 3 s later still, the asteroid is inactive and
		// parented under the wave system.
		Assert.NotEqual(Vector3.zero, Camera.main.transform.parent.position);
		Assert.False(laser.enabled);
		Game.Do("wait 2.4");
		Assert.False(explosion);
		Game.Do("wait 3");
		Assert.False(asteroid.gameObject.activeSelf);
		Assert.Same(WaveSystem.instance.transform, asteroid.transform.parent);
	}

	[Fact]
	public void APoweredConvertedTurretShootsAFreeEnemyWhichTurnsOverAfterwards()
	{
		Game.Launch();
		// Level 2 gives two enemies. Roping the first to Home turns its head to (0.8, 1, 0.8). The
		// second, placed 1.5 to the first's right, survives 0.1 s after the laser appears but is
		// gone 0.12 s later, with its head turned white.
		Game.Music.AudioLevel = 2;
		Game.Do("wait 0.5");
		var (ally, foe) = (Game.All<Enemy>()[0], Game.All<Enemy>()[1]);
		ally.transform.position = Game.BesideShip(2.5f);
		var turret = ally.GetComponent<Turret>();
		var allyHead = turret.theHead.GetComponent<SpriteRenderer>();
		var foeHead = foe.GetComponent<Turret>().theHead.GetComponent<SpriteRenderer>();
		var laser = ally.GetComponent<LineRenderer>();
		Game.Rope(ally.transform.position, new Vector3(0, -3));
		Assert.Equal(new Color(0.8f, 1, 0.8f, 1), allyHead.color);
		foe.transform.position = turret.transform.position + new Vector3(1.5f, 0, 0);
		for (int frame = 0; frame < 300 && !laser.enabled; frame++)
			Game.Do("wait 0.02");
		Game.Do("wait 0.1");
		Assert.True(foe);
		Game.Do("wait 0.12");
		Assert.False(foe);
		Assert.Equal(Color.white, foeHead.color);
	}

	[Fact]
	public void AsteroidsComeFromThePoolInsideTheFieldScaledWithTheirMass()
	{
		// Before launch, 0.1 s is enough for the field to fill. The count lies from minCount to
		// maxCount - 1, and each asteroid sits inside the field's box with a scale from 0.6 to 2
		// and a mass 10 times its scale; a scale of 1.5, for example, gives mass 15.
		Game.Start();
		Game.Do("wait 0.1");
		var field = Game.All<GenerateAsteroids>()[0];
		var bounds = field.collider2D.bounds;
		var asteroids = Game.Asteroids();
		Assert.InRange(asteroids.Length, field.minCount, field.maxCount - 1);
		foreach (var asteroid in asteroids)
		{
			var at = asteroid.transform;
			Assert.InRange(at.position.x, bounds.min.x, bounds.max.x);
			Assert.InRange(at.position.y, bounds.min.y, bounds.max.y);
			Assert.InRange(at.localScale.x, 0.6f, 2);
			Assert.Equal(10 * at.localScale.x, asteroid.rigidbody2D.mass, 3);
		}
		var taken = asteroids[0].gameObject;
		// Remove deactivates an asteroid, and Create hands back that same object, active again.
		WaveSystem.poolingSystem.Remove(taken);
		Assert.False(taken.activeSelf);
		Assert.Same(taken, WaveSystem.poolingSystem.Create());
		Assert.True(taken.activeSelf);
	}

	[Fact]
	public void PointersAroundTheShipShowPlanetsAndEnemiesTillTheyAreGone()
	{
		Game.Launch();
		var ship = Game.Ship.transform.position;
		var pointers = Game.All<Pointer>();
		// There are five pointers, one per planet. Each sits on the line to its target, 0.5 plus
		// 2% of the distance out from the ship, so a planet 10 units away gets a pointer 0.7 units
		// from the ship. Only Home's pointer starts green.
		Assert.Equal(5, pointers.Length);
		foreach (var pointer in pointers)
		{
			var towards = (Vector2)(pointer.target.transform.position - ship);
			var expected = (Vector2)ship + towards * ((0.5f + 0.02f * towards.magnitude) / towards.magnitude);
			Assert.True(Vector2.Distance(expected, pointer.transform.position) < 0.01f);
			Assert.Equal(pointer.target.GetComponent<Planet>().homePlanet ? 0.62f : 1, pointer.GetComponent<SpriteRenderer>().color.g);
		}
		var planet = Game.Planet("Planet 1");
		// Half a second after Planet 1 is powered there is exactly one enemy, and its pointer is
		// red. That pointer is gone 0.1 s after Convert.
		planet.powered = true;
		Game.Do("wait 0.5");
		var enemy = Game.All<Enemy>().Single();
		var enemyPointer = Game.All<Pointer>().Single(p => p.target == enemy.gameObject);
		Assert.Equal(Red, enemyPointer.GetComponent<SpriteRenderer>().color);
		Assert.Equal(0.62f, pointers.Single(p => p.target == planet.gameObject).GetComponent<SpriteRenderer>().color.g);
		enemy.Convert();
		Game.Do("wait 0.1");
		Assert.False(enemyPointer);
	}

	[Fact]
	public void ARopePulledHardBreaksLettingGoOfBothEnds()
	{
		Game.Launch();
		var planet = Game.Planet("Planet 3");
		Game.Aim(new Vector3(0, 4));
		Game.Do("click", "wait 2");
		Assert.Single(planet.attachedRopes);
		// Moving the ship 5 units down breaks the rope within 0.1 s and frees Planet 3, and the
		// next click can fire a new rope.
		Game.Ship.transform.position += new Vector3(0, -5, 0);
		Game.Do("wait 0.1");
		Assert.Empty(Game.All<RopeScript>());
		Assert.Empty(planet.attachedRopes);
		Game.Do("click");
		Assert.Single(Game.All<RopeScript>());
	}

	[Fact]
	public void EscapeQuitsAndLLoadsTheGameAfresh()
	{
		Game.Launch();
		Game.Music.AudioLevel = 2;
		Game.Aim(new Vector3(0, 4));
		Game.Do("click", "wait 1");
		Assert.Equal(2, Game.All<Enemy>().Length);
		// L reloads the level. 12 s later no ropes or enemies remain, the ship is disabled and the
		// menu is back at its start, and a second launch behaves as the first did. Escape only
		// sets Application.hasQuit, which Game.Start clears for the next test.
		Game.Do("key L", "wait 12");
		var menu = Game.All<MainMenuSystem>()[0];
		Assert.Empty(Game.All<RopeScript>());
		Assert.Empty(Game.All<Enemy>());
		Assert.False(Game.Ship.enabled);
		Assert.Equal(400, menu.title.transform.position.y);
		Assert.Equal("DEADLINE\n20:00", menu.deadline.text);
		Game.Do("key W", "wait 12");
		Game.Music.AudioLevel = 1;
		Game.Do("wait 1");
		Assert.Single(Game.All<Enemy>());
		Game.Do("key Escape");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void TheBackgroundIsTiledThrustersFlickerAndTheHomePlanetTurns()
	{
		Game.Launch();
		var background = Game.All<Background>()[0].transform;
		var tiles = Game.All<SpriteRenderer>().Where(tile => tile.transform.parent == background).Select(tile => (Vector2)tile.transform.position).ToList();
		// The background holds 400 tiles in a 20 by 20 grid with steps of 20, the tile sprite's
		// size, running from (-200, -200) to (180, 180).
		Assert.Equal(400, tiles.Count);
		Assert.Contains(new Vector2(-200, -200), tiles);
		Assert.Contains(new Vector2(180, 180), tiles);
		Assert.Same(Game.All<Canvas>()[0].gameObject, TheCanvas.instance.gameObject);
		// Home turns 2 degrees per second of Time.time.
		Assert.InRange(Game.Planet("Home").transform.rotation.eulerAngles.z - 2 * Time.time % 360, -0.01f, 0.01f);
		Game.Aim(Game.Ship.transform.position + Vector3.up * 5);
		Game.Do("axis 0 1");
		var thruster = Game.Ship.backCenterThruster;
		var runs = new List<(bool on, float seconds)>();
		// This records 20 s of the back centre thruster's on and off runs. The first and last runs
		// are cut short by the window, so only the ones between are checked: on runs must last 1
		// to 2 s and off runs 0.05 to 0.2 s, each with 0.05 s of slack for frame steps.
		for (int frame = 0; frame < 1000; frame++)
		{
			bool on = thruster.enabled;
			Game.Do("wait 0.02");
			// runs[^1] is the latest run, and a new entry starts whenever the state changes.
			if (runs.Count == 0 || runs[^1].on != on)
				runs.Add((on, 0));
			runs[^1] = (on, runs[^1].seconds + 0.02f);
		}
		foreach (var run in runs.Skip(1).SkipLast(1))
			Assert.InRange(run.seconds, run.on ? 1 : 0.05f, (run.on ? 2 : 0.2f) + 0.05f);
	}
}
