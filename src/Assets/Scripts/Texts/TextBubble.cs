using UnityEngine;

/// <summary>
/// Holds references only and has no behaviour.
/// </summary>
public class TextBubble : MonoBehaviour {
	public Transform target;
	public Canvas theCanvas;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
