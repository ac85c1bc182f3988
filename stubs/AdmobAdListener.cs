// Stand-in for the ad service's listener: no ads are fetched or shown, the call is printed.
using UnityEngine;

public class AdmobAdListener : MonoBehaviour {
	public static void DisplayAdvert(){
		Debug.Log("advert shown");
	}
}
