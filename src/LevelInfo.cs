/// <summary>
/// Per-level data: unlock state, stars earned and the level's target kind.
/// </summary>
[System.Serializable]
public class LevelInfo
{
    public bool Unlocked;
    public int Stars;
    public string target;
}
