using System;
using System.Windows.Forms;

namespace Reaper_to_AE
{
    class CheckForUpdates
    {
        public static int getCurrentVersion()
        {
            // Get the current version identificator
            return convertVersionToInt(dbinterface.getSoftwareVersion(true));
        }

        public static string getCurrentVersionWithDots()
        {
            // Get the current version identificator
            return dbinterface.getSoftwareVersion(true);
        }


        /// <summary>
        /// Returns 0 when the request fails or the reply is shorter than 4 characters, so a failed
        /// check never reports an update.
        /// </summary>
        public static int getLatestVersion()
        { 
            int latestVersionInt = 0;
            try
            {
                // Make a server request
                string latestVersionString = dbinterface.makeRequest(DrateLor.Properties.Settings.Default.apiUrl + "getLatestVersion.php");

                // Keep the version part
                latestVersionString = latestVersionString.Substring(0, 4);


                // Convert string to int
                latestVersionInt = convertVersionToInt(latestVersionString);
            }
            catch
            {
            }
        
            return latestVersionInt;
        }

        /// <summary>
        /// Returns "" when the request fails or the reply is shorter than 5 characters.
        /// </summary>
        public static string getLatestVersionFeatures()
        {
            // Make a server request
            string latestVersionString = dbinterface.makeRequest(DrateLor.Properties.Settings.Default.apiUrl + "getLatestVersion.php");

            // Cut away the version part
            latestVersionString = latestVersionString.Length < 5 ? "" : latestVersionString.Substring(5);

            return latestVersionString;
        }

        public static string getLatestVersionWithDots()
        {
            // Get the version identificator
            int latestVersionInt = getLatestVersion();
            string latestVersionString = latestVersionInt.ToString();

            // Append the dots
            char versionPosA = latestVersionString[0];
            char versionPosB = latestVersionString[1];
            char versionPosC = latestVersionString[2];
            char versionPosD = latestVersionString[3];

            Console.WriteLine("getLatestVersionWithDots = " + versionPosA.ToString() + "." + versionPosB.ToString() + "." + versionPosC.ToString() + "." + versionPosD.ToString());

            return versionPosA.ToString() + "." + versionPosB.ToString() + "." + versionPosC.ToString() + "." + versionPosD.ToString();
        }

        public static bool updateAvailable()
        {
            // Get the version identificator
            int currentVersion = getCurrentVersion();
            int latestVersion = getLatestVersion();

            // A plain integer comparison is only correct when both versions produce the same
            // number of digits; "1.2.10" gives 1210, which is larger than "1.3" giving 13.
            if (latestVersion > currentVersion)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Returns 0 for null, non-numeric or overflowing input.
        /// </summary>
        public static int convertVersionToInt(string orgString)
        {
            // Remove all dots
            int versionInt;
            try
            {
                versionInt = int.Parse(orgString.Replace(".", string.Empty));
                return versionInt;
            
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Each getLatestVersion call makes its own server request, so this dialog can trigger
        /// several requests.
        /// </summary>
        public static void promptUser()
        {
            // Check if allowed to phone home --- if not skip simply
            if (DrateLor.Properties.Settings.Default.allowPhoneHome)
            {
                // Check if version is ignored by user, or could not be had (0)
                int latestVersion = getLatestVersion();
                if (DrateLor.Properties.Settings.Default.ignoredVersion == latestVersion || latestVersion == 0)
                {
                    return;
                }


                // Show a warning to the user of new update
                String message = "A new software version is available for download.\nYou are running version " + getCurrentVersionWithDots() + "\nand the latest version is " + getLatestVersionWithDots() + ".\n\nWHATS NEW IN THIS VERSION?\n\n" + getLatestVersionFeatures() + "\n\nDo you want to download this version?";
                string caption = "New version available";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;

                // Show the dialog box and read the response    
                DialogResult result;
                result = System.Windows.Forms.MessageBox.Show(message, caption, buttons, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                // Process chosen resualt
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start("https://www.cuetool.example/api/permalink.php?linkName=app_download");
                }

                // Process chosen resualt
                if (result == System.Windows.Forms.DialogResult.No)
                {
                    // Set new ignored version 
                    DrateLor.Properties.Settings.Default.ignoredVersion = getLatestVersion();
                    DrateLor.Properties.Settings.Default.Save();
                }
            }
        }
    }
}
