/*
 * Runs the ball throwing for a set of launchers and moves a trail and collider with the pointer.
 * Each launcher gets an endless chain of Throwball coroutines after its delay, and the gap between
 * its throws shrinks towards its minimum. Launchers 2 and 4 also get a fixed-rate burst chain,
 * which ThroughBallDuration stops after 5 and 10 seconds. All chains share instance1 and the
 * static directionZ.
 */
using UnityEngine;
using System.Collections;

public class GameHandler : MonoBehaviour {	
	
	public BallLauncher[] Launcher;	
	public Camera camera;
	public GameObject trailGameobject;
	public GameObject instance1;
	public GameObject ColliderCube;
	public static int directionZ =1;
	public Transform cameraTransform;
	public GameObject targetGameObject;
	public float destroyInSeconds = 5.0f;
	// The running step of each launcher's burst, so that ending one burst leaves the others.
	Coroutine[] burst;

	void Start () 
	{
		// Must exist before the bursts start, because ThroughBallDuration writes to it straight
		// away. Indices 2 and 4 need at least five launchers.
		burst = new Coroutine[Launcher.Length];
		StartCoroutine(ThroughBallDuration(2, 5f));
		StartCoroutine(ThroughBallDuration(4, 10f));
		for(int i=0; i<=Launcher.Length-1; i++)
		{
			// Each launcher starts at its slowest rate.
			Launcher[i].timeInterval = Launcher[i].maxTimeInterval;
			StartCoroutine(ThrowballWithDelay(i));
		}
	}

	IEnumerator ThroughBallDuration(int i, float _duration)
	{
		burst[i] = StartCoroutine("ThrowballBurst", i);
		yield return new WaitForSeconds(_duration);
		// Each burst step stores its successor in burst[i] before it ends, so this stops the step
		// that is waiting now.
		StopCoroutine(burst[i]);
	}

	IEnumerator ThrowballWithDelay (int _j) 
	{
		yield return new WaitForSeconds(Launcher[_j].delay);
		StartCoroutine(Throwball(_j));
	}

	IEnumerator Throwball (int _i) 
	{
		instance1 = (GameObject) Instantiate(Launcher[_i].ObjectToLaunch[(Random.Range(0, Launcher[_i].ObjectToLaunch.Length))], Launcher[_i].positionOfLauncher, transform.rotation);
		if (instance1)
		{
			// directionZ flips sign after each throw, so the Z velocity alternates direction. It
			// is static and shared by all launchers.
			instance1.rigidbody.velocity = new Vector3(Random.Range(Launcher[_i].minVelocityX, Launcher[_i].maxVelocityX), Launcher[_i].VelocityY, Launcher[_i].VelocityZ * directionZ);
			Destroy(instance1, destroyInSeconds);
		}
		yield return new WaitForSeconds(Launcher[_i].timeInterval);
		// The next Throwball runs up to its wait here and reads timeInterval before the reduction
		// below, so each reduction takes effect one throw later.
		StartCoroutine(Throwball(_i));
		
		// With max 2 and min 0.5, timeDamp is 1.5/60 = 0.025, so the interval falls by 0.025 a
		// throw and stops at 0.525, never reaching the minimum.
		if((Launcher[_i].timeInterval - Launcher[_i].timeDamp) > Launcher[_i].minTimeInterval)
		{
			Launcher[_i].timeDamp = (Launcher[_i].maxTimeInterval - Launcher[_i].minTimeInterval) / 60f;
			Launcher[_i].timeInterval = Launcher[_i].timeInterval - Launcher[_i].timeDamp;
		}
		directionZ = -directionZ;
	}

	IEnumerator ThrowballBurst (int _i) 
	{
		instance1 = (GameObject) Instantiate(Launcher[_i].ObjectToLaunch[(Random.Range(0, Launcher[_i].ObjectToLaunch.Length))], Launcher[_i].positionOfLauncher, transform.rotation);
		if (instance1)
		{
			instance1.rigidbody.velocity = new Vector3(Random.Range(Launcher[_i].minVelocityX, Launcher[_i].maxVelocityX), Launcher[_i].VelocityY, Launcher[_i].VelocityZ * directionZ);
			Destroy(instance1, destroyInSeconds);
		}
		// Burst throws keep the slowest interval and are not sped up.
		yield return new WaitForSeconds(Launcher[_i].maxTimeInterval);
		burst[_i] = StartCoroutine("ThrowballBurst", _i);
		directionZ = -directionZ;
	}

	void OnTrailMovement()
	{
		Vector3 pointerPosition = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,camera.nearClipPlane));


		// The pointer's world x and y are scaled by 100 and its z halved, so the trail and the
		// collider cube follow the pointer together.
		trailGameobject.transform.position = new Vector3(pointerPosition.x * 100,pointerPosition.y * 100,pointerPosition.z/2.0f);
		ColliderCube.transform.position = new Vector3(pointerPosition.x * 100,pointerPosition.y * 100,pointerPosition.z/2.0f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		OnTrailMovement ();
	}
}
