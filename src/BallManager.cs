/*
 * On each left mouse press, spawns a copy of the second football prefab at the origin and kicks it
 * with a random sideways and upward impulse plus a fixed forward force.
 */
using UnityEngine;
public class BallManager : MonoBehaviour {
	
	private Vector3 initialPosition;
    public float forceX;
    public float forceY;
    public GameObject[] football;
    public float force = -5;
	// Use this for initialization
	void Start () {
	
	}



// Update is called once per frame
void Update () {
	if(Input.GetMouseButtonDown(0))
	{
	ThroughBall();
		
		
	}
}
void ThroughBall()
{
		var clone = Instantiate(football[1], new Vector3(0,0,0),
                                      Quaternion.identity) as GameObject;
        // Zeroes the velocity so only this impulse sets the launch.
        clone.rigidbody.velocity = new Vector3();
        clone.rigidbody.AddForce(Random.Range(-forceX,forceX),
                               Random.Range(0,forceY), force, ForceMode.Impulse);
}

}
