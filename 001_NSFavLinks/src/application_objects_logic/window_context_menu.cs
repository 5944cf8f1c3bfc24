/*
 * An empty class with only a parameterless constructor and no members.
 */
namespace NS_FavLinks.application_objects_logic
{
    public class window_context_menu
    {
        public window_context_menu()
        {
        }
    }
}
