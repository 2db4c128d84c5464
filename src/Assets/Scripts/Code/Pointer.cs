/*
 * Keeps an arrow beside the player ship, turned toward its target and coloured green for powered
 * or home planets, white for other planets and red for enemies. The arrow destroys itself once the
 * target is gone or is neither a Planet nor an Enemy, as after an enemy's Convert removes its
 * Enemy component.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {
	public GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(target == null)
		{
			Destroy(gameObject, 0);
			return;
		}

		float angle;
		Vector2 direction = target.transform.position - PlayerShipController.instance.transform.position;
        angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle - 45 + 180));

		Vector3 position = PlayerShipController.instance.transform.position;
		position.z -= 0.1f;

		// The arrow sits 0.5 plus 2% of the distance from the ship, so a target 50 units away puts
		// it 1.5 out.
		transform.position = position + Quaternion.Euler(new Vector3(0, 0, angle - 90)) * new Vector3(0, .5f + (direction.magnitude * 0.02f), 0);

		Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		if(target.GetComponent<Planet>() != null)
			color = target.GetComponent<Planet>().powered || target.GetComponent<Planet>().homePlanet ? new Color(0.13f, 0.62f, 0.31f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);
		else if(target.GetComponent<Enemy>() != null)
			color = new Color(0.8f, 0.13f, 0.31f, 1.0f);
		else
			Destroy(gameObject);

		GetComponent<SpriteRenderer>().color = color;
	}
}
