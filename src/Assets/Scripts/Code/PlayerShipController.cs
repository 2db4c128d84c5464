/*
 * Drives the player ship. FixedUpdate turns it toward the mouse, lights the thrusters that match
 * the input relative to its facing, sets the thrust volume and pushes the body, and mouse clicks
 * fire a rope in two stages. A static instance is set in Awake so other scripts can reach the
 * ship. fakeLaunch replaces input with straight up and holds the rotation.
 */
using UnityEngine;

public class PlayerShipController : MonoBehaviour 
{
	public static PlayerShipController instance;
	public int ropeState;
	public GameObject ropePrefab;
	private RopeScript loadedRope;
	public HingeJoint2D hingeJoint2D;
	public HingeJoint2D halfwayJoint2D;
	public float thrusterStrength = 5.0f;

	public SpriteRenderer backCenterThruster;
	public SpriteRenderer backLeftThruster;
	public SpriteRenderer backRightThruster;
	public SpriteRenderer frontLeftThruster;
	public SpriteRenderer frontRightThruster;

	public TrailRenderer backCenterTrail;

	public bool fakeLaunch;
	
	public AudioSource thrustSound;
	public AudioSource fireSound;


	// Use this for initialization
	void Start () 
	{
	
	}

	void Awake()
	{
		instance = this;
	}

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			FireRope();
			fireSound.Play();
		}
	}

	void FixedUpdate()
	{
		Vector2 newPosDelta = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

		if(fakeLaunch == true)
		{
			newPosDelta = new Vector2(0.0f, 1.0f);
		}

		// Normalizing gives diagonal input the same force as straight input. No input stays zero,
		// so no thrusters light and no force is added.
		newPosDelta.Normalize();

		Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 direction = (Input.mousePosition - screenPosition);
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		
		if(fakeLaunch == false)
			transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle-90.0f));

		// Thrusters are chosen from the move direction in the ship's own frame.
		Vector3 localDirection = Quaternion.Inverse(transform.rotation) * newPosDelta;
		localDirection.Normalize();

		frontLeftThruster.gameObject.SetActive(localDirection.y < 0f && localDirection.x > 0f);
		frontRightThruster.gameObject.SetActive(localDirection.y < 0f && localDirection.x < 0f);

		backLeftThruster.gameObject.SetActive (localDirection.y > 0f && localDirection.x > -.2f);
		backRightThruster.gameObject.SetActive (localDirection.y > 0f && localDirection.x < .2f);
		// Moving the way the ship faces gives local (0, 1), which lights both back side thrusters
		// and the centre one.
		backCenterThruster.gameObject.SetActive(localDirection.y > 0.0f && localDirection.x > -0.6f && localDirection.x < 0.6f);

		int numThrustersActive = 0;
		if (frontLeftThruster.gameObject.activeSelf)
			numThrustersActive++;
		if (frontRightThruster.gameObject.activeSelf)
			numThrustersActive++;
		if (backLeftThruster.gameObject.activeSelf)
			numThrustersActive++;
		if (backRightThruster.gameObject.activeSelf)
			numThrustersActive++;
		if (backCenterThruster.gameObject.activeSelf)
			numThrustersActive++;

		thrustSound.volume = numThrustersActive * .12f;

		// With three thrusters lit, volume is 0.36 and the force is 5 + 1.5 = 6.5 at the default
		// strength.
		float strength = thrusterStrength + (numThrustersActive*.5f);
		newPosDelta.Scale(new Vector2(strength, strength));

		rigidbody2D.AddForce(newPosDelta);
	}

	void FireRope()
	{
		//Something is laoded so no need to fire anotehr one
		if(ropeState >= 2)
			return;

		// ropeState cycles 0, 1, 0. The first click spawns and attaches a rope, and the second
		// frees both joints, releases the rope and resets.
		ropeState++;

		switch(ropeState)
		{
			case 1:
				GameObject ropeObject = (GameObject)Instantiate(ropePrefab, transform.position + new Vector3(0.0f, 0.0f, 1.0f), Quaternion.identity);
				loadedRope = ropeObject.GetComponent<RopeScript>();
				loadedRope.AttachToHingeJoint(GetComponent<HingeJoint2D>());
				loadedRope.ReleaseRopeStage1();
			break;

			case 2:
				halfwayJoint2D.connectedBody = null;
				halfwayJoint2D.enabled = false;
				hingeJoint2D.connectedBody = null;
				hingeJoint2D.enabled = false;
				loadedRope.ReleaseRopeStage2();
				ropeState = 0;
			break;

			default:
			break;
		}
	}
}
