using UnityEngine;

public class ObjectiveHandler : MonoBehaviour {

	public Objective[] Objective;
	public int numberOfObjectivesEnabled;

	/// <summary>
	/// 1 when every enabled objective has reached its target, else 0.
	/// </summary>
	public int CheckIfLevelCleared()
	{
		for(int i = 0; i < numberOfObjectivesEnabled; i++)
		{
			if(Objective[i].earnedPoint < Objective[i].targetPoint)
			{
				return 0;
			}
		}
		return 1;
	}
}
