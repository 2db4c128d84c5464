/*
 * Picks the nearest shootable target within range every frame, aims the head at it, and fires
 * every reloadSeconds from a coroutine with a 0.1 s laser flash. A turret without an Enemy
 * component works only while powered and ignores targets that have ropes attached. An enemy turret
 * targets only roped objects and skips other turrets. Update sets target, and Shoot reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Turret : MonoBehaviour {
	public GameObject theHead;

	public PowerableScript ps;
	public float range = 2;
	public float reloadSeconds = 5;

	private Transform target;

	// Use this for initialization
	void Start () {
	
	}
	bool IsEnemy {
		get
		{
			return GetComponent<Enemy>() != null;
		}
	}
	void Awake() {
		DisableLaser();
		// Shoot waits before each shot, so the first shot comes reloadSeconds after Awake.
		StartCoroutine("Shoot");
	}

	// Update is called once per frame
	void Update () {
		if(!IsEnemy && !ps.powered) {
			target = null;
			return;
		}
		if(!IsEnemy)
			GetComponent<Turret>().theHead.GetComponent<SpriteRenderer>().color = new Color(0.8f, 1f, 0.8f, 1);
		var allColliders = Physics2D.OverlapCircleAll(transform.position, range);

		float dist2Target = 0;
		Collider2D closestCollider = null;

		foreach(var collider in allColliders) {
			if(collider.GetComponent<Shootable>() == null)
				continue;

			if(!IsEnemy && collider.GetComponent<PowerableScript>().attachedRopes.Count > 0)
				continue;
			if(IsEnemy && collider.GetComponent<PowerableScript>().attachedRopes.Count == 0)
				continue;
			if(IsEnemy && collider.GetComponent<Turret>() != null)
				continue;
			float distance = Vector2.Distance(collider.transform.position, transform.position);
            // A dist2Target of 0 means there is no candidate yet, so the first valid collider is
            // always taken.
            if (dist2Target == 0 || distance < dist2Target)
            {
                closestCollider = collider;
                dist2Target = distance;
            }
		}
        if (closestCollider != null)
        {
            target = closestCollider.transform;
        }
        else
        {
            target = null;
        }

		UpdateLaser();
	}

	IEnumerator Shoot()
	{
		while (true)
		{
			yield return new WaitForSeconds(reloadSeconds);
			// Checked again because an enemy's Shootable removes itself 0.2 s after being hit.
			if(target != null && target.GetComponent<Shootable>() != null) {
				EnableLaser();
				Invoke("DisableLaser", 0.1f);
				target.GetComponent<Shootable>().Damage (0.2f);
			}
		}

	}
	void UpdateLaser() {
		if(target != null)
		{
			var direction = (Vector2)(target.transform.position - transform.position);
			
			// Atan2 gives the angle from +x; subtracting 90 degrees turns the head's local up axis
			// toward the target.
			theHead.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90));
			
			var lineRenderer = GetComponent<LineRenderer>();
			if(lineRenderer.enabled) {
				lineRenderer.SetPosition(0, new Vector3(transform.position.x, transform.position.y));
				lineRenderer.SetPosition(1, new Vector3(target.transform.position.x, target.transform.position.y));
			}
		}
	}

	void EnableLaser() {
		var lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.enabled = true;
		UpdateLaser();
		audio.Play();

	}

	void DisableLaser() {
		
		var lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.enabled = false;
	}
}
