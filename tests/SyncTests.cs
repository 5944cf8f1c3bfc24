/*
 * Checks SyncManager calls against an HTTP sync service by reading back what the service has
 * stored. Records downloads the service's record list, and Count counts the occurrences of a text
 * in it. Each test gets a fresh install and a per-instance encrypted login. Every SyncManager
 * method that takes an object array receives that login as the first item. Images are written into
 * the install's slides or imgs folder before syncing. Results are checked through the service's
 * records and the share links and sync dates written back to the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using FavLinks_DAL;

namespace Tests
{
    /// <summary>
    /// Runs against the web stand-in (stubs/web/server.py), which the test command starts and
    /// puts behind http_proxy.
    /// </summary>
    public class SyncTests
    {
        /// <summary>
        /// A new Guid used as the passphrase gives each test instance a distinct encrypted login.
        /// </summary>
        private readonly string o_guid = EncryptionManager.EncryptString("me@mail.example", Guid.NewGuid().ToString());

        public SyncTests()
        {
            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
        }

        private static string Records()
        {
            return new WebClient().DownloadString("http://sync.example/records");
        }

        private static int Count(string p_text)
        {
            // Regex.Escape makes the text match literally, so quotes and dots in it have no
            // pattern meaning.
            return Regex.Matches(Records(), Regex.Escape(p_text)).Count;
        }

        private static string SaveImage(string p_folder, byte[] p_bytes)
        {
            // A Guid-based name keeps image files and their records from different tests apart.
            string name = Guid.NewGuid() + ".png";
            File.WriteAllBytes(Fresh.Root + "/" + p_folder + "/" + name, p_bytes);
            return name;
        }

        private c_Slide AddSyncedSlide(byte[] p_bytes, c_SlidePage p_page)
        {
            Slide_Management slides = new Slide_Management();
            c_Slide slide = new c_Slide { o_img = SaveImage("slides", p_bytes), o_text = "slide", o_dateCreated = DateTime.Now };
            slide.o_id = slides.AddNewSlide(slide);
            // The array holds the login, the slide and its page. The slide is read again
            // afterwards because the share link and sync date are checked from the database, not
            // from this object.
            new SyncManager().SyncSlide(new object[] { o_guid, slide, p_page });
            return slides.GetSlideByID(slide.o_id);
        }

        [Fact]
        public void SyncSlide_stores_the_share_link_that_returns_the_slide()
        {
            byte[] image = { 1, 2, 3, 4, 5 };
            c_Slide slide = AddSyncedSlide(image, new c_SlidePage { o_pageGuid = "page-a", o_pageID = 1 });

            Assert.StartsWith("http://sync.example/share/", slide.o_href);
            // Allowing up to a minute covers slow runs.
            Assert.True(DateTime.Now - slide.o_dateSynced < TimeSpan.FromMinutes(1));
            // The share link must return exactly the bytes of the stored image.
            Assert.Equal(image, new WebClient().DownloadData(slide.o_href));
        }

        [Fact]
        public void SyncSlideUpdate_and_SyncSlideDelete_reach_the_stored_slide()
        {
            c_Slide slide = AddSyncedSlide(new byte[] { 9 }, new c_SlidePage());
            // The new text includes the image name, so the check below finds this slide's record
            // among the others.
            slide.o_text = "changed-" + slide.o_img;

            new SyncManager().SyncSlideUpdate(new object[] { o_guid, slide, new c_SlidePage() });
            Assert.Contains("\"text\": \"changed-" + slide.o_img, Records());

            // The delete names the slide only by its image file name.
            new SyncManager().SyncSlideDelete(new object[] { o_guid, slide.o_img });
            Assert.DoesNotContain(slide.o_img, Records());
        }

        [Fact]
        public void SyncSlidePage_stores_the_page_link()
        {
            SlidePage_Management pages = new SlidePage_Management();
            c_SlidePage page = new c_SlidePage { o_pageID = 1, o_pageGuid = Guid.NewGuid().ToString(), o_dateCreated = DateTime.Now };
            page.o_id = pages.AddNewSlidePage(page);
            // The slide is synced under this page before the page itself is synced.
            c_Slide slide = AddSyncedSlide(new byte[] { 7 }, page);

            new SyncManager().SyncSlidePage(new object[] { o_guid, page });

            c_SlidePage back = pages.GetSlidePageByID(page.o_id);
            Assert.Equal("http://sync.example/share/page/" + page.o_pageGuid, back.o_href);
            Assert.True(DateTime.Now - back.o_dateSynced < TimeSpan.FromMinutes(1));
            // The page link's body is expected to be the slide's share link without its scheme and
            // host.
            Assert.Equal(slide.o_href.Substring("http://sync.example".Length), new WebClient().DownloadString(back.o_href));
        }

        [Fact]
        public void TestConnection_accepts_an_encrypted_login()
        {
            Assert.Equal("SUCCESS", new SyncManager().TestConnection(o_guid));
        }

        [Fact]
        public void Link_syncs_set_the_sync_date_of_the_links()
        {
            Link_Manager links = new Link_Manager();
            c_Link added = new c_Link { o_img = SaveImage("imgs", new byte[] { 4 }), o_text = "added" };
            added.o_id = links.AddNewLink(added);
            new SyncManager().SyncSingleFile(new object[] { o_guid, added });
            Assert.True(DateTime.Now - links.GetLinkByID(added.o_id).o_dateSynced < TimeSpan.FromMinutes(1));

            c_Link edited = links.GetLinkByID(added.o_id);
            // Pushing the sync date into the past first proves that SyncSingleFile_Edit sets a new
            // one.
            edited.o_dateSynced = new DateTime(1900, 1, 1);
            links.UpdateLink(edited);
            edited.o_text = "edited";
            new SyncManager().SyncSingleFile_Edit(new object[] { o_guid, edited });
            Assert.True(DateTime.Now - links.GetLinkByID(added.o_id).o_dateSynced < TimeSpan.FromMinutes(1));
            Assert.Contains("\"text\": \"edited\"", Records());

            c_Link never = new c_Link { o_img = SaveImage("imgs", new byte[] { 5 }), o_text = "never" };
            never.o_id = links.AddNewLink(never);
            c_Link recent = links.GetLinkByID(added.o_id);
            DateTime lastSynced = recent.o_dateSynced;
            c_Link noImage = new c_Link { o_img = "missing.png", o_text = "no image" };
            // The noImage link has no id and no file on disk. The call is expected not to keep the
            // never-synced link or the already-synced one from getting a newer sync date.
            new SyncManager().SyncAllFiles(new object[] { o_guid, new List<c_Link> { noImage, never, recent } });
            Assert.True(DateTime.Now - links.GetLinkByID(never.o_id).o_dateSynced < TimeSpan.FromMinutes(1));
            Assert.True(links.GetLinkByID(recent.o_id).o_dateSynced > lastSynced);
        }

        [Fact]
        public void Error_reports_are_sent_only_while_SubmitExceptions_is_1()
        {
            string sent = Guid.NewGuid().ToString();
            string kept = Guid.NewGuid().ToString();

            // The setting is changed between the two calls, so each WriteError sees the value
            // current at its own call.
            Root_Settings.o_currUserSetting.o_SubmitExceptions = "1";
            ErrorWriter.WriteError("Tests", sent);
            Root_Settings.o_currUserSetting.o_SubmitExceptions = "0";
            ErrorWriter.WriteError("Tests", kept);

            // Each message is a fresh Guid, so only these two reports can match.
            Assert.Contains(sent, Records());
            Assert.DoesNotContain(kept, Records());
        }

        [Fact]
        public void Install_and_uninstall_each_send_their_notice()
        {
            // The counts are taken first, because earlier tests and this instance's own install
            // have already left notices. Each step must add exactly one.
            int installs = Count("\"INSTALL\"");
            int uninstalls = Count("\"UNINSTALL\"");

            Fresh.Install("/EXCSUB=0", "/AUTOSTARTUP=0");
            Assert.Equal(installs + 1, Count("\"INSTALL\""));

            SetupHost.Program.Main(new[] { "/u" });
            Assert.Equal(uninstalls + 1, Count("\"UNINSTALL\""));
        }
    }
}
