/*
 * Each time this object is enabled, after a 0.01-second Invoke delay, it deactivates itself if
 * ADManager's ggtype is zero.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class ADGGType : MonoBehaviour {
    // Use this for initialization
    void Awake () {
		
	} 
	void Start(){


	}
	void Update () {

	}
	void OnEnable () {
		Invoke ("iv", 0.01f);
	}
	void iv(){
		if (ADManager._instance.ggtype == 0) {
			this.gameObject.SetActive (false);
		}
	}
}
