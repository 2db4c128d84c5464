// A replacement of iTween, not iTween itself: the calls the game makes, on a plain curve, advanced by
// the stand-in's player loop. Each tween applies its change per frame, so several on one object add
// up; a move ends exactly where it should, a shake where it began.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInOutSine, easeInElastic, easeOutElastic, easeInOutElastic }

	static List<iTween> tweens = new List<iTween>();
	GameObject target;
	Hashtable args;
	bool moveTo, shake, rotate;
	float elapsed, delay, time;
	Vector3 amount, applied;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args) => Add(target, args, false, false, false);
	public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, true, false, false);
	public static void ShakePosition(GameObject target, Hashtable args) => Add(target, args, false, true, false);
	public static void ShakeRotation(GameObject target, Hashtable args) => Add(target, args, false, true, true);

	static void Add(GameObject target, Hashtable args, bool moveTo, bool shake, bool rotate)
	{
		tweens.Add(new iTween
		{
			target = target, args = args, moveTo = moveTo, shake = shake, rotate = rotate,
			time = Number(args, "time", 1), delay = Number(args, "delay", 0),
			amount = args["amount"] is Vector3 amount ? amount : new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0))
		});
	}

	static float Number(Hashtable args, string key, float absent) => args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : absent;

	internal static void Step()
	{
		foreach (var tween in tweens.ToArray())
			if (!tween.target || tween.Advance())
				tweens.Remove(tween);
	}

	// Applies this frame's change; true when done.
	bool Advance()
	{
		elapsed += Time.deltaTime;
		if (elapsed <= delay)
			return false;
		var transform = target.transform;
		if (moveTo)
		{
			var to = new Vector3(Number(args, "x", transform.position.x), Number(args, "y", transform.position.y), Number(args, "z", transform.position.z));
			amount = to - transform.position;
			moveTo = false;
		}
		float done = System.Math.Min((elapsed - delay) / time, 1);
		var now = !shake ? amount * done : done < 1 ? new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) : Vector3.zero;
		if (rotate)
			transform.Rotate(Vector3.forward, now.z - applied.z);
		else
			transform.position += now - applied;
		applied = now;
		return done >= 1;
	}
}
