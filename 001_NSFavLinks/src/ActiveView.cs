namespace NS_FavLinks
{
    /// <summary>
    /// Different possibilities for which view to show.
    /// </summary>
    public enum ActiveView
    {
        /// <summary>
        /// Show bookmark images.
        /// </summary>
        BOOKMARKS = 1,
        /// <summary>
        /// Show slides view.
        /// </summary>
        SLIDES
    }//End Class
}
