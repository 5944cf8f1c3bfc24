/*
 * Pushes locally stored links, slides and slide pages to a remote sync service over HTTP, and
 * saves a sync time locally when the service reports success. Each public Sync method takes one
 * object argument, the shape a ParameterizedThreadStart or WaitCallback delegate accepts, and
 * casts it to an array holding an account GUID plus the item or items to send. A matching
 * PrepareRequest helper turns the item's fields into a query string. New links and slides upload
 * an image file from the user's Personal folder with WebClient.UploadFile, while edits, slide
 * updates, deletes and page syncs send a GET request. Errors are written with ErrorWriter and
 * swallowed, so callers never see an exception or a result.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

namespace FavLinks_DAL
{
    public class SyncManager
    {
        /// <summary>
        /// One manager of each kind per SyncManager instance: linkManager, slideManager and
        /// slidePageManager save the new sync times, while catManager and profileManager look up
        /// the names sent in link requests.
        /// </summary>
        Link_Manager linkManager = new Link_Manager();
        Category_Manager catManager = new Category_Manager();
        Profile_Management profileManager = new Profile_Management();
        Slide_Management slideManager = new Slide_Management();
        SlidePage_Management slidePageManager = new SlidePage_Management();

        /// <summary>
        /// handles the sync process for a single link, after adding one
        /// </summary>
        /// <param name="p_params"></param>
        public void SyncSingleFile(object p_params)
        {
            try 
            {
                // p_params must be an array whose element 0 is the GUID string and element 1 a
                // c_Link; the cast replaces the fresh object[2], so a wrongly shaped argument
                // throws and is logged by the catch below.
                Array paramArrays = new object[2];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                c_Link l_link = (c_Link)paramArrays.GetValue(1);
                // isEdit is false, so no IMAGE_GUID is added; the server gets the link fields in
                // the query and the image as the uploaded file.
                string URL = PrepareRequest(GUID, l_link,false);

                    // Path is the Personal folder plus \Screen-Shot\imgs\ plus o_img, e.g. o_img
                    // "a.png" gives <Personal>\Screen-Shot\imgs\a.png; if that file is missing
                    // UploadFile throws and the link keeps its old sync time.
                    string fileToUpload = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) 
                        + "\\Screen-Shot\\imgs\\" + l_link.o_img;
                    System.Net.WebClient Client = new WebClient();
                    // UploadFile sends the file as a multipart POST and returns the response body
                    // as bytes.
                    byte[] pageContent = Client.UploadFile(URL, fileToUpload);
                    string byteStr = "";
                    // The reply is decoded as ASCII and must equal "SUCCESS" exactly; any other
                    // text, including extra whitespace, leaves o_dateSynced unchanged.
                    byteStr = System.Text.Encoding.ASCII.GetString(pageContent);
                    
                    if (byteStr == "SUCCESS" )
                    {
                        // The saved time is what SyncAllFiles later compares with the current time
                        // to choose between a full upload and an edit request.
                        l_link.o_dateSynced = DateTime.Now;
                        linkManager.UpdateLink(l_link);
                    }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the link keeps its previous o_dateSynced, so a later
                // SyncAllFiles pass sends it again.
                ErrorWriter.WriteError("SyncManager:SyncSingleFile", ex.Message.ToString(), "");
                return;
            }
        }

        /// <summary>
        /// handles the sync process for a single link, after editing one
        /// </summary>
        /// <param name="p_params"></param>
        public void SyncSingleFile_Edit(object p_params)
        {
            try
            {
                Array paramArrays = new object[2];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                c_Link l_link = (c_Link)paramArrays.GetValue(1);
                // With isEdit true the image name in o_img is sent as IMAGE_GUID, so the server
                // can find the existing record; no file is uploaded.
                string URL = PrepareRequest(GUID, l_link, true);

                // WebRequest.Create on an http URL gives a GET request; the whole body is read as
                // text before the response is closed.
                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                string byteStr = "";
                byteStr = myStreamReader.ReadToEnd();
                myResponse.Close();

                // "RECORD ALREADY EXIST" counts as success as well, since the server already holds
                // the link.
                if (byteStr == "SUCCESS" || byteStr == "RECORD ALREADY EXIST")
                {
                    l_link.o_dateSynced = DateTime.Now;
                    linkManager.UpdateLink(l_link);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SyncManager:SyncSingleFile", ex.Message.ToString(), "");
                return;
            }
        }
        /// <summary>
        /// This method is called when the application starts, syncs all files with the same server time
        /// or updates the ones that have a different day
        /// </summary>
        /// <param name="p_params"></param>
        public void SyncAllFiles(object p_params)
        {
            try
            {
                Array paramArrays = new object[2];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                // Element 1 must be a List<c_Link>; an empty list makes the loop do nothing.
                List<c_Link> p_links = (List<c_Link>)paramArrays.GetValue(1);

                foreach (c_Link l_link in p_links)
                {
                    // Each link has its own try, so one that fails is logged and the rest still sync.
                    try
                    {
                        // Time since the last sync picks the path: synced 30 hours ago gives 1.25
                        // days and a full image upload, synced 5 hours ago gives the edit GET. A
                        // never-synced link keeps the 1900-01-01 default and always takes the
                        // upload path.
                        TimeSpan ts = DateTime.Now - l_link.o_dateSynced;
                        if (ts.TotalDays > 1)
                        {
                            string URL = PrepareRequest(GUID, l_link, false);
                            string fileToUpload = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                                + "\\Screen-Shot\\imgs\\" + l_link.o_img;
                            System.Net.WebClient Client = new WebClient();
                            byte[] pageContent = Client.UploadFile(URL, fileToUpload);
                            string byteStr = "";
                            byteStr = System.Text.Encoding.ASCII.GetString(pageContent);

                            if (byteStr == "SUCCESS" || byteStr == "RECORD ALREADY EXIST")
                            {
                                l_link.o_dateSynced = DateTime.Now;
                                linkManager.UpdateLink(l_link);
                            }
                        }
                        else //this link must exist already
                        {
                            string URL = PrepareRequest(GUID, l_link, true);
                            System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                            System.Net.WebResponse myResponse = pageContent.GetResponse();
                            System.IO.Stream responseStream = myResponse.GetResponseStream();
                            System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                            string byteStr = "";
                            byteStr = myStreamReader.ReadToEnd();
                            myResponse.Close();

                            if (byteStr == "SUCCESS" || byteStr == "RECORD ALREADY EXIST")
                            {
                                l_link.o_dateSynced = DateTime.Now;
                                linkManager.UpdateLink(l_link);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorWriter.WriteError("SyncManager:SyncAllFiles", ex.Message.ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only when the argument cannot be unpacked; failures of single links are
                // caught inside the loop.
                ErrorWriter.WriteError("SyncManager:SyncAllFiles", ex.Message.ToString(), "");
                return;
            }
        }

        /// <summary>
        /// Builds the FileUp.aspx request: GUID always, then each field only when it is non-empty
        /// or non-zero, every value URL-encoded. For example href "a b", text "x&amp;y" and rank 0
        /// give "&amp;href=a+b&amp;text=x%26y" with no rank parameter.
        /// </summary>
        private string PrepareRequest(string p_GUID, c_Link p_Link, Boolean isEdit=false)
        {
            string URL = "";
            URL = "http://sync.example/Acct/Interface/FileUp.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);
            if (isEdit && p_Link.o_img != "")
            {
                URL = URL + "&IMAGE_GUID=" + HttpUtility.UrlEncode(p_Link.o_img);
            }
            if (p_Link.o_href != "")
            {
                URL = URL + "&href=" + HttpUtility.UrlEncode(p_Link.o_href);
            }
            if (p_Link.o_text != "")
            {
                URL = URL + "&text=" + HttpUtility.UrlEncode(p_Link.o_text);
            }
            if (p_Link.o_rank != 0)
            {
                URL = URL + "&rank=" + HttpUtility.UrlEncode(p_Link.o_rank.ToString());
            }
            if (p_Link.o_dateCreated != null)
            {
                // DateTime.ToString uses the current culture, so the date format sent depends on
                // the machine's culture settings.
                URL = URL + "&date_Created=" + HttpUtility.UrlEncode(p_Link.o_dateCreated.ToString());
            }

            // Each request does a category lookup; category name and creation date are sent only
            // when the returned category has a non-zero o_id.
            c_Category l_cat = catManager.GetCategoryByID(p_Link.o_category);
            if (l_cat.o_id != 0)
            {
                URL = URL + "&category=" + HttpUtility.UrlEncode(l_cat.o_name);
                URL = URL + "&category_date_Created=" + HttpUtility.UrlEncode(l_cat.o_dateCreated.ToString());
            }

            if (p_Link.o_profile_id != 0)
            {
                // The profile name is looked up only for a non-zero profile id.
                URL = URL + "&profile=" + HttpUtility.UrlEncode(profileManager.GetProfileByID(p_Link.o_profile_id).o_Profile_Name);
            }
            if (p_Link.o_order != 0)
            {
                URL = URL + "&sort_order=" + HttpUtility.UrlEncode(p_Link.o_order.ToString());
            }
            return URL;
        }

        public void SyncSlide(Object p_params)
        {
            try
            {
                // Expects three elements: GUID, c_Slide and c_SlidePage; the slide image is read
                // from \Screen-Shot\slides\ in the Personal folder.
                Array paramArrays = new object[3];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                c_Slide l_slide = (c_Slide)paramArrays.GetValue(1);
                c_SlidePage l_slidePage = (c_SlidePage)paramArrays.GetValue(2);
                string URL = PrepareRequest_Slide(GUID, l_slide, l_slidePage, false);

                string fileToUpload = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                        + "\\Screen-Shot\\slides\\" + l_slide.o_img;
                System.Net.WebClient Client = new WebClient();
                byte[] pageContent = Client.UploadFile(URL, fileToUpload);


                string byteStr = "";
                byteStr = System.Text.Encoding.ASCII.GetString(pageContent);

                // Contains is used because the reply can carry a path after a pipe, e.g.
                // "SUCCESS|/s/1.png" splits into two parts and o_href becomes the service host
                // followed by "/s/1.png". With any other part count o_href is left as it was, but
                // the slide is still marked synced.
                if (byteStr.Contains("SUCCESS"))
                {
                    string[] serverResponse = byteStr.Split('|');
                    if (serverResponse.Length == 2)
                    {
                        l_slide.o_href = "http://sync.example" + serverResponse[1].ToString();
                    }
                    l_slide.o_dateSynced = DateTime.Now;
                    slideManager.UpdateSlide(l_slide);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SyncManager:SyncSlide", ex.Message.ToString(), "");
                return;
            }
        }
        public void SyncSlideUpdate(Object p_params)
        {
            try
            {
                // Sends a GET to SlideUpUpd.aspx with ACT=UPD; on a reply containing SUCCESS only
                // the sync time is saved, and o_href is not touched.
                Array paramArrays = new object[3];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                c_Slide l_slide = (c_Slide)paramArrays.GetValue(1);
                c_SlidePage l_slidePage = (c_SlidePage)paramArrays.GetValue(2);
                string URL = PrepareRequest_SlideUpdate(GUID, l_slide, l_slidePage, false);

                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                string byteStr = "";
                byteStr = myStreamReader.ReadToEnd();
                myResponse.Close();

                if (byteStr.Contains("SUCCESS"))
                {
                    l_slide.o_dateSynced = DateTime.Now;
                    slideManager.UpdateSlide(l_slide);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SyncManager:SyncSlidePage", ex.Message.ToString(), "");
                return;
            }
        }
        public void SyncSlideDelete(Object p_params)
        {
            try
            {
                // Element 1 is the slide's image name as a string; the request uses ACT=DEL and no
                // local record is changed.
                Array paramArrays = new object[2];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                string imgGUID = (string)paramArrays.GetValue(1);

                string URL = PrepareRequest_SlideDelete(GUID, imgGUID);

                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                string byteStr = "";
                byteStr = myStreamReader.ReadToEnd();
                myResponse.Close();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SyncManager:SyncSlidePage", ex.Message.ToString(), "");
                return;
            }
        }
        /// <summary>
        /// Builds the SlideUp.aspx request. date_Created is always sent, while page, rank, X and Y
        /// are sent only when non-zero, so a slide at coordinate 0 sends no X or Y.
        /// </summary>
        private string PrepareRequest_Slide(string p_GUID, c_Slide p_Slide, c_SlidePage p_slidePage,
            Boolean isEdit = false)
        {
            string URL = "";
            URL = "http://sync.example/Acct/Interface/SlideUp.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);
            if (isEdit && p_Slide.o_img != "")
            {
                URL = URL + "&SLIDE_GUID=" + HttpUtility.UrlEncode(p_Slide.o_img);
            }
            if (p_Slide.o_text != "")
            {
                URL = URL + "&text=" + HttpUtility.UrlEncode(p_Slide.o_text);
            }
            if (p_Slide.o_page != 0)
            {
                URL = URL + "&page=" + HttpUtility.UrlEncode(p_Slide.o_page.ToString());
            }
            if (p_Slide.o_rank != 0)
            {
                URL = URL + "&rank=" + HttpUtility.UrlEncode(p_Slide.o_rank.ToString());
            }
                URL = URL + "&date_Created=" + HttpUtility.UrlEncode(p_Slide.o_dateCreated.ToString());
            if (p_Slide.o_X != 0)
            {
                URL = URL + "&X=" + HttpUtility.UrlEncode(p_Slide.o_X.ToString());
            }
            if (p_Slide.o_Y != 0)
            {
                URL = URL + "&Y=" + HttpUtility.UrlEncode(p_Slide.o_Y.ToString());
            }
            if (p_slidePage.o_pageGuid != "")
            {
                URL = URL + "&Page_GUID=" + HttpUtility.UrlEncode(p_slidePage.o_pageGuid);
            }
            if (p_slidePage.o_pageID.ToString() != "")
            {
                URL = URL + "&Page_ID=" + HttpUtility.UrlEncode(p_slidePage.o_pageID.ToString());
            }

            return URL;
        }

        /// <summary>
        /// Same fields as the upload request but sent to SlideUpUpd.aspx with ACT=UPD, and the
        /// image name goes out as IMG_NAME whenever o_img is non-empty, which names the slide to
        /// change.
        /// </summary>
        private string PrepareRequest_SlideUpdate(string p_GUID, c_Slide p_Slide, c_SlidePage p_slidePage,
            Boolean isEdit = false)
        {
            string URL = "";
            URL = "http://sync.example/Acct/Interface/SlideUpUpd.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);
            URL = URL + "&ACT=UPD";
            if (p_Slide.o_img != "")
            {
                URL = URL + "&IMG_NAME=" + HttpUtility.UrlEncode(p_Slide.o_img);
            }
            if (p_Slide.o_text != "")
            {
                URL = URL + "&text=" + HttpUtility.UrlEncode(p_Slide.o_text);
            }
            if (p_Slide.o_page != 0)
            {
                URL = URL + "&page=" + HttpUtility.UrlEncode(p_Slide.o_page.ToString());
            }
            if (p_Slide.o_rank != 0)
            {
                URL = URL + "&rank=" + HttpUtility.UrlEncode(p_Slide.o_rank.ToString());
            }
                URL = URL + "&date_Created=" + HttpUtility.UrlEncode(p_Slide.o_dateCreated.ToString());
            if (p_Slide.o_X != 0)
            {
                URL = URL + "&X=" + HttpUtility.UrlEncode(p_Slide.o_X.ToString());
            }
            if (p_Slide.o_Y != 0)
            {
                URL = URL + "&Y=" + HttpUtility.UrlEncode(p_Slide.o_Y.ToString());
            }
            if (p_slidePage.o_pageGuid != "")
            {
                URL = URL + "&Page_GUID=" + HttpUtility.UrlEncode(p_slidePage.o_pageGuid);
            }
            if (p_slidePage.o_pageID.ToString() != "")
            {
                URL = URL + "&Page_ID=" + HttpUtility.UrlEncode(p_slidePage.o_pageID.ToString());
            }
            return URL;
        }

        /// <summary>
        /// A delete request carries only the GUID, ACT=DEL and, if non-empty, the image name.
        /// </summary>
        private string PrepareRequest_SlideDelete(string p_GUID, string p_Slide_GUID)
        {
            string URL = "";
            URL = "http://sync.example/Acct/Interface/SlideUpUpd.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);
            URL = URL + "&ACT=DEL";
            if (p_Slide_GUID != "")
            {
                URL = URL + "&IMG_NAME=" + HttpUtility.UrlEncode(p_Slide_GUID);
            }
            return URL;
        }

        public void SyncSlidePage(Object p_params)
        {
            try
            {
                // Expects two elements: GUID and c_SlidePage; a reply containing SUCCESS is parsed
                // for a "|path" part just as in SyncSlide and sets the page's o_href.
                Array paramArrays = new object[2];
                paramArrays = (Array)p_params;
                string GUID = (string)paramArrays.GetValue(0);
                c_SlidePage l_slidePage = (c_SlidePage)paramArrays.GetValue(1);
                string URL = PrepareRequest_SlidePage(GUID,l_slidePage, false);

                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                string byteStr = "";
                byteStr = myStreamReader.ReadToEnd();
                myResponse.Close();

                if (byteStr.Contains("SUCCESS"))
                {
                    string[] serverResponse = byteStr.Split('|');
                    if (serverResponse.Length == 2)
                    {
                        l_slidePage.o_href = "http://sync.example" + serverResponse[1].ToString();
                    }
                    l_slidePage.o_dateSynced = DateTime.Now;
                    slidePageManager.UpdateSlidePage(l_slidePage);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SyncManager:SyncSlidePage", ex.Message.ToString(), "");
                return;
            }
        }

        /// <summary>
        /// Only pageGuid and pageID are sent, each one only when it is non-empty or non-zero.
        /// </summary>
        private string PrepareRequest_SlidePage(string p_GUID, c_SlidePage p_SlidePage,
            Boolean isEdit = false)
        {
            string URL = "";
            URL = "http://sync.example/Acct/Interface/SlidePageUp.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);

            if (p_SlidePage.o_pageGuid != "")
            {
                URL = URL + "&pageGuid=" + HttpUtility.UrlEncode(p_SlidePage.o_pageGuid);
            }
            if (p_SlidePage.o_pageID != 0)
            {
                URL = URL + "&pageID=" + HttpUtility.UrlEncode(p_SlidePage.o_pageID.ToString());
            }

            return URL;
        }

        /// <summary>
        /// Returns the body of the Interface.aspx reply for the GUID, or an empty string on any
        /// failure, so a network error and an empty reply look the same to the caller.
        /// </summary>
        public string TestConnection(string p_GUID)
        {
            string result = "";
            string URL = "";
            try
            {
                URL = "http://sync.example/Acct/Interface/Interface.aspx?GUID=" + HttpUtility.UrlEncode(p_GUID);
                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                result = myStreamReader.ReadToEnd();
                myResponse.Close();
            }
            catch (Exception)
            { 
            
            }
            return result;
        }

        /// <summary>
        /// The exception text is URL-encoded into the query string of a GET; the reply body is
        /// returned, or an empty string if the request fails.
        /// </summary>
        public string SubmitException(string p_exception)
        {
            string result = "";
            string URL = "";
            try
            {
                URL = "http://sync.example/Acct/Interface/Exception.aspx?EXC=" + HttpUtility.UrlEncode(p_exception);
                System.Net.WebRequest pageContent = System.Net.WebRequest.Create(URL);
                System.Net.WebResponse myResponse = pageContent.GetResponse();
                System.IO.Stream responseStream = myResponse.GetResponseStream();
                System.IO.StreamReader myStreamReader = new StreamReader(responseStream);
                result = myStreamReader.ReadToEnd();
                myResponse.Close();
            }
            catch (Exception)
            {

            }
            return result;
        }

    }
}
