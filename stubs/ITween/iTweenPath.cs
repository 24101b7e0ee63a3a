// Stand-in for the iTween asset: iTweenPath (named paths, keyed by lower-case name; the host registers them).
using System.Collections.Generic;
using UnityEngine;

public static class iTweenPath
{
	public static Dictionary<string, iTween.Path> paths = new Dictionary<string, iTween.Path>();

	public static Vector3[] GetPath(string iName)
	{
		iTween.Path path;
		if (iName != null && paths.TryGetValue(iName.ToLower(), out path))
		{
			return path.nodes.ToArray();
		}
		Debug.Log("iTweenPath: no path named " + iName);
		return null;
	}
}
