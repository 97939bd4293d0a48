/*
 * Plays the tent level, level 5, through taps and drags: choosing a tent colour, dropping the tent
 * parts phase by phase, then painting the flag. The tests read back positions, sprites, animator
 * states and the pixels of the painted texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TentTests : GameTest
{
    const string Phases = "Canvas/MainMenu/Gameplay/";
    const string Painting = "Canvas/MainMenu/Gameplay2/";

    /// <summary>
    /// Unlocks level 5 before the map wakes, opens it, and waits 1.1 seconds for the scene to load.
    /// </summary>
    static void OpenTentLevel()
    {
        Start(() => Scenes.GameData.levels[5].miniGameLockType = EMiniGameLockType.Unlocked);
        Do("tap Canvas/Map/Levels/Level5", "wait 1.1");
    }

    static void Place(int phase, string part, int row)
    {
        // Drags from (100, 100 + 100 × row) to (500, same height). For phase 1, part PoleTwo, row
        // 1, the command ends "PoleTwo 100 200 500 200", so each row has its own height.
        Do(string.Format("drag {0}Phase{1}/Items/{2} 100 {3} 500 {3}", Phases, phase, part, 100 + 100 * row));
    }

    [Fact]
    public void BuildingTheTentPlacesEachPhaseThenShowsTheFlag()
    {
        OpenTentLevel();
        Assert.True(Get<Menu>("Canvas/TentSelection").IsOpen);
        // Color1 selects the _1 variants of the part sprites.
        Do("tap Canvas/TentSelection/Color1", "wait 0.1");
        Assert.Equal("0_Ground_1", Get<Image>(Phases + "Phase0/Items/Ground").sprite.name);
        Assert.Equal("1_Vert_1", Get<Image>(Phases + "Phase1/Items/PoleTwo").sprite.name);
        Assert.NotNull(Find(Phases + "TentBase"));
        Do("wait 5");
        // After five idle seconds, the tutorial hand points at a part that is still at x 100.
        Assert.Equal(100, Find("Canvas/Tutorial/Hand").transform.position.x);

        // Dropped away from its target, a part goes back and is not counted; phase 1 waits.
        Do("drag " + Phases + "Phase0/Items/Ground 100 100 300 300", "drag " + Phases + "Phase1/Items/PoleOne 100 100 500 100");
        Assert.Equal(100, Find(Phases + "Phase0/Items/Ground").transform.position.x);
        Assert.Equal(100, Find(Phases + "Phase1/Items/PoleOne").transform.position.x);

        Place(0, "Ground", 0);
        Assert.Equal(500, Find(Phases + "Phase0/Items/Ground").transform.position.x);
        // Placing phase 0's only part brings in phase 1.
        Assert.Equal("PhaseArrive", Get<Animator>(Phases + "Phase1").state);
        Place(1, "PoleOne", 0);
        Place(1, "PoleTwo", 1);
        Place(2, "Tent", 0);
        Assert.Null(Find(Painting + "PaintFlag"));
        Place(2, "Blanket", 1);
        // The flag painting appears only once phase 2's second part is placed.
        Assert.NotNull(Find(Painting + "PaintFlag"));
        Assert.Equal("TentMainGameplay2", Get<Animator>("Canvas/MainMenu").state);
        // Phase 3 is the painting: its parts cannot be dragged.
        Place(3, "Package", 0);
        Assert.Equal(100, Find(Phases + "Phase3/Items/Package").transform.position.x);

        Assert.Null(Find("Canvas/MainMenu/Flag"));
        Do("tap " + Painting + "Done");
        Assert.NotNull(Find("Canvas/MainMenu/Flag"));
        // The Done tap plays the sound manager's audio once.
        Assert.Equal(1, Get<AudioSource>("SoundManager").timesPlayed);
        Do("tap Canvas/Back", "wait 1.1");
        // Finishing the tent level unlocks level 6.
        Assert.Equal(EMiniGameLockType.Unlocked, Scenes.GameData.levels[6].miniGameLockType);
    }

    [Fact]
    public void PaintingFillsInsideTheFlagBrushesAndAppliesTheDrawingToTheFlag()
    {
        OpenTentLevel();
        Do("tap Canvas/TentSelection/Color0", "wait 0.1");
        Place(0, "Ground", 0);
        Place(1, "PoleOne", 0);
        Place(1, "PoleTwo", 1);
        Place(2, "Tent", 0);
        Place(2, "Blanket", 1);
        // The fill tap at (100, 100) lands inside the flag shape.
        Do("tap " + Painting + "PaintFlag", "tap " + Painting + "Fill", "tap " + Painting + "Paint 100 100");
        Texture2D drawing = Get<AdvancedMobilePaint.AdvancedMobilePaint>(Painting + "Paint").tex;
        for (int y = 0; y < 256; y++)
            for (int x = 0; x < 256; x++)
                Assert.Equal(x >= 32 && x < 224 && y >= 64 && y < 192 ? Color.red : (Color)new Color32(255, 255, 255, 0), drawing.GetPixel(x, y));

        Do("tap " + Painting + "Colors/Blue", "tap " + Painting + "Brush", "drag " + Painting + "Paint 50 100 150 100");
        // The brush stroke runs along y 100: a pixel one row off it turns blue, while one ten rows
        // off stays red.
        Assert.Equal(new Color(0, 0, 1), drawing.GetPixel(100, 101));
        Assert.Equal(Color.red, drawing.GetPixel(100, 110));
        Assert.Null(Find(Painting + "Colors/Red/Check"));
        Assert.NotNull(Find(Painting + "Colors/Blue/Check"));

        Do("tap " + Painting + "Apply", "tap " + Painting + "Clear");
        RawImage flag = Find("Canvas/MainMenu").transform.Find("Flag/Drawing").GetComponent<RawImage>();
        // Apply gives the flag the very texture that was painted, and Clear then gives the painter
        // a new one.
        Assert.Same(drawing, flag.texture);
        Assert.NotSame(drawing, Get<AdvancedMobilePaint.AdvancedMobilePaint>(Painting + "Paint").tex);
        Do("tap " + Painting + "Apply");
        // Applying after Clear gives the flag the new blank texture, which is transparent at the
        // tapped point.
        Assert.Equal(0, ((Texture2D)flag.texture).GetPixel(100, 100).a);
    }
}
