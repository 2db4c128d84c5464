/*
 * Blinks the renderer at random intervals. With onLonger set, each on phase lasts 1 to 2 seconds
 * and off phases use minRange to maxRange.
 */
using UnityEngine;

public class FlickerSpriteScript : MonoBehaviour 
{
	private float interval;
	private float currentTime;
	[Range(0.0f, 5.0f)]
	public float minRange;
	[Range(0.0f, 5.0f)]
	public float maxRange;
	public bool onLonger;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentTime += Time.deltaTime;
		
		// interval starts at zero, so the first frame already toggles.
		if(currentTime > interval)
		{
			renderer.enabled = !renderer.enabled;
			if(renderer.enabled == true && onLonger)
			{
				interval = Random.Range(1.0f, 2.0f);
			}
			else
			{
				interval = Random.Range(minRange, maxRange);
			}

			currentTime = 0.0f;
		}
	}
}
