using UnityEngine;

/// <summary>
/// One objective of a round: a ball counts toward it when its tag is ballIndex followed by "Ball".
/// </summary>
[System.Serializable]
public class Objective
	{
		public int ballIndex;
		public int earnedPoint;
		public int targetPoint;
		public GameObject ObjectiveGameObject;
}
