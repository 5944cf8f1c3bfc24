using System;
using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Microsoft.Win32;
using System.Data.SqlServerCe;

using FavLinks_DAL;

namespace Fav_Links_onSetupMaint
{
    [RunInstaller(true)]
    public class onSetupMaint : Installer
    {
        public override void Install(IDictionary stateSaver)
        {
            // The base call runs first so that other installers in this assembly record their
            // state before these steps run.
            base.Install(stateSaver);

            // check if folders exist and if not creat
            Fav_Links_onSetupMaint.application_run_sequence.check_if_folders_exist.Setup(this); 

            // errors submitting setup
            Fav_Links_onSetupMaint.application_run_sequence.Setup_ErrorsSubmitting.Setup(this); 

            // run on startup setup
            Fav_Links_onSetupMaint.application_run_sequence.Setup_RunOnStartup.Setup(this); 
          

            // The notice is only informational. Any network or server failure is swallowed so it
            // never fails the install.
            try
            {
                // notify the server of the install
                string Url = "http://installs.example/Acct/Interface/InsUnins.aspx?" + "ActionType=" + "INSTALL";

                System.Net.WebRequest req = System.Net.WebRequest.CreateDefault(new System.Uri(Url));

                // The request is sent only to record the event, and the response is closed unread.
                System.Net.WebResponse resp = req.GetResponse();
                resp.Close();
            }
            catch
            {
            }

        }
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }
        public override void Uninstall(IDictionary savedState)
        {
            // The base uninstall runs before the user data is removed.
            base.Uninstall(savedState);

            // The delete and the notice share one try block. If the delete throws, the uninstall
            // notice is not sent, and the uninstall still completes.
            try
            {
                // delete the directory and everything in it
                string v_folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot";

                DirectoryInfo di = new DirectoryInfo(v_folder);
                if (di.Exists == true)
                {
                    // A recursive delete removes the data, imgs and slides folders, the encrypted
                    // database and any saved images under Screen-Shot.
                    di.Delete(true);  // get this done
                }

                // notify the server of the uninstall
                string Url = "http://installs.example/Acct/Interface/InsUnins.aspx?" + "ActionType=" + "UNINSTALL";

                System.Net.WebRequest req = System.Net.WebRequest.CreateDefault(new System.Uri(Url));

                System.Net.WebResponse resp = req.GetResponse();
                resp.Close();
            }
            catch
            {
            }

        }
    }
}
