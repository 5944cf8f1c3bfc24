// STAND-IN for Windows Installer, which runs the setup actions on Windows and which Mono's
// installutil cannot replace: it only does the host's part. It reads /NAME=value arguments
// (/EXCSUB=v, /AUTOSTARTUP=v) into Context.Parameters, then calls Install, or Uninstall with /u.
using System;
using System.Collections;
using System.Configuration.Install;
using Fav_Links_onSetupMaint;

namespace SetupHost
{
    public class Program
    {
        public static void Main(string[] args)
        {
            onSetupMaint o_installer = new onSetupMaint();
            o_installer.Context = new InstallContext();
            bool isUninstall = false;
            foreach (string arg in args)
            {
                string[] pair = arg.TrimStart('/').Split(new char[] { '=' }, 2);
                if (pair.Length == 2)
                {
                    o_installer.Context.Parameters[pair[0]] = pair[1];
                }
                else if (arg == "/u")
                {
                    isUninstall = true;
                }
            }

            if (isUninstall)
            {
                o_installer.Uninstall(null);
            }
            else
            {
                o_installer.Install(new Hashtable());
            }
        }
    }
}
