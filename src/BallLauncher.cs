/*
 * Plain settings for one launcher: where balls spawn, which prefabs to pick from, the velocity
 * ranges and the bounds on the interval between throws.
 */
using UnityEngine;

[System.Serializable]
public class BallLauncher
	{
		public string nameAndDescription;
		public Vector3 positionOfLauncher;
		public GameObject[] ObjectToLaunch;
		public float minVelocityX;
		public float maxVelocityX;
		public float VelocityY = 50f, VelocityZ = 3f;
		/// <summary>
		/// Set at run time by GameHandler, which starts it at maxTimeInterval and shrinks it
		/// towards minTimeInterval.
		/// </summary>
		[HideInInspector]
		public float timeInterval;
		public float minTimeInterval;
		public float maxTimeInterval;
		public float delay;
		[HideInInspector]
		public float timeDamp;

}
