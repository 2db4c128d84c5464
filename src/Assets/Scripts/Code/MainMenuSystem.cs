/*
 * Runs the menu's launch sequence once W is pressed. The title and button slide away while the
 * camera moves down. Timed Invoke calls then shake the ship and raise smoke, enable the player
 * controller with a forced upward launch, end that forced launch and finally start the wave
 * countdown. Each step schedules the next by method name, so renaming a step breaks the chain
 * without any error.
 */
using UnityEngine;

public class MainMenuSystem : MonoBehaviour 
{
	/// <summary>
	/// Guards MoveCameraDown so repeated W presses cannot restart the sequence.
	/// </summary>
	private bool cameramoved;
	public Transform cameraTarget;
	public UnityEngine.UI.Image title, button;
	public UnityEngine.UI.Text deadline;
	public GameObject panelCheckmarks, playerShip;
	public GameObject backSmoke, frontLeftSmoke, frontRightSmoke;
	public AudioSource audio;
	// Use this for initialization
	void Start () 
	{
		iTween.MoveBy(title.gameObject, iTween.Hash("y", 0, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.W))
			MoveCameraDown();
	}

	void MoveCameraDown()
	{
		if(cameramoved == true)
			return;

		cameramoved = true;
		iTween.MoveBy(title.gameObject, iTween.Hash("y", 800, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f));
		iTween.MoveBy(button.gameObject, iTween.Hash("y", -800, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f));
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", cameraTarget.position.y, "easetype", iTween.EaseType.easeInOutSine, "time", 2.0f));
		// Waits out the 2 second camera move.
		Invoke("StartCountDown", 2.0f);
	}

	void StartCountDown()
	{
		audio.Play();
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("time", 5.0f, "amount", new Vector3(0.1f, 0.1f, 0.0f)));
		iTween.ShakePosition(playerShip, iTween.Hash("time", 3.0f, "amount", new Vector3(0.03f, 0.03f, 0.0f)));
		iTween.MoveBy(backSmoke, iTween.Hash("time", 1.0f, "y",  1.5f, "delay", 3.0f));
		iTween.MoveBy(frontLeftSmoke, iTween.Hash("time", 5.0f, "y",  1.5f));
		iTween.MoveBy(frontRightSmoke, iTween.Hash("time", 5.0f, "y", 1.5f));
		Invoke("Launch", 2.9f);
	}

	void Launch()
	{
		// fakeLaunch makes the controller push straight up without turning toward the mouse.
		playerShip.GetComponent<PlayerShipController>().fakeLaunch = true;
		playerShip.GetComponent<PlayerShipController>().enabled = true;		
		iTween.MoveBy(panelCheckmarks, iTween.Hash("y", -70, "easetype", iTween.EaseType.easeInOutElastic, "time", 2.0f, "delay", 6.0f));
		iTween.MoveBy(deadline.gameObject, iTween.Hash("y", -150, "easetype", iTween.EaseType.easeInOutElastic, "time", 2.0f, "delay", 3.0f));
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("time", 0.5f, "amount", new Vector3(0.5f, 0.5f, 0.0f)));
		// After one second of forced thrust, control returns to the player, and the wave countdown
		// starts 4 seconds after that.
		Invoke("StopFake", 1.0f);
	}

	void StopFake()
	{
		Invoke("startcd", 4);
		playerShip.GetComponent<PlayerShipController>().fakeLaunch = false;
		iTween.MoveBy(backSmoke, iTween.Hash("time", 10.0f, "y",  -2.0f, "delay", 2.0f, "ease", iTween.EaseType.linear));
		iTween.MoveBy(frontLeftSmoke, iTween.Hash("time", 10.0f, "y",  -2.0f, "delay", 4.0f, "ease", iTween.EaseType.linear));
		iTween.MoveBy(frontRightSmoke, iTween.Hash("time", 10.0f, "y",  -2.0f, "delay", 4.0f, "ease", iTween.EaseType.linear));
	}

	void startcd()
	{
		WaveSystem.instance.StartCountDown();
	}
}
