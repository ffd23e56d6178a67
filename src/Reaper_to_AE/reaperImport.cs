using System;
using System.Collections.Generic;

namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    /// <summary>
    /// Reaper CSV import that returns one Marker for each M row with its timecode array filled in.
    /// </summary>
    internal class reaperImport {

        public static List<Markers> import( string argsReaperCSV , double argsReaperFramerate ) {
            List<Markers> returnList = new List<Markers>();

            returnList = openCSV.parse( argsReaperCSV ); //this returns a list of markers that are stage/studio/time source agnostic
            // projectName is computed but not used in this method.
            string projectName = fileManager.GetFilenameWithoutExtention( argsReaperCSV );

            //we need timecode as array
            //if we specify an input frame rate, we need to retime each timecode from that framerate to the preferred framerate
            for ( int i = 0 ; i < returnList.Count ; i++ ) {
                // Every marker gets its timecodeStart here, and the output writers read that
                // array.
                returnList[i].timecodeStart = timecode.StringToArray( returnList[i].markerTimeStart , argsReaperFramerate ); //This puts out a double array of integers
            }

            Console.WriteLine( "COUNT BEFORE RETURNING IMPORT: " + returnList.Count );

            return returnList;
        }
    }
}
