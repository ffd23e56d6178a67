using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    internal class openCSV {
        //In reference to abstraction principles, we want to have seperate classes for importing from Pro Tools, Reaper, QLab, or any other software

        //This class focus on opening and parsing data from a Reaper CSV file

        public static List<Markers> parse( string filePath ) {

            List<Markers> returnList = new List<Markers>();
            int lines = 0;

            #region Get lenght of file
            try {
                lines = File.ReadAllLines( filePath ).Length;
            }
            catch {
                panicExit.WithMessage( "ERROR Reading the Reaper CSV File. File is probably in use by another software. Close it and try again." , 14 , filePath , true );
            }

           
            FileInfo fileStats = new FileInfo( filePath );

            //Lenght 0 is an empty file. We dont want that
            if ( fileStats.Length == 0 ) {
                panicExit.WithMessage( "CSV file is empty" , 29 , "" , true );
            }

            #endregion

            #region Read header row and check for Reaper Column formating
            string headerRow = readThisLine( filePath , 0 );
            Console.WriteLine( "HEADER ROW: " + headerRow );
            // The header must match one of two exact strings, so column order, case and extra
            // spaces all count.
            if ( headerRow != "#,Name,Start,Color" ) { //Explicitly look for this string
                if ( headerRow != "#,Name,Start" ) { //Explicitly look for this string
                    System.Diagnostics.Process.Start("https://help.example/api/permalink.php?linkName=app_crash_28"); //launch our info page

                    panicExit.WithMessage( "Incorrect CSV column formating. Header can ONLY contain #,Name,Start,Color OR #,Name,Start" , 28 , headerRow , true );
                }

            }
            #endregion

            #region Errorcheck for minimum of two rows (header and 1 cue)
            // lines counts the header too, so at least one data row is required.
            if ( lines < 2 ) {
                panicExit.WithMessage( "The CSV file contains to few rows. Only one row found." , 25 , lines.ToString() , true ); //showz the specific error code returned
            }
            #endregion

            #region Read marker rows - ignore header so we start from 1
            // Data rows are read from line 2 onward.
            for ( int i = 1 ; i < (lines) ; i++ ) {
                int fileprintLine = i + 1;
                int arrayLine = returnList.Count;

                String filterString = String.Empty;

                int cueNumber = 1;
                String markerName = String.Empty;
                String timecode = String.Empty;
                String markerColor = String.Empty;
                bool markerHasColor = false;

                // Each call opens the file again and skips ahead, so reading n rows costs about n
                // squared line reads.
                String readRowASRAW = readThisLine( filePath , fileprintLine );

                if ( readRowASRAW == "" ) {
                    panicExit.WithMessage( "The CSV file contains empty rows" , 24 , readRowASRAW , true );
                } 


                //Format the row
                //Split the string into an array divided by ,
                //  0 = ID/Start/End/Color
                //  1 = cue number/markername/length
                //  2 = timecode
                //might be 3 = color

                String[] readRow = readRowASRAW.Split( new char[] { ',' } );

                if ( readRow.Length < 3 ) {
                    panicExit.WithMessage( "To few columns in CSV row: " + readRowASRAW + " " , 26 , readRowASRAW , true );
                }


                //Is this marker colored? If we have 3 or 4 columns we will have color subarray - if it is more then 3, we want to check if the last column contains a hex color that we can use
                try {
                    // Color is only taken from a fourth column of exactly 6 characters, for
                    // example "FF0000".
                    if ( readRow.Length == 4 ) {
                        if ( readRow[3].Length == 6 ) { //color sub-column has 6 characters, probably a color
                            markerHasColor = true;
                        }
                    }
                }
                catch {
                    Console.WriteLine( "ERROR!! Cannot see if marker contains color data. - openCSV.cs" );
                }


                //Conver content to cue data
                try {
                    // An empty first column makes Substring throw, which is caught here. The same
                    // check further down treats such a row as no marker.
                    String markerRowID = readRow[0].Substring( 0 , 1 ); //is it a marker or Start or End etc?
                    if ( markerRowID == "M" ) {
                        String cueNumberString = readRow[0].Substring( 1 );
                        cueNumber = int.Parse( cueNumberString ); //convert to int and store
                    }
                }
                catch {
                    Console.WriteLine( "ERROR!! Cannot convert MarkerID to CueID Int - openCSV.cs" );
                }


                #region Verify that we are not getting "START" or "END" rows, only cue markers
                String markerRowID2 = readRow[0].Length > 0 ? readRow[0].Substring( 0 , 1 ) : ""; //is it a marker or Start or End etc?
                // Only rows whose ID starts with M become markers, so region and other rows are
                // skipped.
                if ( markerRowID2 == "M" ) {

                    #region Filter the data and store it in our Markers object which we can then use in the rest of the application
                    returnList.Add( new Markers() );

                    returnList[arrayLine].markerID = stringCheck.illegalCharacters(readRow[0]);
                    returnList[arrayLine].markerName = stringCheck.illegalCharacters(readRow[1]);
                    returnList[arrayLine].markerTimeStart = readRow[2];
                    returnList[arrayLine].cueNumber = cueNumber;

                    if ( markerHasColor ) {
                        returnList[arrayLine].isColored = true;
                        returnList[arrayLine].hexColor = readRow[3];
                    }
                    #endregion
                }
                #endregion

            }
            #endregion

            return returnList;
        }


        /// <summary>
        /// lineNumber counts from 1, and lineNumber 0 also returns the first line because the skip
        /// loop does not run.
        /// </summary>
        private static String readThisLine( string filePath , int lineNumber ) {
            try {
                using ( StreamReader reader = new StreamReader( filePath ) ) {
                    for ( int i = 1 ; i < lineNumber ; i++ ) {
                        reader.ReadLine(); //simply skip to the line of data we want to curate
                    }
                    return reader.ReadLine(); //read the line we need
                }
            }
            catch ( IOException e ) {
                Console.WriteLine( "There was an error reading the file: " );
                Console.WriteLine( e.Message );
                return "";
            }
        }

        public static String readFileToSingleLine( string filePath ) {
            string returnString = "";

            int lines = 0;

            #region Get lenght of file
            lines = File.ReadAllLines( filePath ).Length;
            #endregion

            // Lines 1 to lines are joined, readThisLine counting from 1.
            for ( int i = 1 ; i <= lines ; i++ ) {
                returnString = returnString + readThisLine( filePath , i ) + "  |  ";
            }

            // A "#" is replaced before the text goes to the web API.
            returnString = returnString.Replace("#" , "Hashtag"); //remove hashtag as it breaks WEB API

            return returnString;
        }
    }
}
