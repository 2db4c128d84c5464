using UnityEngine;

public class TheCanvas : MonoBehaviour {
	public static TheCanvas instance;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Set in Awake so other scripts can use it from their Start.
	/// </summary>
	void Awake ()
	{
		instance = this;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
