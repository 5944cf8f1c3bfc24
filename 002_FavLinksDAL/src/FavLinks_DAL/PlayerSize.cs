namespace FavLinks_DAL
{
    /// <summary>
    /// Size of the player (c_PlayerSettings.o_playerSize), stored as its int in SETTINGS_PL.
    /// </summary>
    public enum PlayerSize
    {
    }
}
