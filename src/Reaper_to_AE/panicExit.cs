using System;
using System.Windows.Forms;

namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    /// <summary>
    /// Fatal error handler that reports the error, shows a message and ends the application.
    /// </summary>
    public class panicExit {

        /// <summary>
        /// This never returns to its caller, because it always ends with Exit.
        /// </summary>
        public static void WithMessage( String reason , int errorcode , String dataDump , bool sendCSV) {

            //In case this is the first time anything has processes a string like this, we need to format the console output first
            Console.WriteLine( "" );
            Console.WriteLine( "" );
            Console.WriteLine( "" );
            Console.WriteLine( "! ! ! ! ! ! ! ! ! !" );
            Console.WriteLine( "" );
            Console.WriteLine( "FATAL ERROR!" );
            Console.WriteLine( "CODE: " + errorcode );
            Console.WriteLine( "Error description: " );
            Console.WriteLine( reason );
            Console.WriteLine( "" );

            String importType = DrateLor.Properties.Settings.Default.importModule;
            String outputSoftware = DrateLor.Properties.Settings.Default.outputSoftware;
            String moduleData = DrateLor.Properties.Settings.Default.moduleData;
            // A "#" is replaced before the text goes to the error report.
            moduleData = moduleData.Replace( "#" , "HASHTAG" );

            //Generate a Random ID for the msg
            String buildDatecode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // The 10-character crash ID is shown to the user and sent with the report.
            char[] stringChars = new char[10];
            var random = new Random();

            for ( int i = 0; i < stringChars.Length; i++ )
            {
                stringChars[i] = buildDatecode[random.Next(buildDatecode.Length)];
            }

            String randomID = new String(stringChars);

            //Report the error
            dbinterface.sendErrorMessage( errorcode.ToString(), dataDump, randomID, importType, outputSoftware, moduleData);
            // The 2-second waits let the report and upload calls finish before the application
            // exits.
            System.Threading.Thread.Sleep( 2000 );

            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBox.Show( "ReaMarker has stopped working." + Environment.NewLine + Environment.NewLine + "Errorcode: " + errorcode + Environment.NewLine + reason + Environment.NewLine + Environment.NewLine + "Please contact us if this problem persists." + Environment.NewLine + Environment.NewLine + "Your unique crash ID is: " + randomID + Environment.NewLine + Environment.NewLine + "Use this ID if contacting support." , "ERROR - " + randomID , buttons , MessageBoxIcon.Error );

            // When sendCSV is true, the file at userFilePath is uploaded along with the error.
            if ( sendCSV ) {
                dbinterface.uploadCSV( DrateLor.Properties.Settings.Default.userFilePath, errorcode, randomID );
                System.Threading.Thread.Sleep( 2000 );
            }

            // Exit code 1 marks the run as a failure.
            Environment.Exit( 1 );
        }
    }
}
