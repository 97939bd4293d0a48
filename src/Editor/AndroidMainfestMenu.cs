/*
 * Two editor menu items switch the Android channel. Each takes the AndroidMainfestScript instance
 * and writes first the package name and umentKey, then the product name, company and package name.
 * One uses the China values and the other the remaining set.
 */
using UnityEditor;

/// <summary>
/// Editor menu: sets the Android manifest and the project settings to one channel's values.
/// </summary>
public class AndroidMainfestMenu
{
    [MenuItem("Tools/Android Channel/China Build")]
    public static void SetChinaChannel()
    {
        AndroidMainfestScript script = AndroidMainfestScript.getInstance();
        script.init_pkg_value(script.chinese_packageName, script.chinese_umentKey);
        script.init_pkg_value1(script.chinese_productName, script.companeName, script.chinese_packageName);
    }

    [MenuItem("Tools/Android Channel/Other Build")]
    public static void SetOtherChannel()
    {
        AndroidMainfestScript script = AndroidMainfestScript.getInstance();
        script.init_pkg_value(script.packageName, script.umentKey);
        script.init_pkg_value1(script.productName, script.companeName, script.packageName);
    }
}
