/*
 * Handles the program's outgoing network traffic: error reports, usage statistics, plain GET
 * requests and the file upload, and it also reads the program's own version. sendErrorMessage and
 * sendStatistics build a query URL and run makeRequest on a background task. makeRequest checks
 * allowPhoneHome again and returns "" whenever requests are disallowed or fail. Every report URL
 * carries the full product version from getSoftwareVersion. uploadCSV works separately: it asks
 * for consent in a dialog and posts the file with WebRequest.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Diagnostics;

// Import database
namespace Reaper_to_AE
{
    class dbinterface
    {
        // The last statistics request; the start waits for it so the process does not end first.
        public static Task statisticsRequest = Task.CompletedTask;

        /// <summary>
        /// The task is started but not stored, so unlike the statistics request it is not tracked
        /// by statisticsRequest. A failure inside makeRequest ends in an empty reply rather than an
        /// exception.
        /// </summary>
        public static void sendErrorMessage (string errorcode, string dataDump, string reportID, string importModule, string exportModule, string exportModuleData)
        {
            // Check if allowed to phone home --- if not skip simply
            if (DrateLor.Properties.Settings.Default.allowPhoneHome)
            {
                try
                {
                    // Generate URL with error message
                    string fullUrl = DrateLor.Properties.Settings.Default.apiUrl + "exceptionLog.php?version=" + dbinterface.getSoftwareVersion(true) + "&ecode=" + errorcode + "&datadump=" + dataDump + "&reportid=" + reportID + "&importmodule=" + importModule + "&exportmodule=" + exportModule + "&exportmoduledata=" + exportModuleData;
                    Task.Factory.StartNew(() => makeRequest(fullUrl));
                }
                catch
                {
                    // Send to log
                    Console.WriteLine("ERROR Sending error report...");
                }
            }              
        }

        public static void sendStatistics(string importModule, string exportModule, string moduleData, string cueCount, string targetFPS)
        {
            // Check if allowed to phone home --- if not skip simply
            if (DrateLor.Properties.Settings.Default.allowPhoneHome)
            {
                try
                {
                    // A '#' would start the URL fragment and cut the query short, so a value like
                    // "1#0#0#0#2" is sent as "1-0-0-0-2".
                    moduleData = moduleData.Replace('#', '-');

                    // Generate URL with statistics
                    string fullUrl = DrateLor.Properties.Settings.Default.apiUrl + "statistics.php?version=" + dbinterface.getSoftwareVersion(true) + "&importmodule=" + importModule + "&exportmodule=" + exportModule + "&exportmoduledata=" + moduleData + "&cuecount=" + cueCount + "&targetfps=" + targetFPS;
                    // Each call replaces statisticsRequest with the newest task; an earlier task
                    // keeps running but is no longer referenced here.
                    statisticsRequest = Task.Factory.StartNew(() => makeRequest(fullUrl));
                }
                catch
                {
                    // Send to log
                    Console.WriteLine("ERROR Sending statistics...");
                }
            } 
        }

        /// <summary>
        /// Returns the response body with every Environment.NewLine sequence removed, or "" when
        /// phoning home is off or anything throws. CheckForUpdates turns an empty reply into
        /// version 0 or empty feature text.
        /// </summary>
        public static string makeRequest(string url)
        {
            // Check if allowed to phone home --- if not skip simply
            if (DrateLor.Properties.Settings.Default.allowPhoneHome)
            {
                try {
                    // Make the server setup
                    var fqrequrest = new Uri(url);                   
                    // The certificate callback and the TLS 1.2 setting are process-wide
                    // ServicePointManager state. Once set, they also apply to other requests in
                    // the process, including the upload in uploadCSV.
                    ServicePointManager.ServerCertificateValidationCallback += ValidateRemoteCertificate;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    // Make the server request
                    using (var client = new WebClient())
                    {
                        // OpenRead throws on HTTP errors or a rejected certificate, and that
                        // exception lands in the catch below.
                        var stream = client.OpenRead(fqrequrest);
                        using (var sr = new StreamReader(stream))
                        {
                            string txt = sr.ReadToEnd();

                            // Clear output
                            txt = txt.Replace(Environment.NewLine, "");
                            // Return request content
                            return txt;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error while trying to make server request...");
                    Console.WriteLine(e);
                    return "";
                }
            }
            else
            {
                Console.WriteLine("Not allowed to make requests by user.");
                return "";
            }    
        }

        /// <summary>
        /// Accepts a server certificate only when no policy errors were reported. Returning false
        /// makes the connection fail, so makeRequest logs the error and returns "".
        /// </summary>
        private static bool ValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            // Returns true if cert check OK
            if (error == SslPolicyErrors.None)
            {
                return true;
            }
            else
            {
                Console.WriteLine("X509Certificate [{0}] Policy Error: '{1}'", cert.Subject, error.ToString());
                return false;
            }
        }
        public static string getSoftwareVersion(bool getFullLength)
        {
            // Get version
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
            string version = fileVersionInfo.ProductVersion;

            // Lower detail
            if (!getFullLength)
            {
                string[] versionSplit = version.Split('.');
                string newVersion = versionSplit[0] + "." + versionSplit[1];

                return newVersion;
            }
            else
            {
                return version;
            }

        }

        /// <summary>
        /// This method asks the user for consent on every call and does not check allowPhoneHome.
        /// The file content is URL-encoded into the form body.
        /// </summary>
        public static void uploadCSV (string filePath, Int32 errorCode, string reportID)
        {
            var result = System.Windows.Forms.MessageBox.Show("Do you allow ReaMarker to send the file to the developer?" + Environment.NewLine + Environment.NewLine + "This will allow us to issue bugfixes quicker and help with the development of the app.", "Send to developer", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // Get file content
                    try
                    {
                        // The whole file is read into memory before encoding, and any read or
                        // network error is only logged to the console.
                        string varFileContent = File.ReadAllText(filePath);
                        // After URL-encoding the body is plain ASCII.
                        ASCIIEncoding AE = new ASCIIEncoding();
                        string postData = "reportid=" + reportID + "&" + "userFileContent=" + WebUtility.UrlEncode(varFileContent);
                        byte[] data = AE.GetBytes(postData);
                        WebRequest requestt = WebRequest.Create(DrateLor.Properties.Settings.Default.apiUrl + "uploadExceptionSource.php");
                        requestt.Method = "POST";
                        requestt.ContentType = "application/x-www-form-urlencoded";
                        // ContentLength must equal the number of bytes written below, which holds
                        // because the ASCII bytes are computed first.
                        requestt.ContentLength = data.Length;
                        Stream stream = requestt.GetRequestStream();
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                        // GetResponse sends the request; the server's reply text is only echoed to
                        // the console.
                        WebResponse response = requestt.GetResponse();
                        stream = response.GetResponseStream();
                        StreamReader sr = new StreamReader(stream);
                        System.Console.WriteLine(sr.ReadToEnd());
                        sr.Close();
                        stream.Close();
                    }
                    catch
                    {
                        Console.WriteLine("ERROR Uploading source file...");
                    }
                }
                catch
                {
                    Console.WriteLine("ERROR UPLOADING SOURCE FILE");
                }
     
            }
        }
    }
}
