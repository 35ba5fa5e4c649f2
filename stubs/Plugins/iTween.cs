// Replacement for the iTween animation plug-in: PunchScale, PunchRotation and MoveTo, animated in Update by a component on the target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutBack }

	enum Kind { PunchScale, PunchRotation, MoveTo }

	static readonly List<iTween> running = new List<iTween>();
	Kind kind;
	Vector3 from, amount, to;
	Quaternion fromRotation;
	float time, elapsed;
	bool isLocal;
	EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time) => Launch(target, Kind.PunchScale, amount, time);
	public static void PunchScale(GameObject target, Hashtable args) => Launch(target, Kind.PunchScale, Amount(args), Number(args, "time", 1));
	public static void PunchRotation(GameObject target, Hashtable args) => Launch(target, Kind.PunchRotation, Amount(args), Number(args, "time", 1));

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args["isLocal"] is bool b && b;
		iTween t = Launch(target, Kind.MoveTo, Vector3.zero, Number(args, "time", 1));
		t.isLocal = local;
		t.from = local ? target.transform.localPosition : target.transform.position;
		t.to = (Vector3)args["position"];
		t.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
	}

	static float Number(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	static Vector3 Amount(Hashtable args) => new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));

	// Stops a running tween of the same kind on the target first (a punch goes back to its start), as iTween does.
	static iTween Launch(GameObject target, Kind kind, Vector3 amount, float time)
	{
		foreach (iTween old in running.ToArray())
			if (old.gameObject == target && old.kind == kind) old.Stop();
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.amount = amount;
		t.time = time;
		t.from = target.transform.localScale;
		t.fromRotation = target.transform.localRotation;
		running.Add(t);
		return t;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			if (kind == Kind.MoveTo) Move(to);
			Stop();
			return;
		}
		float p = elapsed / time;
		if (kind == Kind.PunchScale) transform.localScale = from + amount * PunchCurve(p);
		else if (kind == Kind.PunchRotation) transform.localRotation = fromRotation * Quaternion.Euler(amount * PunchCurve(p));
		else Move(from + (to - from) * Ease(p));
	}

	void Move(Vector3 position)
	{
		if (isLocal) transform.localPosition = position;
		else transform.position = position;
	}

	// A punch ends exactly at its start; a move is left where it is.
	void Stop()
	{
		if (kind == Kind.PunchScale) transform.localScale = from;
		if (kind == Kind.PunchRotation) transform.localRotation = fromRotation;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy() { running.Remove(this); }

	// iTween's punch: a sine of period 0.3 decaying as 2^(-10 t); 0 at both ends.
	static float PunchCurve(float t) => t <= 0 || t >= 1 ? 0 : MathF.Pow(2, -10 * t) * MathF.Sin(t * 2 * MathF.PI / 0.3f);

	float Ease(float t)
	{
		if (ease != EaseType.easeInOutBack) return t;
		const float s = 1.70158f * 1.525f;
		t *= 2;
		if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
		t -= 2;
		return 0.5f * (t * t * ((s + 1) * t + s) + 2);
	}
}
