using UnityEngine;

public class TranslateObject : MonoBehaviour {

	// Use this for initialization
    void Start()
    {

        // Text is translated once at Start, not again when re-enabled.
        LanguageManager._instance.changeTextPart(this.gameObject);
    }
	
	void OnEnable () {
     
	}
	
	// Update is called once per frame
	void Update () {

     }
}
