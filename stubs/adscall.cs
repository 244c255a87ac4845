// Stand-in for the ad network call: asking for an interstitial prints that one was asked for. No ad is shown.
using UnityEngine;

public class adscall : MonoBehaviour
{
	public void CallChartboost() => Debug.Log("Ad: interstitial asked for");
}
