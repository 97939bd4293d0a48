/*
 * Rewrites Unity build files in place as plain text: the Android manifest and
 * ProjectSettings.asset, both located under the current working directory. init_pkg_value changes
 * manifest attribute values on lines found by a marker, and replace swaps the text between a
 * prefix and a suffix. init_pkg_value1 rewrites "key: value" lines in project settings through
 * ReplaceValue1. A missing file is skipped silently, and every matching line is changed, not just
 * the first.
 */
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;
public class AndroidMainfestScript
{
    /// <summary>
    /// Copied from AndroidMainfestConfig when the shared instance is constructed; islandscape picks
    /// the orientation init_pkg_value writes.
    /// </summary>
    public bool islandscape = AndroidMainfestConfig.islandscape;
    public string companeName = AndroidMainfestConfig.companeName;
    public string productName = AndroidMainfestConfig.productName;
    public string packageName = AndroidMainfestConfig.packageName;
    public string umentKey = AndroidMainfestConfig.umentKey;


    public string chinese_productName = AndroidMainfestConfig.chinese_productName;
    public string chinese_packageName = AndroidMainfestConfig.chinese_packageName;
    public string chinese_umentKey = AndroidMainfestConfig.chinese_umentKey;


    private string fpath = System.Environment.CurrentDirectory + @"\Assets\Plugins\Android\AndroidManifest.xml";
	private string fpath1 = System.Environment.CurrentDirectory + @"\ProjectSettings\ProjectSettings.asset";

    static AndroidMainfestScript _instance;
    /// <summary>
    /// Lazily creates one shared instance on first call and returns that same object afterwards.
    /// </summary>
    public static AndroidMainfestScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidMainfestScript();
        }

        return _instance;
    }

    public void Start()
    {
            
    }
	/// <summary>
	/// 渠道包修改配置文件
	/// </summary>
	public void init_pkg_value(string packageName, string umentKey)
    {
		// The packageName and umentKey parameters shadow the same-named fields, so the arguments
		// are what get written.
		ReplaceValue(fpath, "Package_Name", "android:value=\"", "\"", packageName);
		ReplaceValue(fpath, "UMENG_APPKEY", "android:value=\"", "\"", umentKey);
		if (islandscape)
		{
			// With a quote as both prefix and suffix, the first quoted value after the attribute
			// name is replaced, e.g. screenOrientation="portrait" becomes "landscape".
			ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "landscape");
		}
		else
		{
			ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "portrait");
		}
	}

	public void init_pkg_value1(string gamename,string company,string pacakagename){
		ReplaceValue1(fpath1, "companyName", ": ", company);
		ReplaceValue1(fpath1, "productName", ": ", gamename);
		ReplaceValue1(fpath1, "    Android:", ": ", pacakagename);
		ReplaceValue1(fpath1, "bundleVersion", ": ", "1.0");
		ReplaceValue1(fpath1, "AndroidBundleVersionCode", ": ", "1");
	}
	/// <summary>
	/// Reads every line, runs replace on each line containing bjStr, then writes all lines back,
	/// even when none matched.
	/// </summary>
	public void ReplaceValue(string fpath, string bjStr, string bfStr, string afStr,  string rpconent)
    {
        MonoBehaviour.print(rpconent);
        if (File.Exists(fpath))
        {
            string[] arrText = File.ReadAllLines(fpath);
            for (int i = 0; i < arrText.Length; i++)
            {
                if (arrText[i].Contains(bjStr))
                {
                    arrText[i] = replace(arrText[i], bjStr, bfStr, afStr, rpconent);
                }
            }
            File.WriteAllLines(fpath, arrText);
        }
    }

	/// <summary>
	/// Splits a matching line on fgf and substitutes rpconent for every occurrence of the second
	/// piece in that line, e.g. "  productName: Old" becomes "  productName: New". Pieces after the
	/// second are ignored.
	/// </summary>
	public void ReplaceValue1(string fpath, string bjStr, string fgf,  string rpconent)
	{
		MonoBehaviour.print(rpconent);
		string tempname = "";
		if (File.Exists(fpath))
		{
			string[] arrText = File.ReadAllLines(fpath);
			for (int i = 0; i < arrText.Length; i++)
			{
				if (arrText[i].Contains(bjStr))
				{
					
					string[] split = Regex.Split(arrText[i], fgf, RegexOptions.IgnoreCase);
					if (split.Length>1)
					{
						// tempname holds the previous line, so an "    Android" entry is changed
						// only directly under an applicationIdentifier line; Android entries under
						// other keys keep their values.
						if(split[0].Equals("    Android")&&tempname.Contains("applicationIdentifier")){
							arrText[i] =  arrText[i].Replace(split[1], rpconent);
						}else if(!split[0].Equals("    Android")){
							arrText[i] =  arrText[i].Replace(split[1], rpconent);
						}

					}

				}
				tempname = arrText[i];
			}
			File.WriteAllLines(fpath, arrText);
		}
	}
	/// <summary>
	/// Example: for a line containing Package_Name android:value="old"/&gt;, the prefix
	/// android:value=" is located after Package_Name, the text up to the next quote is dropped, and
	/// the result is Package_Name android:value="new"/&gt;.
	/// </summary>
	public string replace(string totalStr, string bjStr, string bfStr, string afStr, string rpconent)
    {

        //需要替换内容的总串
        int startid_qj = totalStr.IndexOf(bjStr);
        //替换前区间的串
        string beforstr = totalStr.Substring(0, startid_qj);
        //汇截取剩余串  以 android:versionCode="
        string jsstr = totalStr.Substring(startid_qj, totalStr.Length - startid_qj);
        int startid_find = jsstr.IndexOf(bfStr); //" 双引号id
        //代码+区间字符串
        string newfindstr = jsstr.Substring(0, startid_find + bfStr.Length);
        //剩余的字符串
        string mubanstr = jsstr.Substring(startid_find + bfStr.Length, jsstr.Length - (startid_find + bfStr.Length));
        int startid_findtotalstr = mubanstr.IndexOf(afStr); // 另一个双引号 结尾
        //取双引号后的字符串
        string replacestr = mubanstr.Substring(startid_findtotalstr, mubanstr.Length - startid_findtotalstr);
        // 合并字符串
        return beforstr + newfindstr + rpconent + replacestr;

    }

}
