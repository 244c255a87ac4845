/*
 * Each time this object is enabled, calls Play(true) on its UIPlayTween.
 */
using UnityEngine;

public class OnEnablePlayTween : MonoBehaviour 
{
	void OnEnable ()
	{
		gameObject.GetComponent<UIPlayTween> ().Play (true);
	}
}
