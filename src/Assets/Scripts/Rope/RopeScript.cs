/*
 * Builds a physics rope of hinge-jointed segments between two AttachScript ends, draws it with the
 * LineRenderer, and breaks it when it is stretched. Awake finds the player and builds the chain.
 * LateUpdate copies the end and segment positions into the line and calls Break once any link is
 * longer than 0.85 units. ValidatePower passes power across to the other end, and the public
 * methods attach or release the player's hinge.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class RopeScript : MonoBehaviour {


	private Vector3[] segmentPos;
	private HingeJoint2D[] joints;
	private LineRenderer line;
	private int segments;
	private bool rope = false;
	
	public AttachScript firstTarget;
	public AttachScript secondTarget;
	
	
	public float resolution = 0.5f;
	public float ropeDrag = 0.1f;
	public float ropeMass = 0.1f;
	
	private float ropeColRadius = 0.3f;
	
	public GameObject player;
	private bool broken = false;

	public bool powered = false;

	private HingeJoint2D playerhj;

    private void Awake()
    {
        // Must come before BuildRope, which reads the player's PlayerShipController.
        player = GameObject.FindGameObjectWithTag("Player");
        BuildRope();
    }
	void LateUpdate() {

		
		if(rope) {
		
		// Vertex 0 follows secondTarget and the last vertex follows firstTarget; joints[0] is
		// never filled, so the null check below skips it.
		for(int i=0; i <segments; i++) {
			
			if(i == 0) {
				line.SetPosition (i, secondTarget.transform.position);
			} else if(i == segments-1) {
				line.SetPosition (i, firstTarget.transform.position);
			} else {
				line.SetPosition(i, joints[i].transform.position);
			}
			
			HingeJoint2D hj = joints[i];
			
			if(broken) continue;
			if(hj == null) continue;
			float len = Vector2.Distance(hj.transform.position, hj.connectedBody.transform.position);
			// Any single overstretched link breaks the whole rope.
			if(len > 0.85f) {
				Break();
			}
		}
		
		line.enabled = true;
			
		} else {
			line.enabled = false;
		}
	}

	public void TogglePower(bool toggleOn) {
		if (powered == toggleOn)
			return;

		powered = toggleOn;

		var color = powered ? new Color(0.13f, 0.62f, 0.31f, 1) : new Color(1f, 1f, 1f, 1);
		line.SetColors(color, color);
	}

	public void ValidatePower(bool power, AttachScript fromTarget) {
		TogglePower(power);
		// Passes power to the end that did not report it; a fromTarget matching neither end sends
		// it to firstTarget.
		var target = fromTarget == firstTarget ? secondTarget : firstTarget;
		target.ValidatePower(power);
	}

	private void Break() {
		// Runs only while the player still holds the rope, so after ReleaseRopeStage2 the player
		// is left alone.
		if(playerhj) {
			player.GetComponent<PlayerShipController>().ropeState = 0;
			playerhj.enabled = false;
		}
		firstTarget.Disconnect();
		secondTarget.Disconnect();
		broken = true;
		line.SetColors(new Color(1f, 1f, 1f, 0.1f), new Color(1f, 1f, 1f, 0.1f));
		foreach(HingeJoint2D hj in joints) {
			if(hj == null) continue;
			hj.collider2D.isTrigger = true;
		}
		// Also destroys the child segment objects.
		Destroy(gameObject);
	}
	
	public void AttachToHingeJoint(HingeJoint2D hj) {
		playerhj = hj;
		hj.connectedBody = secondTarget.rigidbody2D;
		hj.enabled = true;
	}
	public void ReleaseRopeStage1() {
		firstTarget.rigidbody2D.AddForce(player.transform.up * 15);
	}
	public void ReleaseRopeStage2() {
		secondTarget.rigidbody2D.AddForce(player.transform.up * 15);
		playerhj = null;
	}
	private void BuildRope() {
		
		line = gameObject.GetComponent<LineRenderer>();
		
		segments = 16;
		line.SetVertexCount(segments);
		
		segmentPos = new Vector3[segments];
		joints = new HingeJoint2D[segments];
		
		segmentPos[0] = secondTarget.transform.position;
		segmentPos[segments-1] = firstTarget.transform.position;
		
		
		// Each segment starts at this object's position; the loop also overwrites index 15, which
		// was set above.
		for(int i=1; i<segments; i++) {
			segmentPos[i] = transform.position;
			AddJointPhysics(i);
		}

		var hj = firstTarget.gameObject.AddComponent<HingeJoint2D>();
		hj.connectedAnchor = new Vector2(0.0f, 0.0f);
		hj.connectedBody = joints[joints.Length-1].transform.rigidbody2D;

		hj.limits = new JointAngleLimits2D { max = 0, min = 0 };

		rope = true;
	}

	private void AddJointPhysics(int n) {
		var jointGO = new GameObject("Joint_" + n);
		jointGO.layer = LayerMask.NameToLayer("RopeHeadLayer");
		jointGO.transform.parent = transform;

		var segmentRigidBody = jointGO.AddComponent<Rigidbody2D>();
		var hj = jointGO.AddComponent<HingeJoint2D>();
		hj.connectedAnchor = new Vector2(ropeColRadius, 0);
		joints[n] = hj;
		joints[n].transform.position = segmentPos[n];

		segmentRigidBody.drag = ropeDrag;
		segmentRigidBody.mass = ropeMass;

		var bc = jointGO.AddComponent<BoxCollider2D>();
		bc.size = new Vector2(ropeColRadius, 0.2f);

		// With 16 segments this is CeilToInt(6.4) = 7, so segment 7 is tied to the player's
		// halfway joint.
		if (n == Mathf.CeilToInt(segments / 2.5f)) {
			var halfwayJoint2D = player.GetComponent<PlayerShipController>().halfwayJoint2D;
			halfwayJoint2D.enabled = true;
			halfwayJoint2D.connectedBody = segmentRigidBody;
		}

		if(n == segments-1) {
			bc.isTrigger = true;
			hj.limits = new JointAngleLimits2D { max = 0, min = 0 };
		}

		// Segment 1 hangs on secondTarget and each later segment hangs on the one before it, so
		// the chain runs from secondTarget to the hinge added on firstTarget.
		if(n == 1) {
			hj.connectedBody = secondTarget.rigidbody2D;
		} else {
			hj.connectedBody = joints[n-1].rigidbody2D;
		}
	}
	
	
	
	private void DestroyRope() {
		rope = false;
		for(int i = 0; i<joints.Length-1; i++) {
			Destroy(joints[i]);
		}
		
		segmentPos = new Vector3[0];
		joints = new HingeJoint2D[0];
		segments = 0;
	}
	
}
