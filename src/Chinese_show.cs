/*
 * Shows or hides its GameObject by language: chinese_show keeps it active only when Chinese,
 * english_show only otherwise. The check runs at Start and on every enable.
 */
using UnityEngine;
public class Chinese_show : MonoBehaviour {
	public showType chinaShow=showType.chinese_show;
    // Use this for initialization
    void Start()
    {
        showorhide();
    }
    void OnEnable()
    {
        showorhide();
    }

    public enum showType { chinese_show,english_show}
    public void showorhide () {
		if(chinaShow==showType.chinese_show){
			if (LanguageManager.getLanguageType() == LanguageType.Chinese) {
				this.gameObject.SetActive (true);
			
			} else {
				this.gameObject.SetActive (false);
			}
		}if(chinaShow==showType.english_show){
			if (LanguageManager.getLanguageType() == LanguageType.Chinese) {
				this.gameObject.SetActive (false);

			} else {
				this.gameObject.SetActive (true);
			}
		}
	}
}
