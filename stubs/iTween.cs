// Stand-in for iTween: MoveTo, RotateTo and ColorTo change their value each frame over "time"
// seconds, linearly, once or ping-pong for ever, with oncomplete at the end of each leg and onupdate
// each frame. Each tween is a component on its object and ends with it.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutSine, easeOutQuart }
	public enum LoopType { none, pingPong }

	string mKind;
	Hashtable mArgs;
	Vector3 mFrom, mTo;
	float mTime, mElapsed;
	bool mBack;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }

	/// <summary>Ends every tween on the object.</summary>
	public static void Stop(GameObject target) { Stop(target, null); }

	static void Stop(GameObject target, string kind)
	{
		iTween tween;
		while ((tween = Running(target, kind)) != null)
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static iTween Running(GameObject target, string kind)
	{
		foreach (Component c in target.components)
		{
			iTween tween = c as iTween;
			if (tween && tween.enabled && (kind == null || tween.mKind == kind)) return tween;
		}
		return null;
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		Stop(target, kind);
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.mFrom = tween.Value;
		Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : tween.mFrom;
		// Only alpha moves in this stub, taken from the "a" argument, whereas iTween's ColorTo
		// also tweens r, g and b.
		if (kind == "color") to.x = Convert.ToSingle(args["a"]);
		string[] axes = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
		{
			if (!args.ContainsKey(axes[i])) continue;
			float v = Convert.ToSingle(args[axes[i]]);
			if (i == 0) to.x = v; else if (i == 1) to.y = v; else to.z = v;
		}
		if (kind == "rotate")
			to = new Vector3(Near(tween.mFrom.x, to.x), Near(tween.mFrom.y, to.y), Near(tween.mFrom.z, to.z));
		tween.mTo = to;
	}

	// The angle equal to b that lies nearest to a.
	static float Near(float a, float b)
	{
		float d = ((b - a) % 360 + 540) % 360 - 180;
		return a + d;
	}

	bool Local { get { return mArgs.ContainsKey("islocal") && (bool)mArgs["islocal"]; } }

	Vector3 Value
	{
		get
		{
			if (mKind == "move") return Local ? transform.localPosition : transform.position;
			if (mKind == "rotate") return Local ? transform.localEulerAngles : transform.eulerAngles;
			return new Vector3(renderer.material.color.a, 0, 0);
		}
		set
		{
			if (mKind == "move" && Local) transform.localPosition = value;
			else if (mKind == "move") transform.position = value;
			else if (mKind == "rotate" && Local) transform.localEulerAngles = value;
			else if (mKind == "rotate") transform.eulerAngles = value;
			else
			{
				Color c = renderer.material.color;
				renderer.material.color = new Color(c.r, c.g, c.b, value.x);
			}
		}
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float t = mTime > 0 ? Mathf.Clamp01(mElapsed / mTime) : 1;
		// Every tween in this stub is linear and never reads "easetype", whereas iTween applies
		// the easing that easetype names.
		Value = mBack ? Vector3.Lerp(mTo, mFrom, t) : Vector3.Lerp(mFrom, mTo, t);
		Send("onupdate");
		if (t < 1) return;
		bool pingPong = mArgs.ContainsKey("looptype") && (LoopType)mArgs["looptype"] == LoopType.pingPong;
		if (pingPong)
		{
			mBack = !mBack;
			mElapsed = 0;
		}
		else
		{
			enabled = false;
			Destroy(this);
		}
		Send("oncomplete");
	}

	void Send(string callback)
	{
		if (!mArgs.ContainsKey(callback)) return;
		object target = mArgs[callback + "target"];
		(target != null ? (GameObject)target : gameObject).SendMessage((string)mArgs[callback]);
	}
}
