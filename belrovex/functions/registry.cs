/*
 * Records the program's folder and build number under the current user's registry hive.
 * SetTELRETIAPath gets the folder from a folder instance through GetFolder, opens or creates the
 * key chain, writes both values and closes the keys.
 */
using Microsoft.Win32;
using System.Threading;
using System.Globalization;

namespace belrovex.functions
{
    class registry
    {
        private string strREXTD;
        private string strREXSF;
        private string strFSX;
        private string strP3D;
        private string strP3D2;
        private string strP3D3;
        private string strP3D4;

        //folder Functions
        folder myFolder;

        /// <summary>
        /// Writes AppPath and Version under HKCU\Software\TELRETIA Game Studios\TELRETIA Weather
        /// Force; any failure is swallowed silently.
        /// </summary>
        public void SetTELRETIAPath()
        {
            // This sets the culture for the whole calling thread, and it stays in effect after the
            // method returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                RegistryKey BaseKey = Registry.CurrentUser;
                RegistryKey SoftwareKey = BaseKey.OpenSubKey("Software", true);
                // CreateSubKey opens a key that already exists, so repeated calls overwrite
                // AppPath and Version instead of failing.
                RegistryKey TELRETIASubKey = SoftwareKey.CreateSubKey("TELRETIA Game Studios");
                RegistryKey TELRETIAKey = TELRETIASubKey.CreateSubKey("TELRETIA Weather Force");
                TELRETIAKey.SetValue("AppPath", GetFolder());
                TELRETIAKey.SetValue("Version", globalsettings.BuildNumber);
                TELRETIAKey.Close();
                TELRETIASubKey.Close();
                SoftwareKey.Close();
                BaseKey.Close();
            }
            catch
            {
                //error
            }
        }

        private string GetFolder()
        {
            // Each call replaces the myFolder field with a new folder instance.
            myFolder = new folder();
            return myFolder.GetFolder();
        }

    }
}
