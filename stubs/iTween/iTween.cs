// Stand-in for the iTween tweening plug-in: Hash, FadeTo, ShakePosition, PointOnPath, PutOnPath.
// Called members only; a running tween is a component on the object, as in the plug-in.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	float elapsed;
	float startAlpha;
	Vector3 origin;
	System.Random random = new System.Random();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	static float Get(Hashtable args, string key) { return args.Contains(key) ? System.Convert.ToSingle(args[key]) : 0; }

	/// <summary>Moves the alpha of the renderer colours of go and its children to "alpha" over "time" after "delay".</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		if (Get(args, "time") <= 0 && Get(args, "delay") <= 0)
			SetAlpha(target, Get(args, "alpha"));
		else
			target.AddComponent<iTween>().args = args;
	}

	/// <summary>Shakes the object within x and y for a second, puts it back, then sends oncomplete to oncompletetarget.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.origin = target.transform.localPosition;
	}

	static void SetAlpha(GameObject target, float alpha)
	{
		foreach (Renderer r in target.GetComponentsInChildren<Renderer>())
			r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, alpha);
	}

	void Start()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		if (renderers.Length > 0) startAlpha = renderers[0].material.color.a;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (args.Contains("alpha"))
		{
			float t = elapsed - Get(args, "delay");
			if (t < 0) return;
			float time = Get(args, "time");
			SetAlpha(gameObject, time <= 0 || t >= time ? Get(args, "alpha") : startAlpha + (Get(args, "alpha") - startAlpha) * t / time);
			if (t >= time) Destroy(this);
			return;
		}
		if (elapsed < 1)
		{
			float fade = 1 - elapsed;
			transform.localPosition = origin + new Vector3(Get(args, "x") * fade * (float)(random.NextDouble() * 2 - 1), Get(args, "y") * fade * (float)(random.NextDouble() * 2 - 1), 0);
			return;
		}
		transform.localPosition = origin;
		Destroy(this);
		if (args.Contains("oncomplete"))
			((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
	}

	/// <summary>The point that fraction along the path's length, the path taken as straight pieces.</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float total = 0;
		for (int i = 1; i < path.Length; i++)
			total += Vector3.Distance(path[i - 1], path[i]);
		float left = Mathf.Clamp(percent, 0, 1) * total;
		for (int i = 1; i < path.Length; i++)
		{
			float piece = Vector3.Distance(path[i - 1], path[i]);
			if (left <= piece && piece > 0)
				return Vector3.Lerp(path[i - 1], path[i], left / piece);
			left -= piece;
		}
		return path[path.Length - 1];
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}
}
