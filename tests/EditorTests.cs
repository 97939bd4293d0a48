/*
 * Runs the Android channel editor helper against a throwaway copy of the project's manifest and
 * project settings. The constructor finds the project root by walking up from the test's base
 * directory. It copies the two files into a unique temporary folder and makes that folder the
 * working directory, so the helper's relative paths touch only the copy. Dispose restores the
 * directory and deletes the copy. Tests call the helper through Program.Main with -executeMethod,
 * or call its methods directly, and then read the files back.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

/// <summary>The editor helper, run in a copy of the project root as `-executeMethod` runs it.</summary>
public class EditorTests : IDisposable
{
    /// <summary>
    /// Saved so that Dispose can restore the working directory before it deletes the copy.
    /// </summary>
    readonly string previous = Directory.GetCurrentDirectory();
    /// <summary>
    /// A new GUID for each test keeps its copy apart from any other copy or leftover folder.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "project-" + Guid.NewGuid());
    string Manifest { get { return File.ReadAllText(Path.Combine(root, "Assets/Plugins/Android/AndroidManifest.xml")); } }
    string Settings { get { return File.ReadAllText(Path.Combine(root, "ProjectSettings/ProjectSettings.asset")); } }

    public EditorTests()
    {
        string project = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(project, "ProjectSettings"))) project = Path.GetDirectoryName(project.TrimEnd('/'));
        foreach (string file in new[] { "Assets/Plugins/Android/AndroidManifest.xml", "ProjectSettings/ProjectSettings.asset" })
        {
            // The subfolders must exist first, because File.Copy does not create them.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
            File.Copy(Path.Combine(project, file), Path.Combine(root, file));
        }
        Directory.SetCurrentDirectory(root);
        // Clears the helper's private static _instance by reflection, so each test starts without
        // an instance left from an earlier test.
        typeof(AndroidMainfestScript).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(root, true);
    }

    [Fact]
    public void EachMenuEntryWritesItsChannelIntoTheManifestAndTheProjectSettings()
    {
        // Each menu entry is run by its class-qualified name, as the -executeMethod argument names
        // it.
        Program.Main(new[] { "-executeMethod", "AndroidMainfestMenu.SetChinaChannel" });
        Assert.Contains("android:name=\"Package_Name\" android:value=\"" + AndroidMainfestConfig.chinese_packageName + "\"", Manifest);
        Assert.Contains("android:name=\"UMENG_APPKEY\" android:value=\"" + AndroidMainfestConfig.chinese_umentKey + "\"", Manifest);
        Assert.Contains("android:screenOrientation=\"portrait\"", Manifest);
        // Settings lines are matched with their two-space YAML indentation and a newline at the
        // end, so a longer value on that line would not match.
        Assert.Contains("  productName: " + AndroidMainfestConfig.chinese_productName + "\n", Settings);
        Assert.Contains("  applicationIdentifier:\n    Android: " + AndroidMainfestConfig.chinese_packageName + "\n", Settings);
        Assert.Contains("  companyName: " + AndroidMainfestConfig.companeName + "\n", Settings);

        Program.Main(new[] { "-executeMethod", "AndroidMainfestMenu.SetOtherChannel" });
        Assert.Contains("android:name=\"Package_Name\" android:value=\"" + AndroidMainfestConfig.packageName + "\"", Manifest);
        Assert.Contains("android:name=\"UMENG_APPKEY\" android:value=\"" + AndroidMainfestConfig.umentKey + "\"", Manifest);
        Assert.Contains("  productName: " + AndroidMainfestConfig.productName + "\n", Settings);
        Assert.Contains("    Android: " + AndroidMainfestConfig.packageName + "\n", Settings);
    }

    [Fact]
    public void OnlyTheAndroidEntryOfTheIdentifierBlockChangesAndOtherLinesStay()
    {
        // Adds a second block that also has an Android entry, plus a plain line. This shows that
        // only the Android line under applicationIdentifier is rewritten.
        File.AppendAllText("ProjectSettings/ProjectSettings.asset", "  scriptingBackend:\n    Android: 1\n  defaultScreenWidth: 1024\n");
        // The arguments are product name, company name and package, in that order, as the asserted
        // companyName Maker and productName Game show.
        new AndroidMainfestScript().init_pkg_value1("Game", "Maker", "com.maker.game");
        Assert.Equal(new[] { "%YAML 1.1", "%TAG !u! tag:unity3d.com,2011:", "--- !u!129 &1", "PlayerSettings:",
            "  companyName: Maker", "  productName: Game", "  bundleVersion: 1.0", "  applicationIdentifier:", "    Android: com.maker.game",
            "  AndroidBundleVersionCode: 1", "  scriptingBackend:", "    Android: 1", "  defaultScreenWidth: 1024" },
            File.ReadAllLines("ProjectSettings/ProjectSettings.asset"));
    }

    [Fact]
    public void AMissingFileIsSkipped()
    {
        File.Delete("Assets/Plugins/Android/AndroidManifest.xml");
        // With the manifest deleted, the call must neither fail nor create a new file.
        new AndroidMainfestScript().init_pkg_value("com.maker.game", "key");
        Assert.False(File.Exists("Assets/Plugins/Android/AndroidManifest.xml"));
    }
}
