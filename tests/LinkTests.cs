using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using FavLinks_DAL;

namespace Tests
{
    public class LinkTests
    {
        public LinkTests()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
        }

        private static int AddLink(string p_text, int p_profile = 0, string p_archived = "0", int p_order = 0, int p_category = 0)
        {
            return new Link_Manager().AddNewLink(new c_Link { o_text = p_text, o_href = "http://" + p_text + ".example/", o_profile_id = p_profile, o_archived = p_archived, o_order = p_order, o_category = p_category });
        }

        private static IEnumerable<string> Texts(List<c_Link> p_links)
        {
            return p_links.Select(l => l.o_text);
        }

        [Fact]
        public void Links_are_added_read_updated_and_removed()
        {
            Link_Manager links = new Link_Manager();
            DateTime created = new DateTime(2026, 3, 4, 5, 6, 7);
            int id = links.AddNewLink(new c_Link { o_href = "http://a.example/", o_text = "a", o_img = "a.png", o_category = 2, o_rank = 3, o_dateCreated = created, o_profile_id = 4, o_order = 5, o_browser = "B", o_archived = "0", o_openPopup = "1" });
            Assert.True(id > 0);

            c_Link link = links.GetLinkByID(id);
            Assert.Equal(new object[] { "http://a.example/", "a", "a.png", 2, 3, created, 4, 5, "B", "0", "1" },
                new object[] { link.o_href, link.o_text, link.o_img, link.o_category, link.o_rank, link.o_dateCreated, link.o_profile_id, link.o_order, link.o_browser, link.o_archived, link.o_openPopup });

            link.o_text = "b";
            link.o_dateSynced = created;
            links.UpdateLink(link);
            Assert.Equal("b", links.GetLinkByID(id).o_text);
            Assert.Equal(created, links.GetLinkByID(id).o_dateSynced);

            links.RemoveLink(id);
            Assert.Equal(0, links.GetLinkByID(id).o_id);
        }

        [Fact]
        public void Links_are_listed_by_profile_archive_category_and_search()
        {
            Link_Manager links = new Link_Manager();
            AddLink("one", 1, p_category: 7);
            AddLink("two", 2);
            AddLink("old", 1, "1", p_category: 7);

            Assert.Equal(new[] { "one" }, Texts(links.GetLinksList("NewToOld", "1")));
            Assert.Equal(new[] { "two", "one" }, Texts(links.GetLinksList("NewToOld", "0")));
            Assert.Equal(new[] { "old" }, Texts(links.GetLinksList("NewToOld", "-1")));
            Assert.Equal(new[] { "one", "old" }, Texts(links.GetLinksListByCategory(7, "OldToNew")));
            Assert.Equal(new[] { "two" }, Texts(links.GetLinksListBySearchString("tw")));
            Assert.Equal(new[] { "old" }, Texts(links.GetLinksListBySearchString("old.exa")));

            links.UpdateLinksProfile(7, 3);
            Assert.Equal(new[] { "one" }, Texts(links.GetLinksList("NewToOld", "3")));
            links.RemoveLinks_CategoryAsignment(7);
            Assert.Empty(links.GetLinksListByCategory(7));
        }

        [Fact]
        public void Link_order_shifts_from_the_old_link_and_cleans_up_from_1_and_rank_rises()
        {
            Link_Manager links = new Link_Manager();
            int a = AddLink("a", p_order: 1);
            int b = AddLink("b", p_order: 2);
            int c = AddLink("c", p_order: 3);

            c_Link moved = links.GetLinkByID(c);
            moved.o_order = 2;
            links.UpdateLinkOrder(moved, links.GetLinkByID(b));
            Assert.Equal(new[] { 1, 3, 2 }, new[] { a, b, c }.Select(i => links.GetLinkByID(i).o_order));
            Assert.Equal(new[] { "a", "c", "b" }, Texts(links.GetLinksList("CustomOrder")));

            links.RemoveLink(a);
            links.CleanupLinkOrder();
            Assert.Equal(new[] { 1, 2 }, new[] { c, b }.Select(i => links.GetLinkByID(i).o_order));

            links.LinkRankPlusOne(links.GetLinkByID(b));
            Assert.Equal(new[] { "b", "c" }, Texts(links.GetLinksList("TopVisited")));
        }

        [Fact]
        public void Categories_are_added_updated_listed_ordered_ranked_and_removed()
        {
            Category_Manager cats = new Category_Manager();
            int work = cats.AddNewCategory(new c_Category { o_name = "work", o_profile_id = 1, o_order = 1 });
            int home = cats.AddNewCategory(new c_Category { o_name = "home", o_profile_id = 2, o_order = 2 });
            int play = cats.AddNewCategory(new c_Category { o_name = "play", o_profile_id = 1, o_order = 3 });
            Assert.True(work > 0);

            c_Category category = cats.GetCategoryByID(home);
            Assert.Equal("home", category.o_name);
            category.o_name = "house";
            cats.UpdateCategory(category);
            Assert.Equal("house", cats.GetCategoryByID(home).o_name);

            Assert.Equal(new[] { "All Links", "play", "house", "work" }, cats.GetCategoriesList().Select(x => x.o_name));
            Assert.Equal(new[] { "All Links", "play", "work" }, cats.GetCategoriesList("NewToOld", "1").Select(x => x.o_name));

            c_Category moved = cats.GetCategoryByID(play);
            moved.o_order = 2;
            cats.UpdateCategoryOrder(moved, cats.GetCategoryByID(home));
            Assert.Equal(new[] { "All Links", "work", "play", "house" }, cats.GetCategoriesList("CustomOrder").Select(x => x.o_name));
            cats.CleanupCategoriesOrder();
            int[] orders = new[] { work, play, home }.Select(i => cats.GetCategoryByID(i).o_order).ToArray();
            Assert.Equal(new[] { orders[0], orders[0] + 1, orders[0] + 2 }, orders);

            cats.CategoryRankPlusOne(cats.GetCategoryByID(home));
            Assert.Equal("house", cats.Get_Top20_CategoriesList("TopVisited").First().o_name);

            cats.RemoveCategory(work);
            Assert.Equal(0, cats.GetCategoryByID(work).o_id);
        }

        [Fact]
        public void Profiles_are_added_read_updated_listed_and_removed()
        {
            Profile_Management profiles = new Profile_Management();
            int first = profiles.AddNewProfile(new c_Profile { o_Profile_Name = "first" });
            int second = profiles.AddNewProfile(new c_Profile { o_Profile_Name = "second" });
            Assert.True(first > 0);

            c_Profile profile = profiles.GetProfileByID(first);
            profile.o_Profile_Name = "renamed";
            profiles.UpdateProfile(profile);
            Assert.Equal(new[] { "All Profiles", "second", "renamed" }, profiles.GetProfilesList().Select(p => p.o_Profile_Name));

            profiles.RemoveProfile(second);
            Assert.Equal(new[] { 0, first }, profiles.GetProfilesList().Select(p => p.o_Profile_ID));
        }

        [Fact]
        public void Player_settings_are_added_read_and_saved()
        {
            PlayerSettings_Manager players = new PlayerSettings_Manager();
            Assert.Equal(25, players.GetPlayerSettings(9).o_windowX);

            Assert.Equal(1, players.AddNewPlayerSettings(new c_PlayerSettings { o_link_id = 9, o_windowX = 100, o_zoom = 0.75, o_playerSize = (PlayerSize)2 }));
            c_PlayerSettings settings = players.GetPlayerSettings(9);
            Assert.Equal(9, settings.o_link_id);
            Assert.Equal(100, settings.o_windowX);
            Assert.Equal(0.75, settings.o_zoom);
            Assert.Equal((PlayerSize)2, settings.o_playerSize);

            settings.o_browserHeight = 300;
            players.SavePlayerSettings(settings);
            Assert.Equal(300, players.GetPlayerSettings(9).o_browserHeight);
            Assert.Equal(154, players.GetPlayerSettings(8).o_browserHeight);
        }

        [Fact]
        public void Analytics_reports_the_last_24_hours_and_the_top_links_and_categories()
        {
            int seen = AddLink("seen");
            int before = AddLink("before");
            new Link_Manager().LinkRankPlusOne(new c_Link { o_id = before });
            new Category_Manager().AddNewCategory(new c_Category { o_name = "cat" });
            Analytics_Manager analytics = new Analytics_Manager(DateTime.Now);
            int record = analytics.AddNewAnalyticsRecord(new c_Analytics { o_visitTime = DateTime.Now.AddMinutes(-1), o_clickType = (ClickType)1, o_Link_ID = seen });
            analytics.AddNewAnalyticsRecord(new c_Analytics { o_visitTime = DateTime.Now.AddMinutes(-2), o_Link_ID = seen });
            analytics.AddNewAnalyticsRecord(new c_Analytics { o_visitTime = DateTime.Now.AddDays(-2), o_Link_ID = before });
            Assert.True(record > 0);

            List<c_Analytics> usage = analytics.links_usage_for_last_24_hours();
            Assert.Equal(new[] { seen, seen }, usage.Select(u => u.o_Link_ID));
            Assert.Equal((ClickType)1, usage[0].o_clickType);
            Assert.Equal(new[] { "seen" }, Texts(analytics.where_I_went_for_last_24_hours()));

            Assert.Equal(new[] { "before", "seen" }, Texts(analytics.top_20_most_used_links()));
            Assert.Equal(new[] { "cat" }, analytics.top_20_most_used_cats().Select(c => c.o_name));
            // Writes still go through after the 24-hour report.
            Assert.True(AddLink("after") > 0);
        }
    }
}
