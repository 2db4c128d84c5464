// The MainGame scene as the Unity scene would hold it, built in code for the stand-in engine.
// Art is blank: sprites with a size, silent clips with a length. The canvas is 800 by 600 pixels.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class MainGame
{
	// The project's settings, then the level.
	public static void Start()
	{
		// The order sets each layer's number, because NameToLayer returns the list index: Default
		// is 0, Player 1 and RopeHeadLayer 2.
		LayerMask.names = new List<string> { "Default", "Player", "RopeHeadLayer" };
		// Layers 2 and 1 are the rope ends and the ship set up below. Each call adds both orders
		// of the pair, so Collide sends no OnCollisionEnter2D between two rope ends or between a
		// rope end and the ship.
		Physics2D.IgnoreLayerCollision(2, 2);
		Physics2D.IgnoreLayerCollision(2, 1);
		// The level is registered by name so that Application.LoadLevel("MainGame") can rebuild
		// it. Load clears the old objects, runs Build and then sends Awake.
		PlayerLoop.levels["MainGame"] = Build;
		PlayerLoop.Load("MainGame");
	}

	static void Build()
	{
		// Prefabs are built first as ordinary objects and wired into the scripts below. The loop
		// after the tile then takes them out of the scene together with all their children.
		var pointer = Make("Pointer", 0, 0);
		pointer.AddComponent<Pointer>();
		pointer.AddComponent<SpriteRenderer>().sprite = Art(0.3f);
		var explosion = Make("Explosion", 0, 0);
		explosion.AddComponent<Explosion>();
		explosion.AddComponent<SpriteRenderer>().sprite = Art(1);

		var rope = Make("Rope", 0, 0);
		var ropeScript = rope.AddComponent<RopeScript>();
		ropeScript.ropeMass = 0.02f;
		// Both rope ends are children of the rope, so taking the rope prefab out of the scene
		// takes them out too.
		ropeScript.firstTarget = RopeEnd("First", ropeScript);
		ropeScript.secondTarget = RopeEnd("Second", ropeScript);

		var asteroid = Make("Asteroid", 0, 0);
		asteroid.AddComponent<Shootable>().explosionPrefab = explosion;
		asteroid.AddComponent<PowerableScript>();
		// The asteroid gets mass 10, drag 0.5 and a 1 by 1 box. WorldTests expects pooled
		// asteroids to have mass 10 times their scale.
		Body(asteroid, 10, 0.5f, 1);

		var enemy = Make("Enemy", 0, 0);
		var enemyScript = enemy.AddComponent<Enemy>();
		enemyScript.pointerPrefab = pointer;
		enemyScript.marker = Make("Marker", 0, 0, enemy.transform);
		var turret = enemy.AddComponent<Turret>();
		turret.theHead = Make("Head", 0, 0, enemy.transform);
		// This red is the colour WorldTests compares against to tell a free enemy from a converted
		// one.
		turret.theHead.AddComponent<SpriteRenderer>().color = new Color(0.8f, 0.13f, 0.31f, 1);
		turret.ps = enemy.AddComponent<PowerableScript>();
		enemy.AddComponent<LineRenderer>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<Shootable>().explosionPrefab = explosion;
		Body(enemy, 5, 0.2f, 1);

		var tile = Make("Tile", 0, 0).AddComponent<SpriteRenderer>();
		tile.sprite = Art(20);
		// This must run after every prefab and its children are made, because Prefab walks the
		// descendants once and anything added later would stay in the scene.
		foreach (var prefab in new[] { pointer, explosion, rope, asteroid, enemy, tile.gameObject })
			PlayerLoop.Prefab(prefab);

		// UI positions are pixels on the 800 by 600 canvas. The title and button are centred on x
		// 400. The deadline at y 700 and the checkmark panel at 670 begin above the top edge, and
		// FlightAndPowerTests expects them at 550 and 600 after launch.
		var canvas = Make("Canvas", 0, 0);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<TheCanvas>();
		var title = Make("War at the Sanctuary", 400, 400, canvas.transform).AddComponent<Image>();
		var button = Make("Press W to launch", 400, 200, canvas.transform).AddComponent<Image>();
		var deadline = Text(canvas, "Deadline", 700, "DEADLINE\n20:00");
		var thanks = Text(canvas, "Thanks", 700, "Thanks for playing!");
		var panel = Make("Checkmarks", 400, 670, canvas.transform);
		// One blank sprite is shared by all four checkmarks and is also handed to the wave system
		// as the uncompleted mark. The completed mark is a separate instance, so tests can tell
		// the two apart by reference.
		var blank = Art(32);
		var checkMarks = new Image[4];
		for (int i = 0; i < 4; i++)
		{
			// The checkmarks are centred on x 400 in steps of 40: checkmark 1 sits at 340 and
			// checkmark 4 at 460.
			checkMarks[i] = Make("Checkmark " + (i + 1), 340 + 40 * i, 670, panel.transform).AddComponent<Image>();
			checkMarks[i].sprite = blank;
		}

		var ship = Make("Ship", 0, -0.5f);
		ship.tag = "Player";
		ship.layer = 1;
		// Size 0 gives the ship no collider, only a zero-sized sprite.
		Body(ship, 1, 3, 0);
		var shipScript = ship.AddComponent<PlayerShipController>();
		// While disabled, the controller gets no Start and no updates from the loop, so axis input
		// before launch leaves the ship at y -0.5.
		shipScript.enabled = false;
		shipScript.ropePrefab = rope;
		shipScript.hingeJoint2D = ship.AddComponent<HingeJoint2D>();
		shipScript.halfwayJoint2D = ship.AddComponent<HingeJoint2D>();
		// In the physics step a joint's reach is the sum of both anchors' lengths, so this joint
		// lets its connected body stay up to 0.3 units away. A joint with no connected body is
		// skipped.
		shipScript.halfwayJoint2D.connectedAnchor = new Vector2(0.3f, 0);
		// Every thruster starts inactive and flickers with a range of 0.05 to 0.2. Only the back
		// centre thruster has onLonger set.
		shipScript.backCenterThruster = Thruster(ship, "Back centre thruster", 0, -0.5f, true);
		shipScript.backLeftThruster = Thruster(ship, "Back left thruster", -0.2f, -0.5f, false);
		shipScript.backRightThruster = Thruster(ship, "Back right thruster", 0.2f, -0.5f, false);
		shipScript.frontLeftThruster = Thruster(ship, "Front left thruster", -0.2f, 0.4f, false);
		shipScript.frontRightThruster = Thruster(ship, "Front right thruster", 0.2f, 0.4f, false);
		shipScript.backCenterTrail = ship.AddComponent<TrailRenderer>();
		// Each Sound call adds its own AudioSource with a one-second clip, so setting the thrust
		// clip leaves the fire source untouched.
		shipScript.thrustSound = Sound(ship, 1);
		shipScript.fireSound = Sound(ship, 1);

		// The camera hangs under a separate rig at the origin. WorldTests checks that this rig
		// moves away from zero after a hit.
		var camera = Make("Main Camera", 0, 10, Make("Camera rig", 0, 0).transform);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<FollowCamera>().target = ship.transform;

		var music = Make("Music", 0, 0).AddComponent<SoundSystem>();
		for (int i = 0; i < 10; i++)
			music.sounds.Add(new AudioClip { name = "Level " + i / 2 + (i % 2 == 0 ? " intro" : " loop"), length = 8 });
		music.theAudioSource = music.gameObject.AddComponent<AudioSource>();
		music.theAudioSource2 = music.gameObject.AddComponent<AudioSource>();

		var waves = Make("Waves", 0, 0).AddComponent<WaveSystem>();
		waves.countdownText = deadline;
		waves.checkMarks = checkMarks;
		waves.uncompletedCheckMark = blank;
		waves.completedCheckMark = Art(32);
		waves.thanks = thanks;
		waves.asteroidPrefab = asteroid;

		// At scale 1 the trigger box spans x -15 to 15 and y 18 to 26 around its centre at (0,
		// 22). Because it is a trigger, the collision pass leaves it out.
		var field = Make("Asteroid field", 0, 22).AddComponent<GenerateAsteroids>();
		var fieldBox = field.gameObject.AddComponent<BoxCollider2D>();
		fieldBox.size = new Vector2(30, 8);
		fieldBox.isTrigger = true;
		field.minCount = 6;
		field.maxCount = 14;

		// Home is the largest planet, at size 4. Planet also gives it the main power line and the
		// rotation, both chosen by the name "Home".
		Planet(pointer, "Home", 0, -3, 4).homePlanet = true;
		Planet(pointer, "Planet 1", 5.5f, -3, 3);
		Planet(pointer, "Planet 2", -5.5f, -3, 3);
		Planet(pointer, "Planet 3", 0, 4.5f, 3);
		Planet(pointer, "Planet 4", 5.5f, 4.5f, 3);

		var spawner = Make("Enemy spawner", 0, 0).AddComponent<EnemySpawner>();
		spawner.enemyPrefab = enemy;
		// There are three fixed spawn points, 14 units out: to the west and east at y 8, and
		// straight south.
		spawner.spawnLocations.Add(Make("Spawn west", -14, 8).transform);
		spawner.spawnLocations.Add(Make("Spawn east", 14, 8).transform);
		spawner.spawnLocations.Add(Make("Spawn south", 0, -14).transform);

		var menu = Make("Menu", 0, 0).AddComponent<MainMenuSystem>();
		menu.cameraTarget = Make("Camera target", 0, 0.5f).transform;
		menu.title = title;
		menu.button = button;
		menu.deadline = deadline;
		menu.panelCheckmarks = panel;
		menu.playerShip = ship;
		menu.backSmoke = Smoke("Back smoke", 0, -1);
		menu.frontLeftSmoke = Smoke("Front left smoke", -0.8f, -0.8f);
		menu.frontRightSmoke = Smoke("Front right smoke", 0.8f, -0.8f);
		menu.audio = Sound(menu.gameObject, 5);

		var background = Make("Background", 0, 0);
		// Make always puts z at 0, so the background's depth of 10 has to be set afterwards.
		background.transform.position = new Vector3(0, 0, 10);
		background.AddComponent<Background>().tile = tile;
		Make("Game", 0, 0).AddComponent<QuitRestart>();
	}

	/// <summary>
	/// Make sets the parent before the position and always uses z 0.
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The sprite is a square of side size, centred at the origin, with no depth.
	/// </summary>
	static Sprite Art(float size) => new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(size, size, 0)) };

	static AudioSource Sound(GameObject go, float length)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip { length = length };
		return source;
	}

	// A box collider of the given size, where the size is not zero.
	static Rigidbody2D Body(GameObject go, float mass, float drag, float size)
	{
		var body = go.AddComponent<Rigidbody2D>();
		(body.mass, body.drag) = (mass, drag);
		// Size 0 means no collider at all, as for the ship. Every call still adds a
		// SpriteRenderer, so calling Body twice on one object would give it two.
		if (size > 0)
			go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		go.AddComponent<SpriteRenderer>().sprite = Art(size);
		return body;
	}

	static AttachScript RopeEnd(string name, RopeScript rope)
	{
		var end = Make(name, 0, 0, rope.transform);
		// Layer 2 is RopeHeadLayer, which is excluded from collisions with other rope ends and
		// with the ship.
		end.layer = 2;
		var attach = end.AddComponent<AttachScript>();
		attach.ropeScript = rope;
		Body(end, 0.05f, 0, 0.3f);
		end.AddComponent<AudioSource>();
		return attach;
	}

	static Text Text(GameObject canvas, string name, float y, string text)
	{
		// Every text is centred on x 400; only its height varies.
		var ui = Make(name, 400, y, canvas.transform).AddComponent<Text>();
		ui.text = text;
		return ui;
	}

	static SpriteRenderer Thruster(GameObject ship, string name, float x, float y, bool onLonger)
	{
		var thruster = Make(name, x, y, ship.transform);
		// The thruster is deactivated before its flicker script is added. The flight test expects
		// the three back thrusters to become active under a forward push.
		thruster.SetActive(false);
		var flicker = thruster.AddComponent<FlickerSpriteScript>();
		(flicker.minRange, flicker.maxRange, flicker.onLonger) = (0.05f, 0.2f, onLonger);
		return thruster.AddComponent<SpriteRenderer>();
	}

	static GameObject Smoke(string name, float x, float y)
	{
		// Smoke is not parented, so its coordinates are world positions around the origin.
		var smoke = Make(name, x, y);
		smoke.AddComponent<SpriteRenderer>().sprite = Art(1);
		return smoke;
	}

	static Planet Planet(GameObject pointer, string name, float x, float y, float size)
	{
		var planet = Make(name, x, y).AddComponent<Planet>();
		planet.pointerPrefab = pointer;
		// Only Home gets the main power line, and the comparison is by exact name.
		planet.mainPowerLine = name == "Home";
		planet.gameObject.AddComponent<AudioSource>();
		// Mass 1000 matters when a planet is hinged to a body of mass 1. The joint correction is
		// shared by inverse mass, so the planet moves a thousandth as far as the other body.
		Body(planet.gameObject, 1000, 1, size);
		if (planet.mainPowerLine)
			planet.gameObject.AddComponent<SimpleRotate>();
		return planet;
	}
}
