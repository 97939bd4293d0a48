/*
 * Drives a level-select screen. On start it shows an intro popup. A level tap records the chosen
 * index in shared globals, shows the loading screen, and after a short wait loads the scene named
 * in those globals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {

    public Sprite pinkFlag;
    public Sprite grayFlag;
    public GameObject levelParticle;
    public List<GameObject> listOfLevels;
    public GameObject scrollRectHolder;
    public Vector3[] levelPositions;

    void Start() {
        CheckLevels();

        // Texts for the popups
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowMillersPopUp("Oh, no! The little boy fell and got hurt! Help him at the doctor's office!");
    }

    void CheckLevels() {
    }

    IEnumerator UnlockNewLevel() {
        yield return new WaitForSeconds(0.8f);
    }

    public void SelectLevel(int index) {
        // The shared loading flag makes repeated taps do nothing once a load has begun; nothing
        // here clears it.
        if (GlobalVariables.levelIsLoading) {
            return;
        }
        GlobalVariables.levelIsLoading = true;
        Debug.Log("Usao u SelectLevel! " + index);
        GlobalVariables.selectedLevelIndex = index;
        StartCoroutine("SelectLevelCoroutine");
    }

    IEnumerator SelectLevelCoroutine() {
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowHideLoading(true);
        yield return new WaitForSeconds(1.2f);
        // Loads the scene named by the global scene setting, not one derived from the selected
        // index.
        Application.LoadLevel(GlobalVariables.sceneToLoad);
    }

    // Enables or disables the level and sets its flag image
    void EnableLevel(GameObject level, bool enabled) {
        level.transform.Find("FlagLevel/LevelSelect").GetComponent<Button>().enabled = enabled;
        if (enabled) {
            level.transform.Find("FlagLevel/Flag").GetComponent<Image>().sprite = pinkFlag;
            // The particle moves to each level as it is enabled, so after several calls it rests
            // on the last level enabled.
            levelParticle.transform.position = level.transform.Find("FlagLevel").position;
        }
        else {
            level.transform.Find("FlagLevel/Flag").GetComponent<Image>().sprite = grayFlag;
        }
    }
}
