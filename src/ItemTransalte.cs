/*
 * Replaces a UI element's text, font and sprite with values set in the inspector, as the second
 * multi-language method.
 */
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------
//第2种多语言：通过修改公开字段方式多语言
//----------------------------------------------


//To支持多语言方式2 外部修改公开字段多语言
public class ItemTransalte : MonoBehaviour {
    public string transstr;
    public Sprite trancsprite;
	// Use this for initialization
	void Start () {
		// The two early returns leave the element untouched whenever the detected language agrees
		// with LanguageManager's isChinese flag; the content is swapped only when they differ.
		if (LanguageManager.getLanguageType() != LanguageType.Chinese && !LanguageManager._instance.isChinese)
		{
			return;
		}
		if (LanguageManager.getLanguageType() == LanguageType.Chinese && LanguageManager._instance.isChinese)
		{
			return;
		}

		if (this.gameObject.GetComponent<Text>() != null)
        {
            Text text = this.gameObject.GetComponent<Text>();
            // The font is swapped only when the manager has one, keeping the existing font
            // otherwise.
            if (text.font != LanguageManager._instance.font && LanguageManager._instance.font != null)
            {
                text.font = LanguageManager._instance.font;
            }
            // The text is always set to transstr whenever a Text component exists.
            this.gameObject.GetComponent<Text>().text = transstr;
            
        }
        if (this.gameObject.GetComponent<Image>() != null && trancsprite != null)
        {
            this.gameObject.GetComponent<Image>().sprite = trancsprite;
        }
        if (this.gameObject.GetComponent<RawImage>() != null && trancsprite!=null)
        {
            // RawImage takes the sprite's whole texture, not its sprite rectangle.
            this.gameObject.GetComponent<RawImage>().texture = trancsprite.texture;
        }
    }
   
}
