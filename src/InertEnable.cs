/*
 * A static counter tallies enables across all instances, and once it exceeds ADManager's
 * startAdtime each enable shows an interstitial.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class InertEnable : MonoBehaviour {
	public bool isdelay;
   static int intime;
	void OnEnable () {
		intime++;
		if (isdelay) {
			Invoke ("iv", 0.01f);
		} else {
			iv ();
		}

	}
	void iv(){
		print(gameObject.name+"==onenable"+intime);
		if (intime > ADManager._instance.startAdtime) {
			ADManager._instance.showInsert ();
		}
	}
}
