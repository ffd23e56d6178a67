/*
 * Reads a LiveEdit LEXML file line by line and turns one chosen track's cues into a list of
 * Markers. Scenes, tracks and cues are numbered in file order, and each is built up as its opening
 * and closing tags are met. The scene list is then handed to LiveEditLEXMLimportpopup. That dialog
 * saves the chosen scene, the chosen track and the offset choice to the application settings.
 * GenerateMarkerlist then reads those settings back, keeps only the matching scene and track, and
 * turns each cue's millisecond start into a timecode array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    internal class liveeditLEXMLImport {

        /// <summary>
        /// Parses the whole file, shows the picker dialog and returns the markers of the selected
        /// track. The result is null when GenerateMarkerlist finds nothing to return. If no scene
        /// was read, it calls panicExit instead.
        /// </summary>
        public static List<Markers> import(string sourceFilePath, double argsReaperFramerate) {

            Debug.WriteLine("Entering LEXML Import Function");

            #region Variables
            List<Markers> returnList = new List<Markers>();

            String line;
            // The reader is closed once every line is parsed.
            StreamReader sr = new StreamReader(sourceFilePath);

            // These flags gate tag matching, so that track tags count only inside an open scene
            // and cue tags only inside an open track.
            bool sceneBlockActive = false;
            bool trackBlockActive = false;

            String trackType = null; //use this to store the active track type, will be utilized to parse cue data

            // Each counter starts at -1, so the first increment gives index 0. The first scene,
            // track and cue in their parent are therefore numbered 0, matching the 0-based indexes
            // the dialog and GenerateMarkerlist compare against.
            int sceneIndexInt = -1;
            int trackIndexInt = -1;
            int cueIndexInt = -1;

            List<LiveEditLEXMLscene> lexmlScenes = new List<LiveEditLEXMLscene>();
            List<LiveEditLEXMLtrack> lexmlTracks = new List<LiveEditLEXMLtrack>();
            List<LiveEditLEXMLcue> lexmlCues = new List<LiveEditLEXMLcue>();

            // These hold the scene and track currently being filled. They are replaced on each
            // opening tag and appended to their parent list on the matching closing tag.
            LiveEditLEXMLscene tmpScene = new LiveEditLEXMLscene();
            LiveEditLEXMLtrack tmpTrack = new LiveEditLEXMLtrack();

            #endregion

            #region Parse data into Objects
            while ((line = sr.ReadLine()) != null) {

                // Tags are found by substring, so each tag must sit on its own line. If a numeric
                // attribute is missing, ExtractAttribute returns "", and int.Parse then throws;
                // import does not catch that.
                if ( line.Contains( "<scene name=" ) ) {
                    sceneBlockActive = true;

                    tmpScene = new LiveEditLEXMLscene();
                    tmpScene.name = ExtractAttribute( line, "name" );
                    tmpScene.duration = int.Parse( ExtractAttribute( line , "duration" ) );
                    tmpScene.regenOffset = int.Parse( ExtractAttribute( line , "regen-offset" ) );
                    tmpScene.startOffset = int.Parse( ExtractAttribute( line , "start-offset" ) );

                    // Three scenes in the file get indexes 0, 1 and 2. The track and cue counters
                    // restart for each scene.
                    sceneIndexInt = sceneIndexInt + 1;
                    tmpScene.index = sceneIndexInt;

                    trackIndexInt = -1; //reset our index trackers
                    cueIndexInt = -1;

                    Debug.WriteLine( "--- New scene: " + tmpScene.name );
                }

                // Only a closing scene tag adds the scene to the list, so a scene left unclosed at
                // the end of the file is not returned.
                if ( line.Contains( "</scene>" ) ) {
                    sceneBlockActive = false;
                    lexmlScenes.Add( tmpScene ); //store the scene variable
                }

                if ( sceneBlockActive && line.Contains( "<track name=" ) ) {
                    trackBlockActive = true;

                    tmpTrack = new LiveEditLEXMLtrack();
                    tmpTrack.name = ExtractAttribute( line , "name" );
                    tmpTrack.type = ExtractAttribute( line , "type" );

                    trackIndexInt = trackIndexInt + 1;
                    tmpTrack.index = trackIndexInt;
                    tmpTrack.parentIndex = sceneIndexInt;

                    cueIndexInt = -1;

                    trackType = tmpTrack.type;

                    Debug.WriteLine( "--- --- New track: " + tmpTrack.name );
                }

                // The track is appended to whichever scene tmpScene holds at that moment, so
                // tracks must close before their scene does.
                if ( line.Contains("</track>" ) ) {
                    trackBlockActive = false;
                    tmpScene.tracks.Add( tmpTrack ); //store the track
                }

                // Which attribute becomes the description depends on the enclosing track's type. A
                // cue on a track of any other type still gets added, with an empty id and
                // description and a start of 0.
                if ( sceneBlockActive && trackBlockActive && line.Contains("<cue id=")) {

                    String cueID = "";
                    String cueDescription = ""; //its called description on markers, command/value/desc on switchers, desc on comment etc.., markerName. markers: name, switcher: value + desc
                    int cueTime = 0;

                    if ( trackType == "markers" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "desc" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    // For value="CAM2" and desc="wide", the description becomes "CAM2 wide". With
                    // an empty desc it is just "CAM2".
                    if ( trackType == "switcher" ) {
                        cueID = ExtractAttribute( line , "id" );
                        if ( ExtractAttribute( line , "desc" ) != "" ) {
                            cueDescription = ExtractAttribute( line , "value" ) + " " + ExtractAttribute( line , "desc" );
                        }
                        else {
                            cueDescription = ExtractAttribute( line , "value" );
                        }
                        
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "comment" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "desc" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "switcherFX" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "command" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "device" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "command" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "trigger" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "desc" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "camera" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "camera" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }

                    if ( trackType == "lyrics" ) {
                        cueID = ExtractAttribute( line , "id" );
                        cueDescription = ExtractAttribute( line , "desc" );
                        cueTime = int.Parse( ExtractAttribute( line , "start" ) );
                    }
                    
                    // LiveEdit entity-encodes text, so a value such as &amp; becomes & here.
                    cueDescription = System.Net.WebUtility.HtmlDecode( cueDescription ); //decode the html encoded strings by livEdit, this removes weird chars.. like &#39
                    cueIndexInt = cueIndexInt + 1;

                    // Here parentIndex is the track's index within its scene, and the cue's index
                    // restarts at 0 for each track.
                    tmpTrack.cues.Add( new LiveEditLEXMLcue { id = cueID , markerName = cueDescription , markerTimeStart = cueTime , index = cueIndexInt , parentIndex = trackIndexInt } );
                    Debug.WriteLine( "--- --- --- New cue: " + cueID + " - " + cueDescription + " - " + cueTime.ToString() );
                }

            }
            sr.Close();
            #endregion

            // A file with no closed scene goes to panicExit rather than to the dialog.
            if ( lexmlScenes.Count > 0 )
            {

                LiveEditLEXMLimportpopup liveEditLexmlForm = new LiveEditLEXMLimportpopup();
                liveEditLexmlForm.allScenes = lexmlScenes; //send our scene data to the form

                // The dialog is modal and writes its choices into the settings before closing.
                // GenerateMarkerlist depends on those settings, so it must run only after
                // ShowDialog returns.
                liveEditLexmlForm.ShowDialog();

                #region Select Data
                List<Markers> finalMarkerlist = new List<Markers>();
                finalMarkerlist = GenerateMarkerlist( lexmlScenes );

                
                Debug.WriteLine( "Final product of LiveEdit LEXML Import: " + (finalMarkerlist == null ? 0 : finalMarkerlist.Count).ToString() + " markers." );

                return finalMarkerlist;
                #endregion
            }
            else
            {
                // panicExit exits the application, so the return below is only
                // reached if it does not.
                panicExit.WithMessage( "LiveEdit LEXML Import - No scenes found in file" , 53 , "" , true );
                return null;
            }
        }

        /// <summary>
        /// Builds the Markers list from the single scene and track whose indexes match the saved
        /// settings. It returns null when that selection has no cues, and it sends any exception to
        /// panicExit.
        /// </summary>
        private static List<Markers> GenerateMarkerlist( List<LiveEditLEXMLscene> scenes ) {
            #region Create the sharable markerlist

            try
            {
                List<Markers> markerList = new List<Markers>();

                // The offset stays 0 unless the saved setting asks for the scene's regen-offset.
                double regionOffset = 0;

                foreach ( LiveEditLEXMLscene scene in scenes ) {
                    // The setting holds the scene's 0-based index as stored by the dialog, and
                    // every other scene is skipped.
                    if ( !(scene.index == DrateLor.Properties.Settings.Default.liveeditLEXMLscene) )
                    {
                        continue;
                    }


                    if ( DrateLor.Properties.Settings.Default.liveeditLEXMLapplyOffsetRegion )
                    {
                        regionOffset = scene.regenOffset;
                    }
                   
                    foreach ( LiveEditLEXMLtrack track in scene.tracks) {
                        if ( !(track.index == DrateLor.Properties.Settings.Default.liveeditLEXMLtrack) )
                        {
                            continue;
                        }

                        foreach ( LiveEditLEXMLcue cue in track.cues)
                        {
                            // With a cue start of 1200 ms and a regen-offset of 5000 applied, 6200
                            // ms is converted at 100 frames per second.
                            double[] timecode = Reaper_to_AE.timecode.MillisecondToTimecode( cue.markerTimeStart + regionOffset , 100 ); //Convert from ms directly to tc

                            Markers tmpMarker = new Markers
                            {
                                markerID = cue.index.ToString(),
                                cueNumber = cue.index,
                                markerName = cue.markerName ,
                                timecodeStart = timecode
                            };

                            markerList.Add( tmpMarker );
                        }

                    }

                }

                // An empty list falls through to the null return below, the same as when no scene
                // or track matched.
                if ( markerList.Count > 0 ) {
                    return markerList;
                }
            }
            catch ( Exception ex )
            {
                panicExit.WithMessage( "LiveEdit LEXML Import - Error generating the standardized list of markers" , 54 , ex.ToString() , true );
            }

            Debug.WriteLine( "LiveEdit LEXML Import > GenerateMarkerList - Returning NULL!" );
            return null;
            


            #endregion
        }
        /// <summary>
        /// Returns the text between attribute=" and the next double quote. For example, with
        /// attribute "start" on the line &lt;cue id="7" start="1200"&gt;, it returns "1200".
        /// </summary>
        private static String ExtractAttribute( String sourceString , String attribute )
        {

            // The check matches the name anywhere in the line, not only as an attribute. A name
            // that does not appear at all gives "".
            if ( sourceString.Contains( attribute ) ) {

                try {
                    string startString = attribute + "=\"";

                    String startReturn = sourceString.Substring(sourceString.IndexOf(startString) + startString.Length);

                    try
                    {
                        // With no closing quote, IndexOf gives -1 and Substring throws; the inner
                        // catch turns that into "".
                        int end = startReturn.IndexOf( '"' );
                        startReturn = startReturn.Substring( 0 , end );
                    }
                    catch
                    {
                        startReturn = "";
                    }

                    return startReturn;
                }
                catch ( Exception )
                {
                    panicExit.WithMessage( "LiveEdit LEXML Import - Error reading XML node attribute" , 51 , sourceString , true );
                    return null;
                }
            }
            else {
                String errorString = "Searched for attribute: " + attribute + " in string: " + sourceString;
                return "";
            }

        }
    }
}
