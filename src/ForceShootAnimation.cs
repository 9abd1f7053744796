/*
 * On start, poses the object at the midpoint of its idle clip, then disables that state so the
 * sampled pose stays.
 */
using UnityEngine;

public class ForceShootAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("Setting star to gold");
		animation["idle"].time = animation["idle"].length / 2;
		animation["idle"].enabled = true;
		animation["idle"].weight = 1;
		animation.Sample();
		animation["idle"].enabled = false;
	}	
}
