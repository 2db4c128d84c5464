using UnityEngine;

public class FollowCamera : MonoBehaviour {
	public Transform target;
	public bool notenabled = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The camera holds still until the target first reaches its height, then tracks it every
		// frame.
		if (notenabled)
		{
			if (target.position.y >= transform.position.y)
				notenabled = false;
			return;
		}
		Vector3 newPos = new Vector3(target.position.x, target.position.y, transform.position.z);
		transform.position = newPos;
	}

}
