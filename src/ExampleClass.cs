/*
 * After two seconds, spawns a projectile copy every 0.3 seconds.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
	
	public Rigidbody projectile;
	public float forceX;
	public float forceY;
	public Camera mainCam;

	void Start()
	{
		Example();
	}

	void LaunchProjectile() 
	{
		Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
		Rigidbody clone;
		clone = Instantiate(projectile) as Rigidbody;
		// The ray direction is a unit vector, so every clone moves at speed 1 towards the pointer.
		clone.velocity = ray.direction;
	}

	void Example()
	{
		InvokeRepeating("LaunchProjectile",2f,0.3f);
	}
}
