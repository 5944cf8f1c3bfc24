/*
 * Exercises the setup program. Installing creates the data, image and slide folders, the default
 * image, the database file and a settings row. The fields of that row driven by the /EXCSUB and
 * /AUTOSTARTUP switches follow those arguments, and '/u' deletes the whole root folder. Running
 * setup again over an existing install is expected to keep stored slides while still updating the
 * switch-driven values.
 */
using System.IO;
using Xunit;
using FavLinks_DAL;

namespace Tests
{
    public class SetupTests
    {
        [Fact]
        public void Install_builds_the_folders_the_database_and_the_settings_row()
        {
            Fresh.Install("/EXCSUB=1", "/AUTOSTARTUP=1");

            Assert.True(Directory.Exists(Fresh.Root + "/data"));
            Assert.True(Directory.Exists(Fresh.Root + "/imgs"));
            Assert.True(Directory.Exists(Fresh.Root + "/slides"));
            Assert.True(File.Exists(Fresh.Root + "/imgs/Fav-LinksDefault.png"));
            Assert.True(File.Exists(Fresh.Root + "/data/screen_shot.sdf"));

            c_UserSettings settings = new UserSettings_Manager().GetUserSettings();
            // These are the default values install writes for fields that no switch controls.
            Assert.Equal("Z+X", settings.o_KeysCombination);
            Assert.Equal("grid", settings.o_CategoriesLayout);
            Assert.Equal("0", settings.o_WindowPositionTopMost);
            Assert.Equal("0", settings.o_SyncEnabled);
            Assert.Equal("NewToOld", settings.o_Order);
            Assert.Equal(0, settings.o_CurrentProfile);
            Assert.Equal("1", settings.o_EnableAnalytics);
            // The switches /EXCSUB=1 and /AUTOSTARTUP=1 end up as the text "1" in these two
            // fields.
            Assert.Equal("1", settings.o_SubmitExceptions);
            Assert.Equal("1", settings.o_AutoStartUp);
        }

        [Fact]
        public void Install_stores_a_missing_value_as_0_and_a_second_install_keeps_the_data()
        {
            // With no switches at all, both switch-driven fields are expected to hold "0".
            Fresh.Install();
            c_UserSettings settings = new UserSettings_Manager().GetUserSettings();
            Assert.Equal("0", settings.o_SubmitExceptions);
            Assert.Equal("0", settings.o_AutoStartUp);

            int slideID = new Slide_Management().AddNewSlide(new c_Slide { o_img = "kept.png" });
            // Setup runs a second time without a wipe, to show that it keeps existing rows.
            SetupHost.Program.Main(new[] { "/EXCSUB=1", "/AUTOSTARTUP=0" });

            Assert.Equal("kept.png", new Slide_Management().GetSlideByID(slideID).o_img);
            // The slide survived the rerun, and the new /EXCSUB=1 still reached the settings.
            Assert.Equal("1", new UserSettings_Manager().GetUserSettings().o_SubmitExceptions);
        }

        [Fact]
        public void Uninstall_removes_the_Screen_Shot_folder()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=1");

            SetupHost.Program.Main(new[] { "/u" });

            // The root folder itself is gone, not just emptied.
            Assert.False(Directory.Exists(Fresh.Root));
        }
    }
}
