namespace FavLinks_DAL
{
    /// <summary>
    /// Kind of a recorded click (c_Analytics.o_clickType), stored as its int in ANALYTICS.
    /// </summary>
    public enum ClickType
    {
    }
}
