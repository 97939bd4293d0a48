using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each scene's Canvas: opens pop-ups through their Menu, shows the Millers' messages and the
/// loading screen, and shows the transition screen before a scene loads.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject millersPopUp;
    public Text millersText;
    public GameObject loadingScreen;
    public GameObject transitionScreen;

    void Start()
    {
        // The scene has started, so a load asked for by the level select is over.
        GlobalVariables.levelIsLoading = false;
    }

    public void ShowPopUpMenu(GameObject menu)
    {
        menu.SetActive(true);
        menu.GetComponent<Menu>().IsOpen = true;
    }

    public void ShowMillersPopUp(string text)
    {
        millersText.text = text;
        ShowPopUpMenu(millersPopUp);
    }

    public void ShowHideLoading(bool show)
    {
        loadingScreen.SetActive(show);
    }

    public void LoadSceneAndShowTransitionScreen(string sceneName)
    {
        StartCoroutine(CLoadScene(sceneName));
    }

    IEnumerator CLoadScene(string sceneName)
    {
        transitionScreen.SetActive(true);
        yield return new WaitForSeconds(1);
        Application.LoadLevel(sceneName);
    }
}
