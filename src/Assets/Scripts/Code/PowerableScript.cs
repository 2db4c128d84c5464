/*
 * Holds one node's power state and spreads it along attached ropes. Power sets powered and
 * forwards it to every rope except the one it came in on. A main power line forces powered back on
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerableScript : MonoBehaviour {
	public List<AttachScript> attachedRopes;
	public bool powered;
	public bool mainPowerLine;
	bool validated;
	// Use this for initialization
	void Start () {
		attachedRopes = new List<AttachScript>();
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(mainPowerLine == true)
			powered = true;
	}

	public void Power(bool power, AttachScript at)
	{
		// validated blocks re-entry while a forward is in progress, so a loop of ropes stops when
		// it reaches this node again.
		if(validated == true)
			return;

		validated = true;

		powered = power;

		foreach(AttachScript attachedRope in attachedRopes)
		{
			if(attachedRope == at)
				continue;

			attachedRope.Power(power);
		}

		validated = false;
	}

	public void AttachRope(AttachScript attachedRope)
	{
		attachedRopes.Add(attachedRope);
	}

	public void DisconnectRope(AttachScript attachedRope)
	{
		attachedRopes.Remove(attachedRope);
		Power(false, null);
	}

	public void DisconnectAll()
	{
		// Iterates a copy, since each Disconnect calls DisconnectRope on the rope's attached body,
		// which can remove entries from this list during the loop.
		foreach(AttachScript attachedRope in attachedRopes.ToArray())
		{
			attachedRope.Disconnect();
		}
	}
}
