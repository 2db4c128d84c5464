using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds clips assigned in the inspector; it has no behaviour of its own.
/// </summary>
public class Audios : MonoBehaviour 
{
	//This is the list that will be filled in from the inspector
	public List<AudioClip> audioClips;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
