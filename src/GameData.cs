/// <summary>
/// Saved settings. sound and music are true when that volume is muted (its slider at zero);
/// language is the short name in index 0 of the language table in use.
/// </summary>
[System.Serializable]
public class GameData
{
    public bool sound;
    public bool music;
    public string language;
}
