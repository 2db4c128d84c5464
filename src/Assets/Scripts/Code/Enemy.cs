/*
 * Pulls a hostile ship toward its target every physics step until its PowerableScript is powered,
 * then turns it into an ally. The static numEnemies count rises in Awake and falls on conversion.
 * Awake also spawns a Pointer aimed at this object.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public GameObject pointerPrefab, target, alliedPrefab;
	public float strength = 0.3f;
	public GameObject marker;

	public static int numEnemies = 0; 
	// Use this for initialization
	void Start () {

	}

	void Awake()
	{
		numEnemies++;
		GameObject pointer = Instantiate(pointerPrefab, PlayerShipController.instance.transform.position, Quaternion.identity) as GameObject;
		pointer.GetComponent<Pointer>().target = gameObject;

		if(target == null)
		{
			target = PlayerShipController.instance.gameObject;
		}
		Vector3 pos = marker.transform.position;
		pos.y += 0.5f;
		marker.transform.position = pos;
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<PowerableScript>().powered == true)
			Convert();
	}

	public void Convert()
	{
		GetComponent<Turret>().theHead.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		numEnemies--;
		// Destroy(this) removes only this component, so the pull stops while the turret stays.
		Destroy(this);
		Destroy(marker);
	}

	void FixedUpdate()
	{
		Vector2 direction = (target.transform.position - transform.position);
		direction.Normalize();
		// The unit direction is scaled to strength/3, so the default 0.3 pushes with force 0.1.
		direction.Scale(new Vector3(strength/3, strength/3, 0));
		GetComponent<Rigidbody2D>().AddForce(direction);
	}
}
