/*
 * Prepares per-user storage during install. It builds a Screen-Shot folder tree under the user's
 * documents folder, copies a default logo image into it, and makes an encrypted SQL Server Compact
 * database in the data subfolder. The choice depends only on whether the database file exists. If
 * it is missing, the code creates the file, the SETTINGS table with one default row, and nine more
 * tables. If it exists, the code only tries to add the KEYWORDS and LINK_KEYWORDS tables. Almost
 * all of this work sits inside try blocks whose catches discard the exception.
 */
using System;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Data.SqlServerCe;
using System.Data;

using FavLinks_DAL;

namespace Fav_Links_onSetupMaint.application_run_sequence
{
    public class check_if_folders_exist
    {
        /// <summary>
        /// Holds the connection string that Setup built in whichever branch ran. It stays empty
        /// until Setup has run, and each call sets it again.
        /// </summary>
        public static string connString = "";

        public check_if_folders_exist()
        {
        }

        /// <summary>
        /// p_installer is never read in this method. onSetupMaint.Install calls this first, before
        /// the two settings steps.
        /// </summary>
        public static void Setup(Installer p_installer)
        {
            // first get the documents folder for this user and check to make sure it exitst
            string v_app_folder = "";
            // Every later path is built by adding text to this folder. For example, <Documents>
            // becomes <Documents>\Screen-Shot\imgs.
            v_app_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Any exception in the folder, file or database work below jumps to the catch at the
            // end and is dropped. The steps after the failing one are then skipped.
            try
            {
                // check if app screen-shot folder exists in user folder
                DirectoryInfo di = new DirectoryInfo(v_app_folder + "\\Screen-Shot");
                // Each folder is checked and created separately. Running the install again over an
                // existing tree does not change any folder.
                if (di.Exists == false)
                {
                    di.Create();
                }

                // create folder if it does not exist
                DirectoryInfo di_data = new DirectoryInfo(v_app_folder + "\\Screen-Shot\\data");
                // The data folder must exist before CreateDatabase below writes screen_shot.sdf
                // into it.
                if (di_data.Exists == false)
                {
                    di_data.Create();
                }

                // create folder if it does not exist
                DirectoryInfo di_imgs = new DirectoryInfo(v_app_folder + "\\Screen-Shot\\imgs");
                if (di_imgs.Exists == false)
                {
                    di_imgs.Create();
                }

                // create slides folder if it does not exist
                DirectoryInfo di_slides = new DirectoryInfo(v_app_folder + "\\Screen-Shot\\slides");
                if (di_slides.Exists == false)
                {
                    di_slides.Create();
                }

                // copy the default.png logo to user folder if it does not exist
                FileInfo fDst = new FileInfo(v_app_folder + "\\Screen-Shot\\imgs\\Fav-LinksDefault.png");
                // The logo is copied only when the user's folder has no copy yet, so an existing
                // file there is never replaced.
                if (fDst.Exists == false)
                {
                    // The source is an imgs folder next to the running assembly: for an assembly
                    // in <dir>, the source is <dir>\imgs\Fav-LinksDefault.png. If that file is
                    // absent, the copy is skipped without an error.
                    FileInfo fSrc = new FileInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\imgs\\Fav-LinksDefault.png");
                    if (fSrc.Exists)
                    {
                        fSrc.CopyTo(v_app_folder + "\\Screen-Shot\\imgs\\Fav-LinksDefault.png", true);
                    }
                }


                // now check if database file is there, if not create it
                string v_dat_folder = "";
                // This is the same documents path as v_app_folder, with the data folder and the
                // file name added.
                v_dat_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf";

                // Only the file's existence is checked. An existing file that lacks tables other
                // than the two keyword tables is left as it is.
                if (File.Exists(v_dat_folder) == false)
                {
                    // need to create database
                    connString = "Data Source='" + v_dat_folder + "'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";

                    // CreateDatabase makes the empty file from this connection string. The
                    // connection below uses the same string, so its password and encryption
                    // settings match.
                    SqlCeEngine ceEngine = new SqlCeEngine(connString);
                    ceEngine.CreateDatabase();
                    // This first connection is used only for SETTINGS, its default row, and
                    // ANALYTICS.
                    SqlCeConnection conn = new SqlCeConnection(connString);

                    // If opening, creating SETTINGS, inserting the row or creating ANALYTICS
                    // throws, control goes to the catch below. All later tables are then skipped,
                    // and the finally closes conn if it is still open.
                    try
                    {
                        conn.Open();

                        // create SETTINGS table
                        string strTable = "";
                        // The flag columns are nvarchar(1), so each holds a single character such
                        // as 0 or 1.
                        strTable += " CREATE TABLE SETTINGS ";
                        strTable += " ( ";
                        strTable += " [KeysCombination] nvarchar(15), ";
                        strTable += " [CategoriesLayout] nvarchar(20), ";
                        strTable += " [WindowPositionTopMost] nvarchar(1), ";
                        strTable += " [SyncEnabled] nvarchar(50), ";
                        strTable += " [User_GUID] nvarchar(50), ";
                        strTable += " [Order] nvarchar(20), ";
                        strTable += " [SubmitExceptions] nvarchar(1), ";
                        strTable += " [AutoStartUp] nvarchar(1), ";
                        strTable += " [CurrentProfile] int, ";
                        strTable += " [PlayBrowserVersion] nvarchar(10), ";
                        strTable += " [Browsers] nvarchar(1500), ";
                        strTable += " [EnableAnalytics] nvarchar(1) ";
                        strTable += " ); ";

                        SqlCeCommand sqlSetTab = new SqlCeCommand(strTable, conn);
                        sqlSetTab.ExecuteNonQuery();

                        // insert fresh default settings
                        string v_setings_new = "";
                        // Values match columns by position. The 7th value (0) goes to
                        // SubmitExceptions, the 8th (1) to AutoStartUp, the 9th (0) to
                        // CurrentProfile, and the 12th (1) to EnableAnalytics.
                        v_setings_new += " INSERT INTO SETTINGS ";
                        v_setings_new += " ( ";
                        v_setings_new += " [KeysCombination], ";
                        v_setings_new += " [CategoriesLayout], ";
                        v_setings_new += " [WindowPositionTopMost], ";
                        v_setings_new += " [SyncEnabled], ";
                        v_setings_new += " [User_GUID], ";
                        v_setings_new += " [Order], ";
                        v_setings_new += " [SubmitExceptions], ";
                        v_setings_new += " [AutoStartUp], ";
                        v_setings_new += " [CurrentProfile], ";
                        v_setings_new += " [PlayBrowserVersion], ";
                        v_setings_new += " [Browsers], ";
                        v_setings_new += " [EnableAnalytics] ";
                        v_setings_new += " ) VALUES ( ";
                        // The three characters of 'Z+X' fit within the nvarchar(15)
                        // KeysCombination column.
                        v_setings_new += " 'Z+X', ";
                        v_setings_new += " 'grid', ";
                        v_setings_new += " '0', ";
                        v_setings_new += " '0', ";
                        v_setings_new += " '', ";
                        v_setings_new += " 'NewToOld', ";
                        v_setings_new += " 0, ";
                        v_setings_new += " 1, ";
                        v_setings_new += " 0, ";
                        v_setings_new += " 0, ";
                        v_setings_new += " '', ";
                        v_setings_new += " 1 ";
                        v_setings_new += " ) ";

                        SqlCeCommand sqlSetDat = new SqlCeCommand(v_setings_new, conn);
                        // The table was just created, so this leaves exactly one SETTINGS row.
                        sqlSetDat.ExecuteNonQuery();


                        // create ANALYTICS table
                        string strAnalytics = "";
                        strAnalytics += " CREATE TABLE ANALYTICS ";
                        strAnalytics += " ( ";
                        // IDENTITY (1,1) numbers rows automatically: the first insert gets id 1,
                        // the next gets 2, and so on.
                        strAnalytics += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                        strAnalytics += " [visitTime] DateTime, ";
                        strAnalytics += " [clickType] int, ";
                        strAnalytics += " [Link_ID] int, ";
                        strAnalytics += " [Category_ID] int, ";
                        strAnalytics += " [Profile_ID] int ";
                        strAnalytics += " ); ";

                        SqlCeCommand sqlAnaTab = new SqlCeCommand(strAnalytics, conn);
                        sqlAnaTab.ExecuteNonQuery();

                        // conn is closed before conn2 is used. Once this line runs, the finally
                        // check finds conn closed and skips it.
                        conn.Close();

                        // create SLIDES tables
                        SqlCeConnection conn2 = new SqlCeConnection(connString);
                        conn2.Open();

                        // Each table has its own try, so a failing CREATE, for example when the
                        // table already exists, is dropped and the next table is still tried. The
                        // Open calls sit outside these tries, so a failed Open goes to the outer
                        // catch and stops the remaining tables.
                        try
                        {
                            string strSlides = "";
                            strSlides += " CREATE TABLE SLIDES ";
                            strSlides += " ( ";
                            strSlides += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                            // href holds up to 2000 characters.
                            strSlides += " [href] nvarchar(2000), "; 
                            strSlides += " [text] nvarchar(400), ";
                            strSlides += " [img] nvarchar(50), ";
                            strSlides += " [page] int, ";
                            strSlides += " [rank] int, ";
                            strSlides += " [dateCreated] datetime, ";
                            strSlides += " [dateSynced] datetime, ";
                            // X and Y are stored as floating-point values for each slide.
                            strSlides += " [X] float, ";
                            strSlides += " [Y] float ";
                            strSlides += " ); ";

                            SqlCeCommand sqlUpdTab = new SqlCeCommand(strSlides, conn2);
                            sqlUpdTab.ExecuteNonQuery();
                        }
                        catch (Exception SlideErr)
                        {
                        }
                        finally
                        {
                            // Closing in finally puts conn2 back in the closed state whether or
                            // not the CREATE failed. This matters because calling Open on an
                            // already open connection throws InvalidOperationException.
                            conn2.Close();
                        }


                        // This reopens the same connection object for the next table.
                        conn2.Open();
                        try
                        {
                            string strSlidesPage = "";
                            strSlidesPage += " CREATE TABLE SLIDES_PAGE ";
                            strSlidesPage += " ( ";
                            strSlidesPage += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                            strSlidesPage += " [href] nvarchar(2000), ";
                            // pageGuid has the same nvarchar(50) width as User_GUID in SETTINGS.
                            strSlidesPage += " [pageGuid] nvarchar(50), ";
                            strSlidesPage += " [pageID] int, ";
                            strSlidesPage += " [dateCreated] datetime, ";
                            strSlidesPage += " [dateSynced] datetime ";
                            strSlidesPage += " ); ";

                            SqlCeCommand sqlUpdTab = new SqlCeCommand(strSlidesPage, conn2);
                            sqlUpdTab.ExecuteNonQuery();
                        }
                        catch (Exception PageErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                        // create keywords tables on their own in case thet are not made
                        conn2.Open();
                        try
                        {
                            string strKeywords = "";
                            strKeywords += " CREATE TABLE KEYWORDS ";
                            strKeywords += " ( ";
                            strKeywords += " [keyword_id] int IDENTITY (1,1) PRIMARY KEY, ";
                            strKeywords += " [keyword_name] nvarchar(100), ";
                            // keyword_group is a plain int with no key or constraint.
                            strKeywords += " [keyword_group] int ";
                            strKeywords += " ); ";

                            SqlCeCommand sqlKeywordsTab = new SqlCeCommand(strKeywords, conn2);
                            sqlKeywordsTab.ExecuteNonQuery();
                        }
                        catch (Exception KeywordsErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }
                        conn2.Open();
                        try
                        {
                            string strLinks = "";
                            // LINK_KEYWORDS has no primary key, so the schema allows the same
                            // link_id and keyword_id pair to appear more than once.
                            strLinks += " CREATE TABLE LINK_KEYWORDS ";
                            strLinks += " ( ";
                            strLinks += " [link_id] int, ";
                            strLinks += " [keyword_id] int ";
                            strLinks += " ); ";

                            SqlCeCommand sqlLinkTab = new SqlCeCommand(strLinks, conn2);
                            sqlLinkTab.ExecuteNonQuery();
                        }
                        catch (Exception LinksErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                        // create LINKS table
                        conn2.Open();
                        try
                        {
                            string strLinksTable = "";
                            strLinksTable += " CREATE TABLE LINKS ";
                            strLinksTable += " ( ";
                            // Like SLIDES, LINKS numbers its rows with an identity id.
                            strLinksTable += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                            strLinksTable += " [href] nvarchar(2000), ";
                            strLinksTable += " [text] nvarchar(400), ";
                            strLinksTable += " [img] nvarchar(50), ";
                            strLinksTable += " [category] int, ";
                            strLinksTable += " [rank] int, ";
                            strLinksTable += " [dateCreated] datetime, ";
                            strLinksTable += " [dateSynced] datetime, ";
                            strLinksTable += " [profile] int, ";
                            strLinksTable += " [order] int, ";
                            strLinksTable += " [browser] nvarchar(100), ";
                            // archived and openPopup are single-character flags, like the flags in
                            // SETTINGS.
                            strLinksTable += " [archived] nvarchar(1), ";
                            strLinksTable += " [openPopup] nvarchar(1) ";
                            strLinksTable += " ); ";

                            SqlCeCommand sqlLinksTableTab = new SqlCeCommand(strLinksTable, conn2);
                            sqlLinksTableTab.ExecuteNonQuery();
                        }
                        catch (Exception LinksTableErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                        // create CATS table
                        conn2.Open();
                        try
                        {
                            string strCats = "";
                            strCats += " CREATE TABLE CATS ";
                            strCats += " ( ";
                            // CATS rows carry a profile and an order value, as LINKS rows do.
                            strCats += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                            strCats += " [name] nvarchar(100), ";
                            strCats += " [img] nvarchar(50), ";
                            strCats += " [dateCreated] datetime, ";
                            strCats += " [profile] int, ";
                            strCats += " [order] int, ";
                            strCats += " [rank] int ";
                            strCats += " ); ";

                            SqlCeCommand sqlCatsTab = new SqlCeCommand(strCats, conn2);
                            sqlCatsTab.ExecuteNonQuery();
                        }
                        catch (Exception CatsErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                        // create PROFILES table
                        conn2.Open();
                        try
                        {
                            string strProfiles = "";
                            strProfiles += " CREATE TABLE PROFILES ";
                            strProfiles += " ( ";
                            // Profile ids start at 1, from IDENTITY (1,1).
                            strProfiles += " [id] int IDENTITY (1,1) PRIMARY KEY, ";
                            strProfiles += " [name] nvarchar(100) ";
                            strProfiles += " ); ";

                            SqlCeCommand sqlProfilesTab = new SqlCeCommand(strProfiles, conn2);
                            sqlProfilesTab.ExecuteNonQuery();
                        }
                        catch (Exception ProfilesErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                        // create SETTINGS_PL table
                        conn2.Open();
                        try
                        {
                            string strPlayerSettings = "";
                            strPlayerSettings += " CREATE TABLE SETTINGS_PL ";
                            strPlayerSettings += " ( ";
                            // LINK_ID is a primary key with no IDENTITY, so whoever inserts must
                            // supply it. Each link id can have at most one row, and a second
                            // insert with the same id fails.
                            strPlayerSettings += " [LINK_ID] int PRIMARY KEY, ";
                            strPlayerSettings += " [WX] int, ";
                            strPlayerSettings += " [WY] int, ";
                            strPlayerSettings += " [TO] int, ";
                            strPlayerSettings += " [LO] int, ";
                            strPlayerSettings += " [Z] float, ";
                            strPlayerSettings += " [PSize] int, ";
                            strPlayerSettings += " [BW] int, ";
                            strPlayerSettings += " [BH] int ";
                            strPlayerSettings += " ); ";

                            SqlCeCommand sqlPlayerSettingsTab = new SqlCeCommand(strPlayerSettings, conn2);
                            sqlPlayerSettingsTab.ExecuteNonQuery();
                        }
                        catch (Exception PlayerSettingsErr)
                        {
                        }
                        finally
                        {
                            conn2.Close();
                        }

                    }
                    catch (Exception ex)
                    {
                    }
                    finally
                    {
                        // make certian things get done
                        if (conn.State == ConnectionState.Open)
                            conn.Close();
                    }

                }
                else
                {
                    // This builds the same connection string as the create branch, so the existing
                    // file opens with the same password and encryption settings.
                    connString = "Data Source='" + v_dat_folder + "'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";

                    // create keywords tables on their own in case thet are not made
                    SqlCeConnection conn2 = new SqlCeConnection(connString);
                    // This Open is outside the try blocks. If it fails, control goes to the outer
                    // catch and neither keyword table is tried.
                    conn2.Open();


                    // On a database that already has KEYWORDS, this CREATE throws and the
                    // exception is dropped. That lets the install run again over an existing file
                    // without an error.
                    try
                    {
                        string strKeywords = "";
                        strKeywords += " CREATE TABLE KEYWORDS ";
                        strKeywords += " ( ";
                        strKeywords += " [keyword_id] int IDENTITY (1,1) PRIMARY KEY, ";
                        strKeywords += " [keyword_name] nvarchar(100), ";
                        strKeywords += " [keyword_group] int ";
                        strKeywords += " ); ";

                        SqlCeCommand sqlKeywordsTab = new SqlCeCommand(strKeywords, conn2);
                        sqlKeywordsTab.ExecuteNonQuery();
                    }
                    catch (Exception KeywordsErr)
                    {
                    }
                    finally
                    {
                        conn2.Close();
                    }
                    // The connection is reopened after the finally closed it, so LINK_KEYWORDS
                    // gets its own attempt.
                    conn2.Open();
                    try
                    {
                        string strLinks = "";
                        strLinks += " CREATE TABLE LINK_KEYWORDS ";
                        strLinks += " ( ";
                        strLinks += " [link_id] int, ";
                        strLinks += " [keyword_id] int ";
                        strLinks += " ); ";

                        SqlCeCommand sqlLinkTab = new SqlCeCommand(strLinks, conn2);
                        // As with KEYWORDS, an existing LINK_KEYWORDS table makes this command
                        // throw, and the exception is discarded.
                        sqlLinkTab.ExecuteNonQuery();
                    }
                    catch (Exception LinksErr)
                    {
                    }
                    finally
                    {
                        conn2.Close();
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
    }
}
