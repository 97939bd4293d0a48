/// <summary>
/// State shared between scenes.
/// </summary>
public class GlobalVariables
{
    public static bool levelIsLoading;
    public static int selectedLevelIndex;
    // The doctor's scene, opened from the level select at selectedLevelIndex.
    public static string sceneToLoad = "DoctorOffice";
    public static bool[] badges = new bool[3];
}
