using UnityEngine;


public class SimpleRotate : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The angle is absolute, 2 degrees per second of game time. At 90 s it is 180 degrees, and
        // it overrides any other rotation.
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 2 * Time.time));
    }
}
