/*
 * Deactivates its own GameObject two seconds after Start.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class loadingEnable : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Invoke ("dispear", 2.0f);
	}
	void dispear(){
		this.gameObject.SetActive (false);
	}
}
