using UnityEngine;
using UnityEngine.UI;
public class TranslateObject_enable : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
 
    }

    void OnEnable()
    {
        // Text is re-translated on every enable, which needs a Text component here.
        changetext();
      }
    void  changetext() {
        print(this.transform.GetComponent<Text>().text);

        LanguageManager._instance.changeTextPart(this.gameObject);
    }
	// Update is called once per frame
	void Update () {
      
	}
}
