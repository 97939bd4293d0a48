/*
 * Keeps one persistent manager that owns the game data, while the progress state shared across
 * scenes lives in statics. MiniGameFinished steps through a level's sub-scenes, then marks the
 * game finished or unlocks the next level, and returns to the map. The unlock progress and the
 * finished flag are saved to PlayerPrefs and read back in Awake.
 */
using UnityEngine;

public class MiniGameManager : MonoBehaviour
{
    //The scene name of the map
    public string mapSceneName;
    //All the data for the gameplay
    public GameDataScriptableObj gameData;

    // Save these
    public static int lastLevelPlayedIndex;
    public static int sublevelIndex;
    public static int lastLevelUnlocked;
    public static bool gameFinished;

    private static MiniGameManager instance;
    public static MiniGameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Falls back to searching the scene when no instance has registered yet.
                instance = FindObjectOfType(typeof(MiniGameManager)) as MiniGameManager;
            }

            return instance;
        }
    }
    private void Awake() {

        if (instance != null && instance != this)
        {
            // A second copy destroys itself. After DestroyImmediate, Unity's null check below
            // counts it as null, so the copy skips DontDestroyOnLoad.
            DestroyImmediate(this.gameObject);
        }
        else
        {
            instance = this;
        }

        //Get unlock data
        if (PlayerPrefs.HasKey("LastLevelUnlocked")) {
            lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
        }
        if (PlayerPrefs.HasKey("GameFinished") && PlayerPrefs.GetString("GameFinished") == "true") {
            gameFinished = true;
        }

        if (this != null) {
            DontDestroyOnLoad(this);
        }
    }

    private void Update() {
        // Pressing space completes the current mini-game.
        if (Input.GetKeyDown("space")) {
            MiniGameFinished();
        }
    }

    /// <summary>
    /// Use this method to call when a single mini-game is completed 
    /// </summary>
    public void MiniGameFinished() {
        // If there are more parts of the minigame, don't return to map
        if (gameData.levels[lastLevelPlayedIndex].subLevelNames != null &&
            gameData.levels[lastLevelPlayedIndex].subLevelNames.Length > 0 &&
            sublevelIndex < gameData.levels[lastLevelPlayedIndex].subLevelNames.Length)
        {
            // Sub-scenes play in order before the map returns. With two names, the first finish
            // loads the first name, the second finish loads the second, and the third finish moves
            // on to unlocking.
            GameObject.Find("Canvas").GetComponent<MenuManager>().LoadSceneAndShowTransitionScreen(gameData.levels[lastLevelPlayedIndex].subLevelNames[sublevelIndex]);
            sublevelIndex++;
            Debug.Log("SubLevelIndex: " + sublevelIndex);
            return;
        }

        // Completing the final level, or any level with the final one unlocked, marks the whole
        // game finished before any unlock.
        if (lastLevelUnlocked == gameData.levels.Count - 1 || lastLevelPlayedIndex == gameData.levels.Count - 1)
        {
            GameProgressCompleted();
        }

        if (!gameFinished)
        {
            // gameFinished is still false here only when neither index is the last one, so the
            // next index is in range.
            if (gameData.levels[lastLevelPlayedIndex + 1].miniGameLockType == EMiniGameLockType.LockedForProgress)
            {
                gameData.levels[lastLevelPlayedIndex + 1].miniGameLockType = EMiniGameLockType.Unlocked;
                lastLevelUnlocked = lastLevelPlayedIndex + 1;
                PlayerPrefs.SetInt("LastLevelUnlocked", lastLevelUnlocked);
                PlayerPrefs.Save();
                // In OneByOne mode the level just played is locked again, so only the newly
                // unlocked level stays playable.
                if (gameData.gameProgressType == EGameProgress.OneByOne && gameData.levels[lastLevelPlayedIndex].miniGameLockType == EMiniGameLockType.Unlocked)
                {
                    gameData.levels[lastLevelPlayedIndex].miniGameLockType = EMiniGameLockType.LockedForProgress;
                }
            }
            Debug.Log("LastUnlocked: " + lastLevelUnlocked + "Last played " + lastLevelPlayedIndex);
        }

        //Load the map scene
        GameObject.Find("Canvas").GetComponent<MenuManager>().LoadSceneAndShowTransitionScreen(mapSceneName);
    }

    public void GameProgressCompleted() {
        Debug.Log("GameProgressCompleted called");
        // Completion also unlocks every progress-locked level; timed locks stay as they are.
        gameFinished = true;
        PlayerPrefs.SetString("GameFinished", "true");
        PlayerPrefs.Save();

        for (int i = 0; i < gameData.levels.Count; i++)
        {
            if (gameData.levels[i].miniGameLockType == EMiniGameLockType.LockedForProgress)
            {
                gameData.levels[i].miniGameLockType = EMiniGameLockType.Unlocked;
            }
        }
    }

    public void ResetGameData() {
        Debug.Log("Reseting level lock status");
        // Clears every saved key, including button timers and the game-over flag. It then restores
        // the layout in which only the first level is unlocked and clears all badges.
        PlayerPrefs.DeleteAll();
        gameData.levels[0].miniGameLockType = EMiniGameLockType.Unlocked;
        for (int i = 1; i < gameData.levels.Count; i++) {
            gameData.levels[i].miniGameLockType = EMiniGameLockType.LockedForProgress;
        }
        for (int i = 0; i < GlobalVariables.badges.Length; i++) {
            GlobalVariables.badges[i] = false;
        }
    }
}
