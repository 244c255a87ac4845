// Stand-in for the frost image effect on the camera: it keeps how strong the frost is; nothing is drawn.
using UnityEngine;

public class FrostEffect : MonoBehaviour
{
	public float FrostAmount;
}
