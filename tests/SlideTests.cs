/*
 * Walks Slide_Management and SlidePage_Management through their life cycles. For slides that means
 * adding, reading, updating, moving, ranking, ordering and filtering by keyword. For slide pages
 * it means adding, looking up by row id or by page number, shifting and removing. The constructor
 * reinstalls before each test, and xUnit creates a new instance for every test method, so every
 * test starts from freshly installed tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using FavLinks_DAL;
using ScreenShot_DAL;

namespace Tests
{
    public class SlideTests
    {
        public SlideTests()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
        }

        [Fact]
        public void Slides_are_added_read_updated_moved_ranked_listed_and_removed()
        {
            Slide_Management slides = new Slide_Management();
            DateTime created = new DateTime(2026, 5, 4, 3, 2, 1);
            // Every field is set to a distinct value so that the reads below can check that each
            // one comes back unchanged.
            int first = slides.AddNewSlide(new c_Slide { o_href = "http://a.example/", o_img = "a.png", o_page = 1, o_rank = 2, o_dateCreated = created, o_X = 20, o_Y = 40 });
            int second = slides.AddNewSlide(new c_Slide { o_img = "b.png", o_page = 1 });
            int third = slides.AddNewSlide(new c_Slide { o_img = "c.png", o_page = 2 });
            Assert.True(first > 0);
            // The ids are expected to be consecutive, one per insert.
            Assert.Equal(first + 1, second);

            c_Slide slide = slides.GetSlideByID(first);
            Assert.Equal("http://a.example/", slide.o_href);
            Assert.Equal("a.png", slide.o_img);
            Assert.Equal(2, slide.o_rank);
            Assert.Equal(created, slide.o_dateCreated);
            Assert.Equal(20, slide.o_X);

            slide.o_href = "http://b.example/";
            slide.o_dateSynced = created.AddDays(1);
            // Three separate writes go through the same object. The single reread afterwards shows
            // that each change survived the writes that followed it.
            slides.UpdateSlide(slide);
            slide.o_X = 7.5;
            slide.o_Y = 8.25;
            slides.UpdateSlidePosition(slide);
            // The rank goes from 2 to 3.
            slides.SlideRankPlusOne(slide);
            slide = slides.GetSlideByID(first);
            Assert.Equal("http://b.example/", slide.o_href);
            Assert.Equal(created.AddDays(1), slide.o_dateSynced);
            Assert.Equal(7.5, slide.o_X);
            Assert.Equal(8.25, slide.o_Y);
            Assert.Equal(3, slide.o_rank);

            // The default order lists second before first, and "OldToNew" gives the reverse. The
            // page 2 slide appears in neither list.
            Assert.Equal(new[] { second, first }, slides.Get_SlidesList_ForPage(1).Select(s => s.o_id));
            Assert.Equal(new[] { first, second }, slides.Get_SlidesList_ForPage(1, "OldToNew").Select(s => s.o_id));
            Assert.Equal(2, slides.Get_SlidePagesNum());

            Keyword_Management keywords = new Keyword_Management();
            int keywordID = keywords.AddNewKeyword(new c_Keyword { keyword_name = "red" });
            // The link_id field is given slide ids here.
            keywords.AddNewLinkKeyword(new c_LinkKeyword { keyword_id = keywordID, link_id = second });
            keywords.AddNewLinkKeyword(new c_LinkKeyword { keyword_id = keywordID, link_id = third });
            // The integer overload filters by keyword id. The slide third is also tagged but sits
            // on page 2, so only second is returned.
            Assert.Equal(new[] { second }, slides.Get_SlidesList_ForPage(1, keywordID).Select(s => s.o_id));

            // Every slide moves up one page, so pages 1 and 2 become 2 and 3. That puts third on
            // page 3 and raises the count to 3.
            slides.ShiftSlidesPageToNextPage();
            Assert.Equal(3, slides.Get_SlidePagesNum());
            Assert.Equal(new[] { third }, slides.Get_SlidesList_ForPage(3).Select(s => s.o_id));

            slides.RemoveSlide(first);
            // Reading a removed id gives an empty slide with o_id 0 instead of null.
            Assert.Equal(0, slides.GetSlideByID(first).o_id);
            // Two of the three slides remain.
            Assert.Equal(2, slides.Get_AllSlidesList().Count);
        }

        [Fact]
        public void Slide_pages_are_added_read_updated_shifted_listed_and_removed()
        {
            SlidePage_Management pages = new SlidePage_Management();
            DateTime created = new DateTime(2026, 1, 2, 3, 4, 5);
            // The field o_pageID is the page number, separate from the row id that the add
            // returns.
            int pageOne = pages.AddNewSlidePage(new c_SlidePage { o_pageID = 1, o_pageGuid = "g-1", o_dateCreated = created });
            int pageTwo = pages.AddNewSlidePage(new c_SlidePage { o_pageID = 2, o_pageGuid = "g-2" });
            Assert.True(pageOne > 0);

            c_SlidePage page = pages.GetSlidePageByID(pageOne);
            Assert.Equal("g-1", page.o_pageGuid);
            Assert.Equal(created, page.o_dateCreated);
            // GetSlidePageBy_PageID looks up a page by its page number, while GetSlidePageByID
            // uses the row id.
            Assert.Equal(pageTwo, pages.GetSlidePageBy_PageID(2).o_id);

            page.o_href = "http://sync.example/p";
            pages.UpdateSlidePage(page);
            Assert.Equal("http://sync.example/p", pages.GetSlidePageBy_PageID(1).o_href);

            // Shifting raises every page number by one but keeps each guid, so g-1 moves to page 2
            // and g-2 to page 3.
            pages.ShiftSlidesPageToNextPage();
            Assert.Equal(new[] { "g-1", "g-2" }, pages.Get_AllSlidesPageList().Select(p => p.o_pageGuid));
            Assert.Equal(new[] { 2, 3 }, pages.Get_AllSlidesPageList().Select(p => p.o_pageID));
            // No row holds page number 1 any more, so the lookup yields an empty page rather than
            // null.
            Assert.Equal("", pages.GetSlidePageBy_PageID(1).o_pageGuid);

            pages.RemoveSlidePage(pageOne);
            // Removal is by row id, which leaves only the second page.
            Assert.Equal(new[] { pageTwo }, pages.Get_AllSlidesPageList().Select(p => p.o_id));
        }
    }
}
