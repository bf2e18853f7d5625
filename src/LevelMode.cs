/// <summary>
/// Challenger makes MainController load a random challenge instead of a world level.
/// </summary>
public enum LevelMode
{
    Custom,
    Challenger
}
