/*
 * Fills a 400 by 400 unit square around the origin with tile copies at start, each parented to
 * this object.
 */
using UnityEngine;

public class Background : MonoBehaviour 
{
	public SpriteRenderer tile;

	// Use this for initialization
	void Start () 
	{
		DoTiling();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void DoTiling()
	{
		// Each step is the sprite's full size, so a 2-unit tile gives 200 by 200 copies.
		for(float i = -200; i < 200; i += tile.sprite.bounds.extents.x * 2)
		{
			for(float j = -200; j < 200; j += tile.sprite.bounds.extents.y * 2)
			{
				SpriteRenderer renderer = Instantiate(tile, new Vector3(i, j, transform.position.z), Quaternion.identity) as SpriteRenderer;
				renderer.transform.parent = this.transform;
			}
		}
	}
}
