/*
 * OnNewGame loads the GamePlay scene; OnGameCenter only writes a log.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
	public void OnNewGame()
	{
		Application.LoadLevel("GamePlay");
	}

	public void OnGameCenter()
	{
		Debug.Log("new Game");
	}
 
}
