/*
 * Holds application-wide constants, one static c_UserSettings shared by all callers, and helpers
 * that size the settings window to the primary screen.
 */
using System.Windows;

namespace FavLinks_DAL
{
    public class Root_Settings
    {
        /// <summary>
        /// Static, so every part of the process reads and writes this same instance.
        /// </summary>
        public static c_UserSettings o_currUserSetting = new c_UserSettings();
        public const string DEF_IMAGE_NAME = "Fav-LinksDefault.png";
        public const string HOST_NAME = "app-host.example";
        public const string CURRENT_VERSION = "v1.1";
        public Root_Settings()
        {
        }
        /// <summary>
        /// Returns the full primary screen width in WPF device-independent units; the height method
        /// below works the same way.
        /// </summary>
        public static double GetSettingsWindowWidth()
        {
            double w = SystemParameters.PrimaryScreenWidth;
            w = (SystemParameters.PrimaryScreenWidth);
            return w;
        }
        public static double GetSettingsWindowHeight()
        {
            double h = SystemParameters.PrimaryScreenHeight;
            h = (SystemParameters.PrimaryScreenHeight);
            return h;
        }

        
    }
}
