using System.IO;
using Xunit;
using FavLinks_DAL;
using ScreenShot_DAL;

namespace Tests
{
    public class RulesTests
    {
        [Fact]
        public void Without_a_database_the_managers_log_and_return_their_defaults()
        {
            Fresh.Clean();

            Assert.Equal(0, new Slide_Management().AddNewSlide(new c_Slide()));
            Assert.Equal(0, new Keyword_Management().AddNewKeyword(new c_Keyword { keyword_name = "a" }));
            Assert.Equal("", new UserSettings_Manager().GetUserSettings().o_KeysCombination);
            Assert.Empty(new Link_Manager().Get_AllLinksList());
            Assert.False(File.Exists(Fresh.Root + "/data/screen_shot.sdf"));
        }

        [Fact]
        public void The_page_count_is_the_highest_page_and_0_without_slides()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
            Slide_Management slides = new Slide_Management();
            Assert.Equal(0, slides.Get_SlidePagesNum());

            slides.AddNewSlide(new c_Slide { o_page = 1 });
            slides.AddNewSlide(new c_Slide { o_page = 4 });
            Assert.Equal(4, slides.Get_SlidePagesNum());
        }
    }
}
