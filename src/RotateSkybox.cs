/*
 * Each frame, sets the skybox material's _Rotation matrix, turning it one degree per second about
 * Y.
 */
using UnityEngine;

[RequireComponent(typeof(Skybox))]

public class RotateSkybox : MonoBehaviour 
{	
	void Update () 
	{
		Quaternion rotation = Quaternion.Euler(0, Time.time * 1f, 190f);
		
		Matrix4x4 m = Matrix4x4.TRS(Vector3.forward, rotation, new Vector3(1,1,1));
		
		GetComponent<Skybox>().material.SetMatrix("_Rotation", m);
	}
}
