// Stand-in for the iTween asset: iTween (MoveTo along a path on game time; Hash, Stop, Pause, Resume).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutExpo
	}

	public class Path
	{
		public List<Vector3> nodes = new List<Vector3>();

		public Path(IEnumerable<Vector3> iNodes)
		{
			nodes.AddRange(iNodes);
		}
	}

	protected Vector3[] path;
	protected float time = 1f;
	protected EaseType easeType = EaseType.easeOutExpo;
	protected float elapsed;
	protected bool isRunning = true;
	protected bool isPaused;

	/// <summary>
	/// iTween's Hash logs an error and returns null for an odd argument count, but this stub
	/// silently drops the unpaired last argument.
	/// </summary>
	public static Hashtable Hash(params object[] iArgs)
	{
		Hashtable hashtable = new Hashtable();
		for (int i = 0; i + 1 < iArgs.Length; i += 2)
		{
			hashtable[iArgs[i]] = iArgs[i + 1];
		}
		return hashtable;
	}

	// A new move on an object takes the place of the move it is running.
	public static void MoveTo(GameObject iTarget, Hashtable iArgs)
	{
		foreach (iTween tween in iTarget.GetComponents<iTween>())
		{
			tween.Halt();
		}
		iTween added = iTarget.AddComponent<iTween>();
		// Only path, time and easetype are read here. iTween's movetopath defaults to true and
		// first curves in from the current position, but this stub starts the object on path[0].
		Vector3[] nodes = iArgs["path"] as Vector3[];
		if (nodes != null)
		{
			added.path = (Vector3[])nodes.Clone();
		}
		if (iArgs.ContainsKey("time"))
		{
			added.time = System.Convert.ToSingle(iArgs["time"]);
		}
		if (iArgs.ContainsKey("easetype"))
		{
			added.easeType = (EaseType)iArgs["easetype"];
		}
	}

	public static void Stop()
	{
		foreach (GameObject go in new List<GameObject>(EngineHost.AllGameObjects()))
		{
			foreach (iTween tween in go.GetComponents<iTween>())
			{
				tween.Halt();
			}
		}
	}

	public static void Pause(GameObject iTarget)
	{
		foreach (iTween tween in iTarget.GetComponents<iTween>())
		{
			tween.isPaused = true;
		}
	}

	public static void Resume(GameObject iTarget)
	{
		foreach (iTween tween in iTarget.GetComponents<iTween>())
		{
			tween.isPaused = false;
		}
	}

	protected void Halt()
	{
		isRunning = false;
		Destroy(this);
	}

	void Update()
	{
		if (!isRunning || isPaused)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (path == null || path.Length == 0)
		{
			Halt();
			return;
		}
		float percent = time > 0f ? elapsed / time : 1f;
		if (percent >= 1f)
		{
			transform.position = path[path.Length - 1];
			Halt();
			return;
		}
		transform.position = PointOnPath(Ease(percent));
	}

	protected float Ease(float iPercent)
	{
		if (easeType == EaseType.easeOutExpo)
		{
			return 1f - Mathf.Pow(2f, -10f * iPercent);
		}
		return iPercent;
	}

	// A Catmull-Rom curve through every node, each span taking an equal share of the percent.
	protected Vector3 PointOnPath(float iPercent)
	{
		if (path.Length == 1)
		{
			return path[0];
		}
		int spans = path.Length - 1;
		float position = Mathf.Clamp01(iPercent) * spans;
		int span = Mathf.Min(Mathf.FloorToInt(position), spans - 1);
		float t = position - span;
		Vector3 p0 = span > 0 ? path[span - 1] : path[0] + (path[0] - path[1]);
		Vector3 p1 = path[span];
		Vector3 p2 = path[span + 1];
		Vector3 p3 = span + 2 < path.Length ? path[span + 2] : p2 + (p2 - p1);
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
