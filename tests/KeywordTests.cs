using System.Linq;
using Xunit;
using ScreenShot_DAL;

namespace Tests
{
    public class KeywordTests
    {
        public KeywordTests()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
        }

        [Fact]
        public void Keywords_are_added_tied_untied_removed_listed_and_searched()
        {
            Keyword_Management keywords = new Keyword_Management();
            int red = keywords.AddNewKeyword(new c_Keyword { keyword_name = "red", keyword_group = 4 });
            int blue = keywords.AddNewKeyword(new c_Keyword { keyword_name = "blue" });
            int green = keywords.AddNewKeyword(new c_Keyword { keyword_name = "dark green" });
            Assert.True(red > 0);
            Assert.Equal(red, keywords.AddNewKeyword(new c_Keyword { keyword_name = "red", keyword_group = 9 }));
            Assert.Equal(new[] { green, blue, red }, keywords.getTopKeywords().Select(k => k.keyword_id));
            Assert.Equal(4, keywords.getTopKeywords().Last().keyword_group);

            keywords.AddNewLinkKeyword(new c_LinkKeyword { link_id = 7, keyword_id = red });
            keywords.AddNewLinkKeyword(new c_LinkKeyword { link_id = 7, keyword_id = blue });
            keywords.AddNewLinkKeyword(new c_LinkKeyword { link_id = 8, keyword_id = blue });
            Assert.Equal(new[] { "red", "blue" }, keywords.getLinkKeywords(7).Select(k => k.keyword_name));
            Assert.Equal(4, keywords.getLinkKeywords(7)[0].keyword_group);

            keywords.RemoveLinkKeyword(red, 7);
            Assert.Equal(new[] { blue }, keywords.getLinkKeywords(7).Select(k => k.keyword_id));
            keywords.RemoveLinkKeyword(blue);
            Assert.Empty(keywords.getLinkKeywords(7));
            Assert.Empty(keywords.getLinkKeywords(8));

            Assert.Equal(new[] { green }, keywords.getSearchKeywords("gree").Select(k => k.keyword_id));
            keywords.RemoveKeyword(green);
            Assert.Equal(new[] { blue, red }, keywords.getTopKeywords().Select(k => k.keyword_id));
        }
    }
}
