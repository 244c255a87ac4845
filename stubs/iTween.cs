// Stand-in for iTween, the tweening library: MoveTo moves the object toward x, y over "time" seconds, back and forth
// for looptype "pingpong". The easing is left out.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, elapsed;
	bool pingpong;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween move = target.AddComponent<iTween>();
		move.from = target.transform.position;
		move.to = new Vector3((float)args["x"], (float)args["y"], move.from.z);
		move.time = (float)args["time"];
		move.pingpong = (string)args["looptype"] == "pingpong";
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float k = elapsed / time;
		k = pingpong ? 1 - System.Math.Abs(k % 2 - 1) : System.Math.Min(k, 1);
		transform.position = from + (to - from) * k;
	}
}
