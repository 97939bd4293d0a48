/*
 * Checks how the language manager translates the scene's texts and switches fonts and
 * language-specific objects according to the device's UI culture, which Language sets before
 * Start. Settings on LanguageManager are changed in the inMap callback, after objects are built
 * and before they wake, so they apply from the first pass. The last test points the working
 * directory at a temporary folder to capture the file of collected texts.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : GameTest
{
    [Fact]
    public void OnAnEnglishDeviceThePartsTextsAndItemTranslationsTurnEnglish()
    {
        Font english = new Font("English");
        // The font is assigned before the manager wakes, and the test expects translated labels to
        // take it.
        Start(() => Find("LanguageManager").GetComponent<LanguageManager>().font = english);
        Assert.Equal("Player", Get<Text>("Canvas/TopBar/Player").text);
        Assert.Same(english, Get<Text>("Canvas/TopBar/Player").font);
        Assert.Equal("Camping Trip", Get<Text>("Canvas/Title").text);
        // Text passed in at run time goes through the same table as the scene's texts, so "暂停"
        // comes out as PAUSE.
        Find("MapManager").GetComponent<MapManager>().menuManager.ShowMillersPopUp("暂停");
        Assert.Equal("PAUSE", Get<Text>("Canvas/MillersPopUp/Text").text);
        // A text the table lacks stays as it is.
        Do("tap Canvas/MillersPopUp/Close", "tap Canvas/MillersButton");
        Assert.StartsWith("你好我们是米勒一家", Get<Text>("Canvas/MillersPopUp/Text").text);
    }

    [Fact]
    public void OnAChineseDeviceTheChineseScenesStayAsTheyAre()
    {
        // The culture is set before Start because the scripts read it as they wake.
        Language("zh-CN");
        Start();
        Assert.Equal("玩家", Get<Text>("Canvas/TopBar/Player").text);
        Assert.Equal("露营之旅", Get<Text>("Canvas/Title").text);
    }

    [Fact]
    public void ScenesWrittenInEnglishTurnChineseOnAChineseDevice()
    {
        Language("zh-CN");
        Start(() =>
        {
            // Both changes run before the manager wakes: the scene is declared as not Chinese, and
            // one label is rewritten in English.
            Find("LanguageManager").GetComponent<LanguageManager>().isChinese = false;
            Get<Text>("Canvas/TopBar/Player").text = "Player";
        });
        Assert.Equal("玩家", Get<Text>("Canvas/TopBar/Player").text);
        Assert.Equal("Camping Trip", Get<Text>("Canvas/Title").text);
    }

    [Fact]
    public void ChineseOnlyObjectsAndTheLoadingScreenShowOnAChineseDeviceAlone()
    {
        Language("zh-CN");
        Start();
        Assert.NotNull(Find("Canvas/HealthNotice"));
        Assert.Null(Find("Canvas/EnglishNotice"));
        Assert.NotNull(Find("Canvas/AgeNotice"));
        Assert.NotNull(Find("Canvas/Splash"));
        // The splash screen is gone after 2.1 seconds.
        Do("wait 2.1");
        Assert.Null(Find("Canvas/Splash"));

        Language("en-US");
        // Restarting with the English culture keeps the prefs file but rebuilds every object, so
        // the Chinese-only objects must not come back.
        Restart();
        Assert.Null(Find("Canvas/HealthNotice"));
        Assert.NotNull(Find("Canvas/EnglishNotice"));
        Assert.Null(Find("Canvas/AgeNotice"));
        Assert.Null(Find("Canvas/Splash"));
    }

    [Fact]
    public void TheTextsOfEachPartAreCollectedIntoTheLanguageFileOnceWithoutNumbers()
    {
        string previous = Directory.GetCurrentDirectory();
        string root = Path.Combine(Path.GetTempPath(), "texts-" + System.Guid.NewGuid());
        // Where there are no drive letters, "E:" is an ordinary folder name, so this folder
        // receives the file that the manager writes to E:/languageconfig.txt.
        Directory.CreateDirectory(Path.Combine(root, "E:"));
        Directory.SetCurrentDirectory(root);
        try
        {
            // The old line is absent from the asserted result, so the file is expected to be
            // overwritten, not appended to.
            File.WriteAllText("E:/languageconfig.txt", "old\n");
            Start(() =>
            {
                Find("LanguageManager").GetComponent<LanguageManager>().printTextArrr = true;
                // "玩家" already appears in the scene, so it must be written only once; "12.5" is a
                // number and must be left out.
                foreach (string text in new[] { "玩家", "12.5" })
                {
                    Text label = new GameObject("Label").AddComponent<Text>();
                    label.text = text;
                    label.transform.SetParent(Find("Canvas/TopBar").transform);
                }
            });
            // Each collected text is written as one line of the form {"1.0","",text} with a
            // trailing comma.
            Assert.Equal(new[] { "{\"1.0\",\"\",\"玩家\"}," }, File.ReadAllLines("E:/languageconfig.txt"));
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(root, true);
        }
    }
}
