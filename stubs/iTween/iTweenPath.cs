// Stand-in for the iTween plug-in's path component: a named list of nodes that GetPath hands out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static List<iTweenPath> paths = new List<iTweenPath>();
	public string pathName = "";
	public Vector3[] nodes = new Vector3[0];

	public iTweenPath() { paths.Add(this); }

	/// <summary>The nodes of the newest live path of that name, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		paths.RemoveAll(p => !p);
		iTweenPath path = paths.LastOrDefault(p => p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}
