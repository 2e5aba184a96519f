// Small working replacement for the iTween tween library, which no registry serves: FadeTo and MoveBy
// with the keys this project passes ("alpha", "y", "delay", "time", "oncomplete", "oncompletetarget"),
// eased linearly in scaled game time. Each call adds an iTween component to its target.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour {

	Hashtable args;
	bool fade;
	float delay, time, elapsed, from, to;
	bool running;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Tweens the alpha of the target's Renderer colour.
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	// Moves the target's transform by "y".
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	static void Launch(GameObject target, Hashtable args, bool fade)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.fade = fade;
		tween.delay = tween.Get("delay", 0);
		tween.time = tween.Get("time", 1);
	}

	float Get(string key, float otherwise)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : otherwise;
	}

	void Update () {
		elapsed += Time.deltaTime;
		if(elapsed < delay)
			return;
		if(!running)
		{
			running = true;
			from = fade ? gameObject.GetComponent<Renderer>().material.color.a : gameObject.transform.position.y;
			to = fade ? Get("alpha", 0) : from + Get("y", 0);
		}
		float t = time > 0 ? System.Math.Min((elapsed - delay) / time, 1) : 1;
		if(fade)
			gameObject.GetComponent<Renderer>().material.color.a = from + (to - from) * t;
		else
			gameObject.transform.position.y = from + (to - from) * t;
		if(t < 1)
			return;
		gameObject.components.Remove(this);
		if(args.Contains("oncomplete"))
			((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
	}
}
