/*
 * Adds effects tied to power changes on top of PowerableScript. A music layer switches between
 * mute and full volume, and power is pushed out along attached ropes on every powered frame. Each
 * off-to-on or on-to-off change adjusts the shared audio level and checks or unchecks a wave mark.
 * Awake spawns a Pointer for planets off the main power line and for the home planet.
 */
using UnityEngine;

public class Planet : PowerableScript 
{

	public GameObject pointerPrefab;
	private GameObject thePointer;
	private bool audioLayerIsPlaying;
	private bool wasPowered;
	public bool homePlanet;

	// Use this for initialization
	void Start () 
	{

	}

	void Awake()
	{
		GetComponent<AudioSource>().volume = 0.0f;
		// Starting from mainPowerLine keeps planets that are already powered from counting as a
		// new change on their first frame.
		wasPowered = mainPowerLine;
		if(mainPowerLine == false || homePlanet == true)
		{
			GameObject pointer = Instantiate(pointerPrefab, PlayerShipController.instance.transform.position, Quaternion.identity) as GameObject;
			pointer.GetComponent<Pointer>().target = gameObject;
		}
	}

	public override void Update () 
	{
		base.Update();

		if(powered && !audioLayerIsPlaying)
		{
			GetComponent<AudioSource>().volume = 1.0f;
			audioLayerIsPlaying = true;
		}

		if(!powered && audioLayerIsPlaying)
		{
			GetComponent<AudioSource>().volume = 0.0f;
			audioLayerIsPlaying = false;
		}

		if(powered == true)
		{
			foreach(AttachScript attachedRope in attachedRopes)
			{
				attachedRope.Power(powered);
			}
		}

		if(powered == true && wasPowered == false)
		{
			SoundSystem.instance.AudioLevel++;
			wasPowered = true;
			WaveSystem.instance.CheckNextMark();
		}

		if(powered == false && wasPowered == true)
		{
			SoundSystem.instance.AudioLevel--;
			wasPowered = false;
			WaveSystem.instance.UnCheckLastMark();
		}
	}
}
