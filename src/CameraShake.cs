/*
 * Shakes the camera while shake is positive. Each frame it moves camTransform to a random point
 * within shakeAmount of the position saved on enable, then counts shake down by scaled time.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	public float shake;						
	private Vector3 originalPos;			// saves original pos of camera.
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	
	
	void Awake() 
	{
		if (camTransform == null)
		{
			camTransform = GetComponent (typeof(Transform)) as Transform;
		}
	}
	
	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}
	
	void Update() 
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// For example, shake 0.5 with decreaseFactor 1 lasts about half a second.
			shake -= Time.deltaTime * decreaseFactor;
		}else{
			shake = 0.0f;
			camTransform.localPosition = originalPos;
		}
	}
		
}
