/*
 * These tests drive the whole MainGame scene through Game's host commands and check flight and
 * power from outside: launching from the menu, steering, firing and fastening ropes, powering
 * planets, the deadline and the music levels. Each fact begins with Game.Start or Game.Launch,
 * which rebuilds the level. The facts run one at a time because the loop's state is static.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightAndPowerTests
{
	/// <summary>
	/// W is pressed a second time one second after the first. The clock still reads 20:00 at 9.5 s
	/// after the first press and 19:56 at 13 s. By then the UI has moved: the title from 400 to
	/// 1200, the button from 200 to -600, the deadline from 700 to 550 and the panel from 670 to
	/// 600.
	/// </summary>
	[Fact]
	public void LaunchHandsTheShipOverAndStartsTheDeadlineOnce()
	{
		Game.Start();
		var menu = Game.All<MainMenuSystem>()[0];
		var camera = Camera.main.transform;
		Game.Do("key W", "wait 1", "key W", "wait 4");
		Assert.True(Game.Ship.enabled && Game.Ship.fakeLaunch);
		Game.Do("wait 4.5");
		Assert.Equal("DEADLINE\n20:00", menu.deadline.text);
		Game.Do("wait 3.5");
		Assert.False(Game.Ship.fakeLaunch);
		Assert.Equal("DEADLINE\n19:56", menu.deadline.text);
		Assert.Equal(1200, menu.title.transform.position.y, 1);
		Assert.Equal(-600, menu.button.transform.position.y, 1);
		Assert.Equal(550, menu.deadline.transform.position.y, 1);
		Assert.Equal(600, menu.panelCheckmarks.transform.position.y, 1);
		Assert.True(Game.Ship.transform.position.y > 1);
		Assert.Equal(Game.Ship.transform.position.y, camera.position.y, 3);
	}

	[Fact]
	public void AxesPushTheShipWithTheThrustersBehindAndTheMouseTurnsItsNose()
	{
		Game.Start();
		// Before launch the controller is disabled, so a second of push leaves the ship at its
		// starting y of -0.5.
		Game.Do("axis 0 1", "wait 1");
		Assert.Equal(-0.5f, Game.Ship.transform.position.y, 3);
		Game.Do("axis 0 0", "key W", "wait 12");
		var ship = Game.Ship.transform;
		var start = ship.position;
		// With the mouse five units straight up, pushing fires the three back thrusters at volume
		// 0.36. With the mouse straight down, 0.1 s is enough to face 180 degrees, exactly one
		// front thruster shows and the volume drops to 0.12.
		Game.Aim(start + Vector3.up * 5);
		Game.Do("axis 0 1", "wait 1");
		Assert.True(ship.position.y > start.y + 0.5f);
		Assert.True(Game.Ship.backCenterThruster.gameObject.activeSelf && Game.Ship.backLeftThruster.gameObject.activeSelf && Game.Ship.backRightThruster.gameObject.activeSelf);
		Assert.False(Game.Ship.frontLeftThruster.gameObject.activeSelf || Game.Ship.frontRightThruster.gameObject.activeSelf);
		Assert.Equal(0.36f, Game.Ship.thrustSound.volume, 3);
		Game.Aim(ship.position + Vector3.up * -5);
		Game.Do("wait 0.1");
		// Precision 0 compares to whole degrees.
		Assert.Equal(180, ship.rotation.eulerAngles.z, 0);
		Assert.True(Game.Ship.frontLeftThruster.gameObject.activeSelf ^ Game.Ship.frontRightThruster.gameObject.activeSelf);
		Assert.Equal(0.12f, Game.Ship.thrustSound.volume, 3);
	}

	/// <summary>
	/// (0, 4) lies inside Planet 3's box of side 3 centred at (0, 4.5), and (0, -3) is Home's
	/// centre. The first click fastens the head and keeps the tail within 0.1 of the ship. The
	/// second click fastens the tail to Home, and the third fires a fresh rope.
	/// </summary>
	[Fact]
	public void ClicksFireARopeFastenItsHeadThenLetItsTailGo()
	{
		Game.Launch();
		Game.Aim(new Vector3(0, 4));
		Game.Do("click", "wait 2");
		var rope = Game.All<RopeScript>().Single();
		Assert.Contains(rope.firstTarget, Game.Planet("Planet 3").attachedRopes);
		Assert.True(Vector2.Distance(rope.secondTarget.transform.position, Game.Ship.transform.position) < 0.1f);
		Game.Aim(new Vector3(0, -3));
		Game.Do("click", "wait 3");
		Assert.Contains(rope.secondTarget, Game.Planet("Home").attachedRopes);
		Game.Do("click");
		Assert.Equal(2, Game.All<RopeScript>().Length);
	}

	[Fact]
	public void ARopeThroughAnAsteroidPowersAPlanetUntilItLetsGo()
	{
		Game.Launch();
		// The asteroid is placed 2.5 units right of the ship. The first rope ties it to Home and
		// the second ties Planet 3 to it, so Planet 3 is linked only through the asteroid.
		var asteroid = Game.Asteroids()[0];
		asteroid.transform.position = Game.BesideShip(2.5f);
		Game.Rope(asteroid.transform.position, new Vector3(0, -3));
		var rope = Game.Rope(new Vector3(0, 4), asteroid.transform.position);
		var planet = Game.Planet("Planet 3");
		var line = rope.GetComponent<LineRenderer>();
		var pointer = Game.All<Pointer>().Single(p => p.target == planet.gameObject).GetComponent<SpriteRenderer>();
		var waves = WaveSystem.instance;
		// Every sign of power flips together: the rope's line and the planet's pointer go to green
		// 0.62, the planet's sound goes to full, the first checkmark takes the completed sprite
		// and the music goes to level 1.
		void Powered(bool on)
		{
			Assert.Equal(on, planet.powered);
			Assert.Equal(on ? 0.62f : 1, line.startColor.g);
			Assert.Equal(on ? 1 : 0, planet.GetComponent<AudioSource>().volume);
			Assert.Equal(on ? 0.62f : 1, pointer.color.g);
			Assert.Same(on ? waves.completedCheckMark : waves.uncompletedCheckMark, waves.checkMarks[0].sprite);
			Assert.Equal(on ? 1 : 0, Game.Music.AudioLevel);
		}
		Powered(true);
		asteroid.GetComponent<PowerableScript>().DisconnectAll();
		Game.Do("wait 0.1");
		Powered(false);
	}

	/// <summary>
	/// Launch has already used 12 s. 1197 more bring the clock to 00:00, and 1.5 s after that it
	/// reads FAILED, with the thanks text moved to y 590.
	/// </summary>
	[Fact]
	public void TheDeadlineRunsOutToFailed()
	{
		Game.Launch();
		var deadline = WaveSystem.instance.countdownText;
		Game.Do("wait 1197");
		Assert.Equal("DEADLINE\n00:00", deadline.text);
		Game.Do("wait 1.5");
		Assert.Equal("FAILED\n00:00", deadline.text);
		Assert.Equal(590, WaveSystem.instance.thanks.transform.position.y, 1);
	}

	/// <summary>
	/// Powered is set on all five planets, Home included, without any ropes. 65 s after launch the
	/// clock stops at 18:57 under SCORE, and the music reaches level 4, the last pair of clips
	/// MainGame builds.
	/// </summary>
	[Fact]
	public void TheFourthPoweredPlanetStopsTheDeadlineAtTheScore()
	{
		Game.Launch();
		Game.Do("wait 60");
		foreach (var planet in Game.All<Planet>())
			planet.powered = true;
		Game.Do("wait 5");
		Assert.Equal("SCORE \n18:57", WaveSystem.instance.countdownText.text);
		Assert.Equal(590, WaveSystem.instance.thanks.transform.position.y, 1);
		Assert.Equal(4, Game.Music.AudioLevel);
	}

	/// <summary>
	/// Level n plays sounds[2n] on the first source, then sounds[2n+1] on the second once the
	/// eight-second intro has run. At level 0 that happens by 8.5 s. After a change to level 2, its
	/// loop, sounds[5], has not started by 7.5 s but has by 8.5 s.
	/// </summary>
	[Fact]
	public void EachMusicLevelPlaysItsFirstClipThenItsSecondIfTheLevelHolds()
	{
		Game.Start();
		var music = Game.Music;
		Game.Do("wait 1");
		Assert.True(music.theAudioSource.isPlaying);
		Assert.Same(music.sounds[0], music.theAudioSource.clip);
		Game.Do("wait 7.5");
		Assert.True(music.theAudioSource2.isPlaying);
		Assert.Same(music.sounds[1], music.theAudioSource2.clip);
		// Within a second of a level change, the first source switches to the new intro and the
		// second source stops.
		music.AudioLevel = 1;
		Game.Do("wait 1");
		Assert.True(music.theAudioSource.isPlaying);
		Assert.Same(music.sounds[2], music.theAudioSource.clip);
		Assert.False(music.theAudioSource2.isPlaying);
		music.AudioLevel = 2;
		Game.Do("wait 7.5");
		Assert.False(music.theAudioSource2.isPlaying);
		Game.Do("wait 1");
		Assert.True(music.theAudioSource2.isPlaying);
		Assert.Same(music.sounds[5], music.theAudioSource2.clip);
	}
}
