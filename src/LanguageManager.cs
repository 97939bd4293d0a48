using UnityEngine;
using UnityEngine.UI;

public enum LanguageType { Chinese, English }

/// <summary>
/// Kept singleton for the texts: translates a part's texts with LanguageConfig's table when the
/// device language and the scenes' language (isChinese) disagree.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager _instance;
    // The scenes' texts are written in Chinese.
    public bool isChinese = true;
    public Font font;
    // Collects the texts that the parts show into the language file (FileManager).
    public bool printTextArrr;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            if (printTextArrr)
            {
                FileManager.addRootText(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public static LanguageType getLanguageType()
    {
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            return LanguageType.Chinese;
        }
        return LanguageType.English;
    }

    public void changeTextPart(GameObject part)
    {
        FileManager.partText(part);
        if ((getLanguageType() == LanguageType.Chinese) == isChinese)
        {
            return;
        }
        // Column 1 holds the Chinese text, column 2 the English one.
        int from = isChinese ? 1 : 2;
        int to = isChinese ? 2 : 1;
        foreach (Text text in part.GetComponentsInChildren<Text>(true))
        {
            for (int i = 0; i < LanguageConfig.languageArray.GetLength(0); i++)
            {
                if (LanguageConfig.languageArray[i, from] == text.text)
                {
                    text.text = LanguageConfig.languageArray[i, to];
                    if (font != null)
                    {
                        text.font = font;
                    }
                    break;
                }
            }
        }
    }
}
