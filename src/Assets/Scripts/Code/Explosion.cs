using UnityEngine;

public class Explosion : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Awake schedules the destroy as soon as the object is instantiated.
	/// </summary>
	void Awake()
	{
		//Here we are just destroying the explosion object 2.4s after it is launched so that the 
		//particles don't abruptly cut off or just disappear.
		Destroy(gameObject, 2.4f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
