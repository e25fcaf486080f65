/// <summary>
/// Value type pairing one level's integer time with its text, so assigning it copies both fields.
/// </summary>
public struct Lv_Data_Root
{
    public int game_time;
    public string game_text;
}
