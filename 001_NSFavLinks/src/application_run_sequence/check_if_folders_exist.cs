/*
 * Prepares the per-user working folders at startup and stops the application when its database
 * file is missing. Under the user's Personal (Documents) folder it creates a root folder and its
 * data, imgs and slides subfolders where they are missing. It also restores the default image from
 * the install folder's imgs when the working copy is gone. Any exception is logged and swallowed,
 * so the remaining steps in the try block are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;

using FavLinks_DAL;

namespace NS_FavLinks.application_run_sequence
{
    // Check and ensure that folders exist 
    public class check_if_folders_exist
    {

        public check_if_folders_exist()
        {
        }

        public static void Setup()
        {
            string l_working_folder_root = "";

            // User profile folder pull Personal User folder
            l_working_folder_root = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);


            try
            {
                // Create root folder
                DirectoryInfo l_working_folder_parent = new DirectoryInfo(l_working_folder_root + @"\Screen-Shot");

                if (l_working_folder_parent.Exists == false)
                {
                    l_working_folder_parent.Create();
                }

                // Create folders
                DirectoryInfo l_working_folder_main = new DirectoryInfo(l_working_folder_root + @"\Screen-Shot" + @"\data");
                DirectoryInfo l_working_folder_images = new DirectoryInfo(l_working_folder_root + @"\Screen-Shot" + @"\imgs");
                DirectoryInfo l_working_folder_slides = new DirectoryInfo(l_working_folder_root + @"\Screen-Shot" + @"\slides");

                // Check them
                if (l_working_folder_main.Exists == false)
                {
                    l_working_folder_main.Create();
                }

                if (l_working_folder_images.Exists == false)
                {
                    l_working_folder_images.Create();
                }

                if (l_working_folder_slides.Exists == false)
                {
                    l_working_folder_slides.Create();
                }


                // Check if default image is in there
                FileInfo l_file_default_image = new FileInfo(l_working_folder_root + @"\Screen-Shot\imgs\" + "Fav-LinksDefault.png");

                if (l_file_default_image.Exists == false)
                {
                    // its missing time to copy it back from the main installation folder
                    string l_main_folder_root = "";
                    l_main_folder_root = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    FileInfo l_main_install_image = new FileInfo(l_main_folder_root + @"\imgs\" + "Fav-LinksDefault.png");
                    // If the install copy is also missing, nothing is copied and no error is
                    // raised.
                    if (l_main_install_image.Exists == true)
                    {
                        // Overwrite is set to true, though this branch only runs when the target
                        // was found missing.
                        l_main_install_image.CopyTo(l_working_folder_root + @"\Screen-Shot\imgs\" + "Fav-LinksDefault.png", true);
                    }

                }

                // Check if database file exists
                string l_dbLocation = "";
                l_dbLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Screen-Shot\data" + @"\screen_shot.sdf";

                // The database is only checked, never created. Without it the user sees a message
                // and Model_Global's application is asked to shut down, after which Setup simply
                // returns.
                if (File.Exists(l_dbLocation) == false)
                {
                    System.Windows.MessageBox.Show("Application is missing configuration files. Please reinstall Screen-Shot-Me");
                    Model_Global.o_Application.Shutdown();
                }

            }
            catch (Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("SetupWorkingFolder()", ex.Message.ToString(), "");
            }

            
        }
   }
}
