// Stand-in for the iTween tweening plug-in: Hash, ValueTo, MoveTo and Stop, as the game calls them.
// A tween is a component on its object that the engine loop runs each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, linear }

	float from, to, time, elapsed;
	EaseType easeType;
	string onupdate;
	bool islocal;

	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table [args [i]] = args [i + 1];
		return table;
	}

	/// <summary>Sends onupdate to the target each frame with the eased value from "from" to "to".</summary>
	public static void ValueTo (GameObject target, Hashtable args) { Add (target, args, Convert.ToSingle (args ["from"])); }

	/// <summary>Moves x, local with "islocal", from where the object is.</summary>
	public static void MoveTo (GameObject target, Hashtable args)
	{
		bool local = args ["islocal"] is true;
		Add (target, args, local ? target.transform.localPosition.x : target.transform.position.x).islocal = local;
	}

	public static void Stop (GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween> ()) {
			tween.enabled = false;
			Destroy (tween);
		}
	}

	static iTween Add (GameObject target, Hashtable args, float from)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.from = from;
		tween.to = Convert.ToSingle (args [args.ContainsKey ("to") ? "to" : "x"]);
		tween.time = Convert.ToSingle (args ["time"] ?? 1f);
		tween.easeType = args ["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
		tween.onupdate = args ["onupdate"] as string;
		return tween;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = time > 0 ? Math.Min (elapsed / time, 1) : 1;
		float eased = easeType == EaseType.linear || t == 1 ? t : 1 - (float)Math.Pow (2, -10 * t);
		float value = from + (to - from) * eased;
		if (onupdate != null)
			gameObject.SendMessage (onupdate, value);
		else if (islocal)
			transform.localPosition = new Vector3 (value, transform.localPosition.y, transform.localPosition.z);
		else
			transform.position = new Vector3 (value, transform.position.y, transform.position.z);
		if (t == 1) {
			enabled = false;
			Destroy (this);
		}
	}
}
