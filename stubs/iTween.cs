// Stand-in for iTween: ScaleTo, MoveTo and RotateTo tween a transform over "time" with the named
// ease, local or world, then send "oncomplete" to "oncompletetarget" (the tweened object by
// default). A new tween of the same kind on an object replaces the running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInExpo, easeInOutExpo }

	string kind;
	Hashtable args;
	Vector3 from, to;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "position", args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotation", args);

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (var running in target.components.OfType<iTween>().Where(t => t.kind == kind))
		{
			running.enabled = false;
			Destroy(running);
		}
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		var to = tween.from = tween.Read();
		if (args[kind] is Vector3 v) to = v;
		to.x = args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : to.x;
		to.y = args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : to.y;
		to.z = args.ContainsKey("z") ? Convert.ToSingle(args["z"]) : to.z;
		tween.to = to;
	}

	bool local => args["islocal"] is true;

	Vector3 Read() => kind == "scale" ? transform.localScale
		: kind == "position" ? (local ? transform.localPosition : transform.position)
		: (local ? transform.localRotation : transform.rotation).eulerAngles;

	void Write(Vector3 v)
	{
		if (kind == "scale") transform.localScale = v;
		else if (kind == "position" && local) transform.localPosition = v;
		else if (kind == "position") transform.position = v;
		else if (local) transform.localRotation = Quaternion.Euler(v);
		else transform.rotation = Quaternion.Euler(v);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(1, elapsed / (args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1));
		Write(from + (to - from) * Ease(t));
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string message) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
	}

	float Ease(float t)
	{
		switch (args["easetype"])
		{
			case EaseType.easeInExpo: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
			case EaseType.easeInOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, 10 - 20 * t)) / 2;
			// An easetype given as a string, or none at all, moves linearly here. iTween also
			// accepts ease names as strings and defaults to easeOutExpo.
			default: return t;
		}
	}
}
