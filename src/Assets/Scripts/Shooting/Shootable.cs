/*
 * Handles a hit. An object with an Enemy component gets an explosion and a camera shake, is
 * converted after 0.2 s, and loses this component after 0.2 s. Any other object loses 0.5 health
 * per hit and, at zero or below, is disconnected from power and returned to the asteroid pool.
 */
using UnityEngine;

public class Shootable : MonoBehaviour {
	public GameObject explosionPrefab;

	public float health = 1;
	// Use this for initialization
	void Start () {
	
	}
	void Update() {
		if(GetComponent<PowerableScript>().powered) {
		}
	}
	
	void hack () {
		GetComponent<Enemy>().Convert();
	}
	public void Damage (float damage) {
		if(GetComponent<Enemy>() != null) {
			Invoke("hack", 0.2f);
			Destroy(this, 0.2f);

			var explosion = Instantiate(explosionPrefab) as GameObject;
			explosion.transform.position = transform.position;
			iTween.ShakePosition(Camera.main.transform.parent.gameObject, iTween.Hash("time", 0.2f, "amount", new Vector3(0.15f, 0.15f, 0)));

			return;
		}
			// Fixed step: the default health of 1 reaches 0 on the second hit.
			health -= 0.5f;
		if(health <= 0) {
			PowerableScript ps = GetComponent<PowerableScript>();
			ps.DisconnectAll();
			WaveSystem.poolingSystem.Remove(gameObject);
		}
		var explosion1 = Instantiate(explosionPrefab) as GameObject;
		explosion1.transform.position = transform.position;
		iTween.ShakePosition(Camera.main.transform.parent.gameObject, iTween.Hash("time", 0.2f, "amount", new Vector3(0.15f, 0.15f, 0)));
	}
}
