/// <summary>
/// Value sets the game code switches on; here GameManager's Escape handling reads GameState, Scenes
/// names obstacle prefabs after ObstacleType, and AchievementResult decides whether an unlock is
/// sent.
/// </summary>
public enum GameState
{
    Lobby,
    GamePlay,
    Pause,
}

public enum EndRaceType
{
    HOME,
}

public enum LobbyMenuType
{
    Start,
    Thema,
    Vehicle,
    Record,
    Option,
}

/// <summary>
/// Scene names; CustomSceneManager loads the scene named like the value.
/// </summary>
public enum E_Scene
{
    Intro,
}

public enum ObstacleType
{
    Nothing,
    Fence,
    DownFence,
    Score,
}

public enum RoadDifficulty
{
    Easy,
    Normal,
    Hard,
}

public enum RoadLinePosType
{
    Left,
    Right,
}

public enum SoundType
{
    Bgm,
    SE,
}

public enum SoundPlayType
{
    None,
    Cut,
    Full,
}

public enum AchievementResult
{
    Success,
    Fail,
}
