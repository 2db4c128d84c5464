using UnityEngine;

public class QuitRestart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		// L reloads the MainGame scene, restarting the level.
		if (Input.GetKeyDown(KeyCode.L))
		{
			Application.LoadLevel("MainGame");
		}
	}
}
