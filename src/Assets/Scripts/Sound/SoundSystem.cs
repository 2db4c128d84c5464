/*
 * Plays a pair of clips per audio level. Setting AudioLevel starts Play, which plays clip 2×level,
 * waits for that clip's length, and then plays clip 2×level+1 only if the level has not changed in
 * the meantime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundSystem : MonoBehaviour {

	public static SoundSystem instance;
	public List<AudioClip> sounds;
	public AudioSource theAudioSource;
	public AudioSource theAudioSource2;

	private int audioLevel;

	public int AudioLevel {
		get
		{
			return audioLevel;
		}
		set
		{
			audioLevel = value;
			StartCoroutine("Play");
		}
	}

	// Use this for initialization
	void Start () {
		instance = this;
	}

	void Awake() {
		AudioLevel = 0;
	}

	IEnumerator Play()
	{
		var theAudioLevel = audioLevel;		
		

		theAudioSource.clip = sounds[theAudioLevel * 2];
		// Level 1 uses clips 2 and 3; Awake sets level 0, so sounds needs at least two clips.
		theAudioSource2.clip = sounds[theAudioLevel * 2 + 1];

		theAudioSource.Play();
		yield return new WaitForSeconds(theAudioSource.clip.length);

		if(theAudioLevel == audioLevel)
			theAudioSource2.Play();
	}
}
