/*
 * Glues a rope end to the first body it hits with a hinge joint and relays power between the rope
 * and that body's PowerableScript. Power hands a state to the rope, and ValidatePower passes it on
 * to the attached body. Disconnect only unregisters the end from that body.
 */
using UnityEngine;

public class AttachScript : MonoBehaviour 
{
	public RopeScript ropeScript;
	public bool attached;
	public HingeJoint2D attachedToJoint;

	void OnCollisionEnter2D(Collision2D coll) 
	{
		// Only the first collision attaches, because attached is never reset in this class.
		if(attached == true)
			return;

		attached = true;
		attachedToJoint = gameObject.AddComponent<HingeJoint2D>();
		attachedToJoint.connectedBody = coll.rigidbody;
		ContactPoint2D contact = coll.contacts[0];
		// The contact point is stored in the hit body's local space, so the joint stays on that
		// spot as the body moves and turns.
		attachedToJoint.connectedAnchor = coll.rigidbody.transform.InverseTransformPoint(contact.point);

		PowerableScript powerableScript = coll.gameObject.GetComponent<PowerableScript>();

		if(powerableScript != null)
			powerableScript.AttachRope(this);
		audio.Play();
		iTween.ShakePosition(Camera.main.transform.parent.gameObject, iTween.Hash("time", 0.2f, "amount", new Vector3(0.03f, 0.03f, 0.0f)));
	}

	public void Power(bool power)
	{
		ropeScript.ValidatePower(power, this);
	}

	public void ValidatePower(bool power)
	{
		if(attached == false || attachedToJoint == null)
			return;

		PowerableScript powerableScript = attachedToJoint.connectedBody.GetComponent<PowerableScript>();

		if(powerableScript != null)
			powerableScript.Power(power, this);
	}

	public void Disconnect()
	{
		if(attachedToJoint == null)
			return;

		PowerableScript powerableScript = attachedToJoint.connectedBody.gameObject.GetComponent<PowerableScript>();

		if(powerableScript != null)
			powerableScript.DisconnectRope(this);
	}
}
