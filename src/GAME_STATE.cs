/// <summary>
/// Game states numbered from 1 (READY 1, WIN 2, LOSE 3, PLAYING 4), so the default value 0 matches
/// none of them.
/// </summary>
public enum GAME_STATE
{
    READY = 1,
    WIN,
    LOSE,
    PLAYING
}
