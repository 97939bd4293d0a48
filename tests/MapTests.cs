/*
 * Checks the level map: how each level button shows its lock state, where the car and the scroll
 * stand, and how finishing a level saves progress and unlocks the next one. It also covers the
 * timed lock of level 4 and the level select. Tests seed PlayerPrefs before Start and edit
 * Scenes.GameData in the inMap callback, before the map's objects wake. Levels are played with
 * host commands: a tap on the level, "wait 1.1" for the transition and load, and "key space",
 * which these tests use to finish the current level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Path prefix of the level buttons; for example, Levels + "Level5" names the button of index
    /// 5.
    /// </summary>
    const string Levels = "Canvas/Map/Levels/";

    /// <summary>
    /// Reads the lock state from the shared game data, which the scripts change as levels are
    /// played.
    /// </summary>
    static EMiniGameLockType Lock(int level) { return Scenes.GameData.levels[level].miniGameLockType; }

    [Fact]
    public void MapShowsEachLevelAsTheGameDataSaysWithTheCarAndScrollAtTheNewest()
    {
        // Saved before Start, so the map reads level 5 as the newest unlocked level when it wakes.
        PlayerPrefs.SetInt("LastLevelUnlocked", 5);
        Start(() =>
        {
            Scenes.GameData.levels[5].miniGameLockType = EMiniGameLockType.Unlocked;
            Scenes.GameData.levels[4].miniGameLockType = EMiniGameLockType.LockedForPeriodOfTime;
        });

        Assert.True(Get<Button>(Levels + "Level5").interactable);
        Assert.Null(Find(Levels + "Level5/FlagLevel/Flag/Lock"));
        Assert.False(Get<Button>(Levels + "Level6").interactable);
        Assert.NotNull(Find(Levels + "Level6/FlagLevel/Flag/Lock"));
        // Level 4 is locked for a time, so it shows a timer instead of a lock.
        Assert.NotNull(Find(Levels + "Level4/FlagLevel/Flag/Timer"));
        Animator car = Get<Animator>(Levels + "Car");
        // The car's animation state and its Counter parameter both follow the last unlocked level,
        // here 5.
        Assert.Equal("CarMap5", car.state);
        Assert.Equal(5, car.parameters["Counter"]);
        // The scroll is expected to leave the newest level's point at the map's own height.
        Assert.Equal(Find("Canvas/Map").transform.position.y, Find(Levels + "Level5/Point").transform.position.y);
    }

    [Fact]
    public void StartingALevelShowsTheTransitionLoadsItsSceneAndAnAdHalfASecondLater()
    {
        Start();
        Do("tap " + Levels + "Level0");
        Assert.NotNull(Find("Canvas/Transition"));
        // At 0.4 seconds no ad has been asked for yet; by 0.6 seconds one has, so the ad comes
        // about half a second after the tap.
        Do("wait 0.4");
        Assert.DoesNotContain("showInsert", Output.ToString());
        Do("wait 0.2");
        Assert.Contains("showInsert()", Output.ToString());
        Do("wait 0.5");
        // After a further 0.5 seconds, 1.1 in all, the level's scene has loaded and shows its
        // title.
        Assert.Equal("PackingBags", Get<Text>("Canvas/Title").text);
    }

    [Fact]
    public void FinishingPlaysTheSubLevelsFirstThenUnlocksAndSavesTheNextAndRelocksThePlayedOne()
    {
        Start();
        // Level 0 has a sub-level, so the first finish loads DressKids instead of returning to the
        // map, and level 1 stays locked.
        Do("tap " + Levels + "Level0", "wait 1.1", "key space", "wait 1.1");
        Assert.Equal("DressKids", Get<Text>("Canvas/Title").text);
        Assert.Equal(EMiniGameLockType.LockedForProgress, Lock(1));
        Do("key space", "wait 1.1");
        Assert.NotNull(Find("MapManager"));
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(1));
        // In the default progress mode, the level just played is locked again once the next one
        // opens.
        Assert.Equal(EMiniGameLockType.LockedForProgress, Lock(0));
        Assert.False(Get<Button>(Levels + "Level0").interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevelUnlocked"));
        Do("tap Canvas/MillersButton");
        Assert.Equal("孩子们看起来很棒！公路旅行可以开始了！", Get<Text>("Canvas/MillersPopUp/Text").text);
    }

    [Fact]
    public void InTheFreeModeThePlayedLevelStaysOpen()
    {
        // Free mode is set in the game data before the map wakes.
        Start(() => Scenes.GameData.gameProgressType = EGameProgress.Free);
        Do("tap " + Levels + "Level0", "wait 1.1", "key space", "wait 1.1", "key space", "wait 1.1");
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(0));
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(1));
    }

    [Fact]
    public void AMapReloadedBeforeAnythingAsksForTheManagerKeepsOneCopy()
    {
        // Loads the map twice with no frame in between, so no script has asked for the manager
        // yet. Even so, the test expects a single MiniGameManager.
        Scenes.Register();
        Engine.LoadSceneNow(Scenes.Map);
        Engine.LoadSceneNow(Scenes.Map);
        Assert.Single(Engine.AllObjects(), go => go.GetComponent<MiniGameManager>() != null);
    }

    // 0: the last level opened otherwise than by progress, as by a timer.
    [Theory, InlineData(8), InlineData(0)]
    public void FinishingWithTheLastLevelOpenFinishesTheGameAndTheMessageShowsOnce(int lastUnlocked)
    {
        // The saved value is seeded before Start, while level 8 itself is unlocked in inMap.
        PlayerPrefs.SetInt("LastLevelUnlocked", lastUnlocked);
        Start(() => Scenes.GameData.levels[8].miniGameLockType = EMiniGameLockType.Unlocked);
        Assert.Null(Find(Levels + "Level0"));
        Do("tap " + Levels + "Level8", "wait 1.1", "key space", "wait 1.1");
        Assert.True(MiniGameManager.gameFinished);
        Assert.Equal("true", PlayerPrefs.GetString("GameFinished"));
        Assert.All(Scenes.GameData.levels, level => Assert.Equal(EMiniGameLockType.Unlocked, level.miniGameLockType));
        // The car moves one step past the last level index, 8, to CarMap9.
        Assert.Equal("CarMap9", Get<Animator>(Levels + "Car").state);
        Do("tap Canvas/MillersButton");
        Assert.Equal("干得好！你完成了所有的任务！", Get<Text>("Canvas/MillersPopUp/Text").text);
        Do("tap Canvas/MillersPopUp/Close", "tap Canvas/MillersButton");
        // A second tap after closing shows no popup, so the finished message appears only once.
        Assert.Null(Find("Canvas/MillersPopUp"));
    }

    [Fact]
    public void ResetGameDataReturnsToTheFirstLevelAlone()
    {
        PlayerPrefs.SetInt("LastLevelUnlocked", 3);
        Start(() => Scenes.GameData.levels[3].miniGameLockType = EMiniGameLockType.Unlocked);
        // The reset deletes the saved key rather than setting it to 0.
        Do("tap Canvas/ResetButton");
        Assert.False(PlayerPrefs.HasKey("LastLevelUnlocked"));
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(0));
        // Levels 1 to 8 go back to locked-for-progress; only level 0 stays open.
        for (int i = 1; i < 9; i++) Assert.Equal(EMiniGameLockType.LockedForProgress, Lock(i));
    }

    [Fact]
    public void TheArtSchoolLocksForItsTimeResumesAfterARestartAndARewardEndsIt()
    {
        Start(() => Scenes.GameData.levels[4].miniGameLockType = EMiniGameLockType.Unlocked);
        // Level 4 is played and finished, then two more seconds pass so that its timer has ticked.
        Do("tap " + Levels + "Level4", "wait 1.1", "key space", "wait 1.1", "wait 2");
        Assert.Equal(EMiniGameLockType.LockedForPeriodOfTime, Lock(4));
        Assert.False(Get<Button>(Levels + "Level4").interactable);
        // The lock lasts an hour, so a couple of seconds after it starts the display reads
        // 00:59:5x.
        Assert.StartsWith("00:59:5", Get<Text>(Levels + "Level4/FlagLevel/Flag/Timer").text);
        // The end of the lock is saved as a date string, which the restart reads back.
        DateTime end = DateTime.Parse(PlayerPrefs.GetString("MapButtonTimerLevel4"));

        Restart();
        Do("wait 1");
        Assert.StartsWith("00:59:5", Find(Levels + "Level4").GetComponent<MapButtonTimer>().timerText.text);
        Do("tap Canvas/RewardButton");
        // One reward moves the saved end 30 minutes earlier.
        Assert.Equal(end.AddMinutes(-30), DateTime.Parse(PlayerPrefs.GetString("MapButtonTimerLevel4")));
        Do("wait 1");
        // After the reward and one more second, about 29 and a half minutes remain.
        Assert.StartsWith("00:29:5", Find(Levels + "Level4").GetComponent<MapButtonTimer>().timerText.text);
        // Less than the reward is left: the level opens now.
        Do("tap Canvas/RewardButton");
        Assert.True(Get<Button>(Levels + "Level4").interactable);
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(4));
        Assert.False(PlayerPrefs.HasKey("MapButtonTimerLevel4"));
    }

    [Fact]
    public void ATimerWhoseEndPassedWhileTheProgramWasClosedUnlocksAtStart()
    {
        // The saved end is set a minute in the past before the program starts.
        PlayerPrefs.SetString("MapButtonTimerLevel4", DateTime.Now.AddMinutes(-1).ToString());
        Start();
        Assert.True(Get<Button>(Levels + "Level4").interactable);
        // The expired end is deleted from PlayerPrefs as the level opens.
        Assert.False(PlayerPrefs.HasKey("MapButtonTimerLevel4"));
    }

    [Fact]
    public void TheLevelSelectShowsItsMessageAndLoadsTheChosenLevelOnce()
    {
        Start(() => Scenes.GameData.levels[6].miniGameLockType = EMiniGameLockType.Unlocked);
        Do("tap " + Levels + "Level6", "wait 1.1");
        Assert.StartsWith("Oh, no!", Get<Text>("Canvas/MillersPopUp/Text").text);
        // Two level selections come in a row. The index stays 1, so the second tap is ignored
        // while the first level loads.
        Do("tap Levels/Level1/FlagLevel/LevelSelect", "tap Levels/Level2/FlagLevel/LevelSelect");
        Assert.NotNull(Find("Canvas/Loading"));
        Assert.Equal(1, GlobalVariables.selectedLevelIndex);
        Do("wait 1.2");
        Assert.Equal("DoctorOffice", Get<Text>("Canvas/Title").text);
        // The loading flag is cleared once the scene has loaded.
        Assert.False(GlobalVariables.levelIsLoading);
        Do("key space", "wait 1.1");
        // Finishing the level chosen here unlocks level 7, the one after level 6, from which the
        // select was reached.
        Assert.Equal(EMiniGameLockType.Unlocked, Lock(7));
    }
}
