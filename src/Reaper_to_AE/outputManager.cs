using System;
using System.Collections.Generic;
using System.IO;


namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    /// <summary>
    /// Sends normalized markers to the writer chosen by the software key.
    /// </summary>
    internal class outputManager {

        //This class recieves our normalized markers and turns them into the right format for each slave software


        //outputs list of markers to the software it is addressed to, this function encodes a list of markers into a file
        public static void Master( List<Markers> cueDataList , String software , double targetFramerate , String outputFolder, String projectName, String moduleData, String importModule ) {

            Console.WriteLine( "" );
            Console.WriteLine( "OUTPUT MANAGER" );
            Console.WriteLine( "Project Name: " + projectName );
            Console.WriteLine( "Requested output software: " + software );
            Console.WriteLine( "Requested output framerate: " + targetFramerate );
            Console.WriteLine( "Requested output folder: " + outputFolder );
            Console.WriteLine( "" );
            Console.WriteLine( "" );

            String markerCount = cueDataList.Count.ToString();
            // Statistics are sent before any file is written.
            dbinterface.sendStatistics(importModule, software, moduleData, markerCount, targetFramerate.ToString());


            //If the destination folder doesnt exist, then this function will will generate it
            fileManager.CreateDirectory( outputFolder );



            // * * * * * * * * * *  AfterEffects * * * * * * * * * *  * * * * * * * * * * * * //
            if ( software == "aftereffects" ) {
                AfterEffects.master.Export( cueDataList , outputFolder , projectName );
            }
            // * * * * * * * * * *  GrandMA2 * * * * * * * * * *  * * * * * * * * * * * * //
            else if ( software == "ma2" ) {
                MA2.master.Export( cueDataList , outputFolder , projectName , moduleData );
            }
            // * * * * * * * * * *  GrandMA3 * * * * * * * * * *  * * * * * * * * * * * * //
            else if ( software == "ma3" ) {
                MA3.master.Export( cueDataList , outputFolder , projectName , moduleData );
            }
            // * * * * * * * * * *  WATCHOUT * * * * * * * * * *  * * * * * * * * * * * * //
            else if ( software == "watchout" ) {
                Watchout.master.Export( cueDataList , outputFolder , projectName );
            }
            // * * * * * * * * * *  MagicQ * * * * * * * * * *  * * * * * * * * * * * * //
            else if ( software == "magicq" ) {
                MagicQ.master.Export( cueDataList , outputFolder , projectName , moduleData , targetFramerate );
            }
            // * * * * * * * * * *  BLENDER * * * * * * * * * *  * * * * * * * * * * * * //
            else if ( software == "blender" ) {
                Blender.master.Export( cueDataList , outputFolder , projectName , moduleData , targetFramerate );
            } else if ( software == "reaper" ) {
                ReaperOutput.master.Export( cueDataList , outputFolder , projectName , moduleData , targetFramerate );
            } else if ( software == "liveedit" ) {
                LiveeditOutput.master.Export( cueDataList , outputFolder , projectName , moduleData , targetFramerate );
            }else if ( software == "hog4" ) {
                Hog4Output.master.Export( cueDataList , outputFolder , projectName , moduleData , targetFramerate );
            }
            else {
                // An unknown software key is a fatal error, but the CSV is not uploaded because
                // sendCSV is false.
                panicExit.WithMessage( "OutputManager.cs - " + software + " is not a accepted output software!" , 2 , software , false );
            }
        }

    }
}
