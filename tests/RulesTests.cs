/*
 * Checks the data managers at the edges. With the storage wiped by Fresh.Clean, adds are expected
 * to return 0, reads empty values and every write false, and no database file may appear as a side
 * effect. With an installed database, the slide page count follows the highest page number stored.
 * Each test resets the storage itself before it starts.
 */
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
            // Wiping first matters, because the final assertion only proves that nothing creates
            // the database if none existed before the calls.
            Fresh.Clean();

            Assert.Equal(0, new Slide_Management().AddNewSlide(new c_Slide()));
            Assert.Equal(0, new Keyword_Management().AddNewKeyword(new c_Keyword { keyword_name = "a" }));
            // An empty key combination is the value the test expects GetUserSettings to give when
            // no settings row can be read.
            Assert.Equal("", new UserSettings_Manager().GetUserSettings().o_KeysCombination);
            Assert.Empty(new Link_Manager().Get_AllLinksList());
            Assert.False(File.Exists(Fresh.Root + "/data/screen_shot.sdf"));
        }

        [Fact]
        public void Without_a_database_every_write_reports_that_it_failed()
        {
            Fresh.Clean();
            c_Slide slide = new c_Slide { o_id = 1 };
            c_Link link = new c_Link { o_id = 1 };
            c_Category category = new c_Category { o_id = 1 };
            Link_Manager links = new Link_Manager();
            Category_Manager cats = new Category_Manager();
            Slide_Management slides = new Slide_Management();
            SlidePage_Management pages = new SlidePage_Management();
            Keyword_Management keywords = new Keyword_Management();

            // Collecting all eighteen boolean results into one array and asserting that it holds
            // no true checks every write at once, but a failure does not say which call returned
            // true.
            Assert.DoesNotContain(true, new[]
            {
                slides.SlideRankPlusOne(slide), slides.ShiftSlidesPageToNextPage(),
                pages.UpdateSlidePage(new c_SlidePage()), pages.RemoveSlidePage(1), pages.ShiftSlidesPageToNextPage(),
                links.UpdateLink(link), links.RemoveLink(1), links.UpdateLinkOrder(link, link), links.CleanupLinkOrder(),
                cats.UpdateCategory(category), cats.RemoveCategory(1), cats.UpdateCategoryOrder(category, category), cats.CleanupCategoriesOrder(), cats.CategoryRankPlusOne(category),
                new Profile_Management().UpdateProfile(new c_Profile()), new Profile_Management().RemoveProfile(1),
                new PlayerSettings_Manager().SavePlayerSettings(new c_PlayerSettings()), keywords.RemoveLinkKeyword(1),
            });
            // This add reports failure with 0 rather than false, so it is checked on its own.
            Assert.Equal(0, new PlayerSettings_Manager().AddNewPlayerSettings(new c_PlayerSettings()));
        }

        [Fact]
        public void The_page_count_is_the_highest_page_and_0_without_slides()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
            Slide_Management slides = new Slide_Management();
            Assert.Equal(0, slides.Get_SlidePagesNum());

            slides.AddNewSlide(new c_Slide { o_page = 1 });
            slides.AddNewSlide(new c_Slide { o_page = 4 });
            // Only pages 1 and 4 are used, yet the count is 4. It is the highest page number, not
            // the number of distinct pages, which would be 2.
            Assert.Equal(4, slides.Get_SlidePagesNum());
        }
    }
}
