/// <summary>
/// Free: played levels stay open. OneByOne: only the newest unlocked level can be played.
/// </summary>
public enum EGameProgress { Free, OneByOne }

public enum EMiniGameLockType { Unlocked, LockedForProgress, LockedForPeriodOfTime }

public enum EMiniGameType { MiniGame, LevelSelect }
