namespace LuaFramework
{
    /// <summary>
    /// Build-wide switches.
    /// </summary>
    public static class AppConst
    {
        /// <summary>
        /// When true every level shows as open (level list and map); off in the game.
        /// </summary>
        public static bool LevelDebugMode = false;
    }
}
