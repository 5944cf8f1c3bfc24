// Win servies
using System.Windows;




namespace NS_FavLinks.application_objects_logic
{
    /// <summary>
    /// Holds no state or behaviour beyond an empty constructor.
    /// </summary>
    public class window_drag_n_drop
    {
        public window_drag_n_drop()
        {

        }

    }
}
