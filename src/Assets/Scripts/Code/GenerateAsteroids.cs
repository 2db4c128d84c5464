/*
 * Scatters pooled asteroids inside this object's 2D collider bounds at start, each with a random
 * rotation, a scale from 0.6 to 2, a small spin and a mass multiplied by its scale.
 */
using UnityEngine;

public class GenerateAsteroids : MonoBehaviour 
{
	[Range(1, 255)]
	public int minCount;
	[Range(1, 255)]
	public int maxCount;
	// Use this for initialization
	void Start () 
	{
		// The int overload excludes maxCount, so minCount 3 and maxCount 6 give 3 to 5 asteroids.
		int asteroidNumber = Random.Range(minCount, maxCount);
		for(int i = asteroidNumber; i > 0; i--)
		{
			GameObject go = WaveSystem.poolingSystem.Create();			
			Vector2 pos = new Vector2(Random.Range(collider2D.bounds.min.x, collider2D.bounds.max.x), Random.Range(collider2D.bounds.min.y, collider2D.bounds.max.y));
			go.transform.position = pos;
			go.transform.Rotate(Vector3.forward, Random.Range(0, 360));
			float scale = Random.Range(0.6f, 2.0f);
			go.transform.localScale = new Vector3(scale, scale, scale);
			go.rigidbody2D.mass = go.rigidbody2D.mass * scale;
			go.rigidbody2D.AddTorque(Random.Range(-0.1f, 0.1f));

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
