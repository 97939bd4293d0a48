/*
 * Defines the level setup asset: a progress mode and an ordered list of levels whose indexes the
 * map buttons and the unlock code share.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameData", menuName = "Zenvirix/GameData")]
public class GameDataScriptableObj : ScriptableObject
{
    [SerializeField]
    public EGameProgress gameProgressType;
    public List<LevelDataClass> levels;

    public GameDataScriptableObj()
    {
        levels = new List<LevelDataClass>();
    }
}

[System.Serializable]
public class LevelDataClass
{
    public string levelName;
    public string[] subLevelNames;
    public EMiniGameType miniGameType;
    public EMiniGameLockType miniGameLockType;
    /// <summary>
    /// Index of the map button hidden when this level unlocks; a negative value means none.
    /// </summary>
    public int swapWithButton;
}
