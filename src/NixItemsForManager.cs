/// <summary>
/// Wraps the selector-type enum, whose only value is Levels.
/// </summary>
public class NixItemsForManager
{
    public enum enumSelectorType
    {
        Levels
    }
}
