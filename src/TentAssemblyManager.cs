/*
 * Runs a tent-building mini-game followed by flag painting. After the player picks a color,
 * CLoadTent skins the tent images and opens the first of the gamePhases. Each phase's first child
 * holds its items, and ItemDoneInPhase counts finished items until NextPhase moves on, turning on
 * dragging or tutorials per phase and switching to the second gameplay panel at phase 3. The
 * painting methods set up the paint engine on a flag texture, which ApplyDrawingToFlag shows on
 * the flag.
 */
using AdvancedMobilePaint;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TentAssemblyManager : MonoBehaviour
{
    public TutorialController tutorialController;
    public MenuManager menuManager;
    public GameObject tentSelection;
    public GameObject tentBaseGO;
    public GameObject flag;
    [Header("Tent Sprites holders")]
    public Image tentGround;
    public Image vertOne;
    public Image vertTwo;
    public Image tentAssambled;
    public Image tentPackage;
    public Image tentBase;
    public Image blanket;
    [Header("Game phases")]
    public Transform[] gamePhases;
    [Header("Paint engine")]
    public AdvancedMobilePaint.AdvancedMobilePaint paintEngine;
    public Texture2D flagMask;
    public RawImage flagDrawing;

    GameObject gameplay2;
    Sprite[] chosenTent;
    int currentPhase;
    int itemsDoneInCurrentPhase;
    int itemsInCurrentPhase;

    void Start()
    {
        tentBaseGO.SetActive(false);
        flag.SetActive(false);
        menuManager.ShowPopUpMenu(tentSelection);
        // Gameplay2 must be active when the scene starts, because GameObject.Find only finds
        // active objects; it is hidden right after.
        gameplay2 = GameObject.Find("Canvas/MainMenu/Gameplay2");
        gameplay2.SetActive(false);
    }

    public void ChoseTentColor(int index)
    {
        StartCoroutine(CLoadTent(index));
    }

    IEnumerator CLoadTent(int index)
    {
        // The folder must hold at least six sprites: 0 ground, 1 both vert images, 2 assembled
        // tent, 3 package, 4 base and 5 blanket.
        chosenTent = Resources.LoadAll<Sprite>("Tents/TentColor" + index);

        yield return new WaitForEndOfFrame();

        tentGround.sprite = chosenTent[0];
        vertOne.sprite = chosenTent[1];
        vertTwo.sprite = chosenTent[1];
        tentAssambled.sprite = chosenTent[2];
        tentPackage.sprite = chosenTent[3];
        tentBase.sprite = chosenTent[4];
        blanket.sprite = chosenTent[5];

        yield return new WaitForEndOfFrame();

        tentBaseGO.SetActive(true);

        yield return new WaitForEndOfFrame();

        // currentPhase and the done counter start at zero, so only the item total needs setting
        // for the first phase.
        itemsInCurrentPhase = gamePhases[0].GetChild(0).childCount;
        if (gamePhases[0].GetComponent<Animator>() != null) {
            gamePhases[0].GetComponent<Animator>().Play("PhaseArrive");
        }

        yield return new WaitForSeconds(1);

        //Start tutorial animation
        tutorialController.DragItemToTarget(0, 4);
    }

    public void NextPhase()
    {
        if (gamePhases[currentPhase].GetComponent<Animator>() != null) {
            gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseDepart");
        }
        
        // Once the last phase's items are done, this calls AllPhasesDone instead of advancing.
        if (currentPhase < gamePhases.Length - 1)
        {
            currentPhase++;
            itemsDoneInCurrentPhase = 0;
            itemsInCurrentPhase = gamePhases[currentPhase].GetChild(0).childCount;
            
            if (gamePhases[currentPhase].GetComponent<Animator>() != null) {
                gamePhases[currentPhase].GetComponent<Animator>().Play("PhaseArrive");
            }
            //Start tutorial animation
            if (currentPhase == 1) {
                tutorialController.DragItemToTarget(1, 5f);
                SetPhaseEnabled(currentPhase, true);
            }
            if (currentPhase == 2) {
                tutorialController.DragItemToTarget(2, 5);
            }

            // Phase 3 turns off dragging for its own items and brings in the second gameplay panel
            // with its tap tutorial.
            if (currentPhase == 3)
            {
                SetPhaseEnabled(currentPhase, false);
                gameplay2.SetActive(true);
                GameObject.Find("Canvas/MainMenu").GetComponent<Animator>().Play("TentMainGameplay2");
                tutorialController.TapTheTarget(0, 5);
            }
        }
        else
        {
            AllPhasesDone();
        }
    }

    public void ItemDoneInPhase()
    {
        itemsDoneInCurrentPhase++;
        // For example, a phase whose item holder has 4 children advances on the fourth call.
        if (itemsDoneInCurrentPhase >= itemsInCurrentPhase)
        {
            NextPhase();
        }
    }

    public void AllPhasesDone()
    {
        Debug.Log("All phases done");
        flag.SetActive(true);
        SoundManager.Instance.Play_LevelFinished();
    }

    void SetPhaseEnabled(int phaseIndex, bool enabled) {
        for (int i = 0; i < gamePhases[phaseIndex].GetChild(0).childCount; i++) {
            Debug.Log(gamePhases[phaseIndex].GetChild(0).GetChild(i).name);
            // Every item under a phase's holder must carry an OtherBasicEffects component.
            gamePhases[phaseIndex].GetChild(0).GetChild(i).GetComponent<OtherBasicEffects>().Effect_EnableDragableItem(enabled);
        }
    }

    public void TentAssemblyFinished()
    {//For back button
        // Reports completion to MiniGameManager, which loads the next sub-scene or unlocks
        // progress and returns to the map.
        MiniGameManager.Instance.MiniGameFinished();
    }

    public void UnlockTent()
    {
    }

    Color currentColor = Color.red;
    public void SetUpFlagForPainting()
    {
        paintEngine.paintColor = currentColor;
        paintEngine.SetVectorBrush(VectorBrush.Circle, 5, 5, currentColor);
        // Painting continues on the flag's earlier drawing if there is one; otherwise it starts on
        // a 256 by 256 fully transparent white texture.
        if (flagDrawing.texture == null)
            paintEngine.SetMandalaTexture(GenerateColoredTex(256, 256, new Color32(255, 255, 255, 0)), FilterMode.Point);
        else
            paintEngine.SetMandalaTexture((Texture2D)flagDrawing.texture, FilterMode.Point);
        paintEngine.SetMandalaMask(flagMask, FilterMode.Point);
        paintEngine.useMaskLayerOnly = true;
        paintEngine.drawEnabled = true;
        paintEngine.drawIntended = true;
    }

    Texture2D GenerateColoredTex(int width, int height, Color c)
    {
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // The pixels are filled in one array and uploaded once by Apply.
        Color[] pixels = tex.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = c;
        tex.SetPixels(pixels);
        tex.Apply();
        tex.filterMode = FilterMode.Point;
        return tex;
    }

    public void ChangeDrawingColor(GameObject go)//Colors enter here
    {
        // The color comes from the tapped button's Image, so the buttons define the palette.
        currentColor = go.GetComponent<Image>().color;
        paintEngine.paintColor = currentColor;
    }

    public void SetFloodFill()
    {
        paintEngine.SetFloodFIllBrush(currentColor, true);
        paintEngine.canDrawOnBlack = false;
    }

    public void SetVectorBrush()
    {
        paintEngine.EquilizePixelUVs();
        paintEngine.SetVectorBrush(VectorBrush.Circle, 5, 5, currentColor);
    }

    public void ApplyDrawingToFlag()
    {
        flagDrawing.gameObject.SetActive(true);
        // The RawImage gets the engine's texture object itself, not a snapshot of its pixels.
        flagDrawing.texture = paintEngine.tex;
    }

    public void ClearAll()
    {
        // Replaces the canvas with a fresh transparent texture, as in the first setup.
        paintEngine.SetMandalaTexture(GenerateColoredTex(256, 256, new Color32(255, 255, 255, 0)), FilterMode.Point);
    }
}
