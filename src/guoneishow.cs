/*
 * Active only for Chinese language; the static hasshow flag means the loading object is shown by
 * the first instance only, while other languages hide both.
 */
using UnityEngine;
//处理过滤，只在中国内地包开启
public class guoneishow : MonoBehaviour {
    public GameObject loading;
    static bool hasshow;
	// Use this for initialization
	void Start () {
		if (LanguageManager.getLanguageType() == LanguageType.Chinese) {
            this.gameObject.SetActive(true);
            if (loading != null&&!hasshow)
            {
                hasshow = true;
                loading.SetActive(true);
            }
        } else {
			this.gameObject.SetActive (false);
            if (loading != null)
            {
                loading.SetActive(false);
            }
		}
	}
}
