/*
 * Collects UI strings for a translation table by walking a hierarchy's Text components and
 * appending one entry line per new, non-numeric string to a file on the E: drive. addRootText
 * deletes that file so collection can start over. Writing happens only while LanguageManager's
 * printTextArrr flag is set.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using com.wawagame.channelplatform;
public class FileManager : MonoBehaviour {

	public static void addRootText(GameObject gopart)
    {
        string file = "E:/languageconfig.txt";
        if (File.Exists(file))
        {
            File.Delete(file);
        }
    }
    /// <summary>
    /// Static set of strings already seen, shared across calls for the session, so repeated texts
    /// are listed once.
    /// </summary>
    public static Dictionary<string, string> addht=new Dictionary<string, string>();
    public static void partText(GameObject gopart)
    {
        // Passing true includes inactive children, so hidden panels are collected too.
        foreach (Transform goc in gopart.transform.GetComponentsInChildren<Transform>(true))
        {
            Text text = goc.GetComponent<Text>();
            if (text != null)
            {
                string content = text.text;
                if (!addht.ContainsKey(content)&&!IsNumeric(content))
                {
                    addht.Add(content, "");
                    // Entry line is the string literal {"1.0","",content}, with the text in the
                    // third slot.
                    string str = "{\"1.0\",\"\",\"" + content + "\"},";
                    WriteFile("E:/languageconfig.txt", str);
                }
            }
        }
    }

    public static void WriteFile(string Path, string Strings)
    {
        if (LanguageManager._instance==null||!LanguageManager._instance.printTextArrr)
        {
            return;
        }

        if (!File.Exists(Path))
        {
            FileStream file = File.Create(Path);
            file.Close();
            file.Dispose();
        }
        // Opens in append mode with UTF-8, so each call adds one line after earlier entries.
        StreamWriter sw = new StreamWriter(Path, true,System.Text.Encoding.UTF8);
        sw.WriteLine(Strings);
        sw.Close();
        sw.Dispose();
    }
    /// <summary>  
    /// 判断是否是数字  
    /// </summary>  
    public static bool IsNumeric(string value)
    {
        // Matches an optional sign, digits, an optional dot and digits, e.g. "-3.5" or "42"; the
        // empty string also matches, so blank texts are skipped.
        return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
    }
}
