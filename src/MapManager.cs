/*
 * Sets up the level map each time its scene starts. It applies each level's lock state from the
 * shared game data to its button, places the car animation and the scroll view at the last
 * unlocked level, and shows the matching story popup. Buttons are addressed by index into
 * levelButtons, and that index must match the game data's level list and the buttons' sibling
 * order, because timers report back by sibling index. StartLevel hands play to a level's scene,
 * and timers call back into UnlockButtonfromTimer and RewardTimeForVideo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapManager : MonoBehaviour
{
    public Animator carAnimator;
    public ScrollRect scrollRect;
    public List<Transform> levelButtons;
    public MenuManager menuManager;

    EMiniGameLockType tempLockType;
    bool gameOverShown;

    //ScrollRect positioning
    Transform scrollTransform;
    RectTransform scrollContent;
    Vector3 levelPositionInScroll;
    Vector3 targetPositionInScroll;
    Vector3 difference;
    Vector3 newAnchorPosition;

    float prevValue;

    private void Start()
    {
        scrollTransform = scrollRect.transform;
        scrollContent = scrollRect.content;


        // The game-over flag is kept in PlayerPrefs, so the final popup and the final car state
        // appear only once across sessions.
        if (PlayerPrefs.HasKey("GameOverShown") && PlayerPrefs.GetString("GameOverShown") == "true")
        {
            gameOverShown = true;
        }

        //Check if user returns to map from art_school
        if (MiniGameManager.lastLevelPlayedIndex == 4)
        {
            // Coming back from level 4 puts that level under a timed lock and starts its button
            // timer before the buttons are refreshed, so the refresh shows the timer state.
            MiniGameManager.Instance.gameData.levels[4].miniGameLockType = EMiniGameLockType.LockedForPeriodOfTime;
            levelButtons[4].GetComponent<MapButtonTimer>().StartButtonTimer();
        }

        RefreshMapButtons();

        if (!MiniGameManager.gameFinished)
        {
            carAnimator.SetInteger("Counter", MiniGameManager.lastLevelUnlocked);
            // A normalized time of 1 jumps to the end of the state; for example, level 3 shows the
            // car at the end of CarMap3.
            carAnimator.Play("CarMap" + MiniGameManager.lastLevelUnlocked.ToString(), 0, 1);
        }
        else if (!gameOverShown)
        {
            carAnimator.SetInteger("Counter", 9);
            carAnimator.Play("CarMap9", 0, 1);
        }

        if (MiniGameManager.gameFinished || MiniGameManager.lastLevelUnlocked == 8)
        {
            // A normalized position of 0 scrolls the view fully to the bottom.
            scrollRect.verticalNormalizedPosition = 0;
        }
        else
        {
            if (MiniGameManager.lastLevelUnlocked > 2)
            {
                PositionMapToLastUnlockedLevel(MiniGameManager.lastLevelUnlocked);
            }
        }
    }

    public void RefreshMapButtons()
    {
        Debug.Log("Refreshing buttons");
        for (int i = 0; i < levelButtons.Count; i++)
        {
            LockButton(i);
        }
    }

    void LockButton(int index)
    {
        // A lock type not matched below leaves the button as it is.
        tempLockType = MiniGameManager.Instance.gameData.levels[index].miniGameLockType;
        switch (tempLockType)
        {
            case EMiniGameLockType.Unlocked:
                levelButtons[index].GetComponent<Button>().interactable = true;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(false);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = true;

                //Replace the button with the end-level button
                if (MiniGameManager.Instance.gameData.levels[index].swapWithButton >= 0 && !MiniGameManager.gameFinished)
                {
                    // For example, unlocking a level whose swapWithButton is 3 shows this button
                    // and hides button 3, unless the game is finished.
                    levelButtons[index].gameObject.SetActive(true);
                    levelButtons[MiniGameManager.Instance.gameData.levels[index].swapWithButton].gameObject.SetActive(false);
                }
                break;
            case EMiniGameLockType.LockedForProgress:
                levelButtons[index].GetComponent<Button>().interactable = false;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(true);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = false;
                break;
            case EMiniGameLockType.LockedForPeriodOfTime:
                levelButtons[index].GetComponent<Button>().interactable = false;
                levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(true);
                // Timed locks also show the flag's second child, which UnlockButtonfromTimer hides
                // again.
                levelButtons[index].Find("FlagLevel/Flag").GetChild(1).gameObject.SetActive(true);
                levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = false;
                break;
        }
    }

    public void StartLevel(int index)
    {
        // Recording the level and resetting the sub-level counter here lets
        // MiniGameManager.MiniGameFinished know which level just ended and play that level's
        // sub-scenes from the first one.
        MiniGameManager.lastLevelPlayedIndex = index;
        MiniGameManager.sublevelIndex = 0;
        menuManager.LoadSceneAndShowTransitionScreen(MiniGameManager.Instance.gameData.levels[index].levelName);
        ADManager._instance.ShowInsertDelay(0.5f);
    }

    public void PositionMapToLastUnlockedLevel(int index)
    {
        // Aligns the button's second child with the scroll view's position by moving the content
        // on Y only. For example, with the view at y 0 and the child at y -500, the content moves
        // up by 500.
        levelPositionInScroll = levelButtons[index].GetChild(1).position;
        targetPositionInScroll = scrollTransform.position;
        difference = targetPositionInScroll - levelPositionInScroll;
        difference.x = 0;
        difference.z = 0;//We offset on the Y axis

        newAnchorPosition = scrollContent.position + difference;

        scrollContent.position = newAnchorPosition;
    }

    public void ArtSchoolNoButton()
    {
    }

    public void ArtSchoolYesButton()
    {
    }

    public void ShowMillersPopUp()
    {
        // Once the game is finished the closing message appears a single time, and the saved flag
        // keeps later visits silent.
        if (MiniGameManager.gameFinished)
        {
            if (!gameOverShown)
            {
                gameOverShown = true;
                PlayerPrefs.SetString("GameOverShown", "true");
                menuManager.ShowMillersPopUp("干得好！你完成了所有的任务！");
            }
        }
        else
        {
            // Otherwise the message follows the last unlocked level; values outside 0 to 8 show no
            // popup.
            switch (MiniGameManager.lastLevelUnlocked)
            {
                case 0:
                    menuManager.ShowMillersPopUp("你好我们是米勒一家，今天我们要进行一次大型露营探险。有这么多事情要做，让我们开始打包吧！");
                break;
                case 1:
                    menuManager.ShowMillersPopUp("孩子们看起来很棒！公路旅行可以开始了！");
                break;
                case 2:
                    menuManager.ShowMillersPopUp("这辆车又干净又有光泽！让我们继续我们的公路旅行吧！");
                break;
                case 3:
                    menuManager.ShowMillersPopUp("爸爸准备去钓鱼了！帮他在一分钟内钓到15条鱼！");
                break;
                case 4:
                    menuManager.ShowMillersPopUp("从我们魔法艺术学校的长途车程中休息一下！");
                break;
                case 5:
                    menuManager.ShowMillersPopUp("让我们在篝火旁准备晚餐吧！");
                break;
                case 6:
                    menuManager.ShowMillersPopUp("哦，不！小男孩摔倒了，受了伤！到医生办公室帮他！");
                break;
                case 7:
                    menuManager.ShowMillersPopUp("他感觉好多了，谢谢你！让我们回去收拾行李准备回程吧！");
                break;
                case 8:
                    menuManager.ShowMillersPopUp("车里挤满了人！该回家了，妈妈得回去工作了！");
                break;
            }
        }
    }

    public void RewardTimeForVideo(int index) {
        // Passes the rewarded-video bonus to that button's timer, which may unlock the button at
        // once.
        levelButtons[index].GetComponent<MapButtonTimer>().RewardTime();
    }

    public void UnlockButtonfromTimer(int index) {
        // Repeats the Unlocked case of LockButton and also hides the timer child. It then records
        // the unlock in the shared game data so the next refresh keeps it.
        levelButtons[index].GetComponent<Button>().interactable = true;
        levelButtons[index].Find("FlagLevel/Flag").GetChild(0).gameObject.SetActive(false);
        levelButtons[index].Find("FlagLevel/Flag").GetChild(1).gameObject.SetActive(false);
        levelButtons[index].Find("FlagLevel/LevelUnlocked/AnimationHolder").GetComponent<Animator>().enabled = true;
        MiniGameManager.Instance.gameData.levels[index].miniGameLockType = EMiniGameLockType.Unlocked;
    }
}
