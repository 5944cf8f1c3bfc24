/*
 * Round-trips the user settings through UserSettings_Manager, checks how the Browsers text column
 * is split into browser entries, and checks EncryptionManager's passphrase-based string
 * encryption. The first two tests install first so that a settings row exists to read and update.
 */
using Xunit;
using FavLinks_DAL;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void User_settings_are_saved_and_read_back()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
            UserSettings_Manager manager = new UserSettings_Manager();
            // The settings are read first and then changed, so SaveUserSettings receives a
            // complete object that includes the fields this test leaves alone.
            c_UserSettings settings = manager.GetUserSettings();
            settings.o_KeysCombination = "A+B";
            settings.o_WindowPositionTopMost = "1";
            settings.o_SyncEnabled = "1";
            settings.o_User_GUID = "guid";
            settings.o_Order = "TopVisited";
            settings.o_CurrentProfile = 3;
            settings.o_PlayBrowserVersion = "9";
            settings.o_EnableAnalytics = "0";
            manager.SaveUserSettings(settings);

            // The test expects a second GetUserSettings call to return exactly the values that
            // were saved.
            c_UserSettings back = manager.GetUserSettings();
            Assert.Equal("A+B", back.o_KeysCombination);
            Assert.Equal("1", back.o_WindowPositionTopMost);
            Assert.Equal("1", back.o_SyncEnabled);
            Assert.Equal("guid", back.o_User_GUID);
            Assert.Equal("TopVisited", back.o_Order);
            Assert.Equal(3, back.o_CurrentProfile);
            Assert.Equal("9", back.o_PlayBrowserVersion);
            Assert.Equal("0", back.o_EnableAnalytics);
        }

        [Fact]
        public void The_Browsers_text_is_read_as_name_and_path_pairs()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
            // The column is written directly with SQL, bypassing the manager, so only the parsing
            // of comma-separated name=path entries is under test.
            Sql.Run("UPDATE SETTINGS SET [Browsers] = 'A=C:\\a.exe,broken,B=C:\\b.exe'");

            c_UserSettings settings = new UserSettings_Manager().GetUserSettings();

            // Three comma-separated parts give two browsers. The part without an '=' is expected
            // to be skipped, and the remaining entries keep their order.
            Assert.Equal(2, settings.o_browsers_arr.Count);
            Assert.Equal("A", settings.o_browsers_arr[0].o_BrowserName);
            Assert.Equal("C:\\a.exe", settings.o_browsers_arr[0].o_BrowserPath);
            Assert.Equal("B", settings.o_browsers_arr[1].o_BrowserName);
        }

        [Fact]
        public void A_string_encrypted_with_a_passphrase_comes_back_only_with_that_passphrase()
        {
            string encrypted = EncryptionManager.EncryptString("me@mail.example", "secret");

            Assert.NotEqual("me@mail.example", encrypted);
            Assert.Equal("me@mail.example", EncryptionManager.DecryptString(encrypted, "secret"));
            // A wrong passphrase is expected to yield an empty string rather than throw or return
            // other text.
            Assert.Equal("", EncryptionManager.DecryptString(encrypted, "wrong"));
        }
    }
}
