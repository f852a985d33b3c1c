// Stand-in: a small replacement of the iTween tweening library, with only what the scripts call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	float x, y, delay, time, elapsed;
	bool shaking;
	Quaternion start;

	public static Hashtable Hash(params object[] args) {
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// A shake that starts while another runs keeps the first one's resting rotation.
	public static void ShakeRotation(GameObject target, Hashtable args) {
		var s = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		if (!s.shaking) s.start = target.transform.rotation;
		s.shaking = true;
		s.elapsed = 0;
		s.x = Convert.ToSingle(args["x"]);
		s.y = Convert.ToSingle(args["y"]);
		s.delay = Convert.ToSingle(args["delay"]);
		s.time = Convert.ToSingle(args["time"]);
	}

	// After the delay, turns by a random amount within ±x and ±y degrees that shrinks to nothing.
	public void Update() {
		if (!shaking || (elapsed += Time.deltaTime) < delay) return;
		float k = 1 - (elapsed - delay) / time;
		shaking = k > 0;
		transform.rotation = shaking ? Quaternion.Euler(x * k * Random(), y * k * Random(), 0) * start : start;
	}

	static float Random() => (float)System.Random.Shared.NextDouble() * 2 - 1;
}
