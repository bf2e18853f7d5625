public static class LevelController
{
    /// <summary>
    /// Returns the current level as reported by Bravivio.Utils.
    /// </summary>
    public static int GetCurrentLevel()
    {
        return Bravivio.Utils.GetCurrentLevel();
    }
}
