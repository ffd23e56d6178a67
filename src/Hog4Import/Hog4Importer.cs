/*
 * Reads a HOG4 XML export as plain text lines and turns the cues of one chosen cuelist into a list
 * of Markers. The file is read twice, each time from the start by its own StreamReader. The first
 * pass collects every cuelist's number and name and hands them to the HOG4importpopup dialog
 * through the HOG4importpopup setting. The same setting then carries the chosen cuelist number
 * back. The second pass reads only the cues inside that cuelist and converts their time attributes
 * with convertHOGtimecode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DrateLor.Codebase.IMPORT.HOG4;
using DrateLor.Properties;
using Reaper_to_AE;

namespace Hog4Import {
    class Hog4Importer {
        /// <summary>
        /// Splits the '£'-joined list stored by import back into entries. Because import ends every
        /// entry with '£', the last element returned is an empty string.
        /// </summary>
        public static List<String> splitPopup(string longString) {
            List<string> longList = longString.Split('£').ToList();
            return longList;
        }

        public static List<Markers> import(string sourceXML) {
            Console.WriteLine("TRYING TO IMPORT WITH HOG4: " + sourceXML);
            string s;

            String trackID = String.Empty;
            int trackIndex = 0;
            List<Markers> cueDataList = new List<Markers>();
            List<String> popupList = new List<String>();
            string selectedTrackNumber = "0";


            // Two independent readers let the second pass start again at the top of the file
            // without seeking; both stay open until the closing step after the second loop.
            StreamReader file = new StreamReader(sourceXML);
            StreamReader file0 = new StreamReader(sourceXML);
            bool searchingForTracks = false;
            String trackNumber = "0";
            // First pass: every line containing "<Cuelist" yields one popup entry, built from its
            // number and name attributes.
            while ((s = file.ReadLine()) != null) {
                if (s.Contains("<Cuelist")) {
                    String tempTrackNumber = "0";
                    String trackName;
                    try {
                        String track__tag = "<Cuelist number=\"";
                        // Takes the text after the opening quote of the number attribute and cuts
                        // it at the next quote, so a line like <Cuelist number="3" name="Intro">
                        // gives "3". Any exception here goes to panicExit with code 46.
                        tempTrackNumber = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = tempTrackNumber;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) tempTrackNumber = inputStr.Substring(0, index);
                        String lastTrackNumberChar = tempTrackNumber.Substring(tempTrackNumber.Length - 1);
                        searchingForTracks = true;
                        trackNumber = tempTrackNumber;
                    }
                    catch {
                        panicExit.WithMessage("HOG4 Import - Error reading list number", 46, s, true);
                    }
                    trackName = "Unknown Trackname";
                    try {
                        String track__tag = "name=\"";
                        trackName = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = trackName;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) trackName = inputStr.Substring(0, index);
                        String lastTrackNumberChar = trackName.Substring(trackName.Length - 1);
                        // An entry is "number$name", for example "3$Intro"; it uses the number
                        // parsed from this same line.
                        popupList.Add(trackNumber + "$" + trackName);
                        Console.WriteLine("New track found: " + trackNumber + " - " + trackName);
                        searchingForTracks = false;
                    }
                    catch {
                        panicExit.WithMessage("HOG4 Import - Error reading list name", 47, s, true);
                    }
                }
            }

            Console.WriteLine("TOTAL AMMOUNT OF TRACKS FOUND: " + popupList.Count);
            // The dialog is shown whenever at least one cuelist was found, even if there is only
            // one.
            if (popupList.Count > 0) {
                string popupOut = "";
                foreach (String a in popupList) {
                    // Joins the entries with a trailing '£' after each, for example
                    // "1$Main£3$Intro£".
                    popupOut = popupOut + a.ToString() + "£";
                }
                Settings.Default.HOG4importpopup = popupOut;
                Settings.Default.Save();
                HOG4importpopup form = new HOG4importpopup();
                form.ShowDialog();
                Console.WriteLine("Popup returned: " + Settings.Default.HOG4importpopup);
                // The dialog is expected to overwrite the same setting with the chosen cuelist
                // number, which the second pass matches against the number attribute.
                selectedTrackNumber = Settings.Default.HOG4importpopup;
            }
            else {
                Console.WriteLine("Skipping popup...");
                // With no cuelists found, the second pass looks for cuelist "0".
                selectedTrackNumber = "0";
            }


            bool inCorrectTrack = false;
            int cueCounter = 0;
            bool inCorrectEvent = false;
            string eventTime = "0";
            string cueName = "Unknown Cuename";
            // Second pass: inCorrectTrack is true from the line with the selected cuelist's
            // opening tag until the next "</Cuelist>".
            while ((s = file0.ReadLine()) != null) {
                if (inCorrectTrack) {
                    // The trailing space keeps "<Cuelist" lines from matching. The time attribute
                    // is read from the cue line itself.
                    if (s.Contains("<Cue ")) {
                        inCorrectEvent = true;
                        String track__tag = "time=\"";
                        eventTime = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = eventTime;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) eventTime = inputStr.Substring(0, index);
                        String lastTrackNumberChar = eventTime.Substring(eventTime.Length - 1);
                    }

                    // inCorrectEvent was just set on this same line, so every "<Cue " line gives
                    // exactly one marker, using its own time and its first name attribute.
                    if (s.Contains("<Cue ") && inCorrectEvent) {
                        String track__tag = "name=\"";
                        cueName = s.Substring(s.IndexOf(track__tag) + track__tag.Length);

                        string inputStr = cueName;
                        int index = inputStr.IndexOf("\"");
                        // An empty name has its closing quote at index 0.
                        if (index >= 0) cueName = inputStr.Substring(0, index);
                        String lastTrackNumberChar = cueName.Substring(Math.Max(cueName.Length - 1, 0));
                        // The frame rate comes from the reaperFPS setting; Int32.Parse throws if
                        // that setting is not a whole number.
                        double[] ma2Start = convertHOGtimecode(eventTime, Int32.Parse(Settings.Default.reaperFPS));
                        inCorrectEvent = false;

                        cueDataList.Add(new Markers());

                        // Markers are only added here, one at a time, so cueCounter always equals
                        // the index of the marker just added.
                        cueDataList[cueCounter].markerID = cueCounter.ToString();
                        cueDataList[cueCounter].markerName = stringCheck.illegalCharacters(cueName);
                        cueDataList[cueCounter].timecodeStart = ma2Start;
                        // Cue numbers start at 1 and follow file order, so a cuelist's third cue
                        // becomes cue 3 whatever its own number was.
                        cueDataList[cueCounter].cueNumber = cueCounter + 1;
                        cueDataList[cueCounter].isColored = false;

                        cueCounter++;
                    }
                }
                // The start and end tags are checked after the cue handling, so the opening
                // cuelist line itself is never read as a cue.
                if (s.Contains("<Cuelist number=\"" + selectedTrackNumber + "\"")) {
                    Console.WriteLine("FOUND START TAG OF TRACK " + selectedTrackNumber);
                    inCorrectTrack = true;
                }
                if (s.Contains("</Cuelist>") && inCorrectTrack) {
                    Console.WriteLine("FOUND CLOSING TAG OF TRACK");
                    inCorrectTrack = false;
                }
            }
            try {
                file.Close();
                file0.Close();
            }
            catch {
                panicExit.WithMessage("HOG4 Import - Can not close file", 48, sourceXML, false);
            }

            Console.WriteLine("IMPORT RETURN LIST WITH LENGTH OF: " + cueDataList.Count());
            // An empty result still goes through panicExit with code 49, and then the empty list
            // is returned.
            if (cueDataList.Count() > 0) {
                return cueDataList;
            }
            else {
                panicExit.WithMessage("Generated list has a length less than 1", 49, cueDataList.Count().ToString(), true);
                return cueDataList;
            }
        }

        /// <summary>
        /// Turns a HOG4 time of four fields into the marker array {hours, minutes, seconds, frames,
        /// sourceFramerate}. If parsing fails, the fields stay 0.
        /// </summary>
        private static double[] convertHOGtimecode(string ma2Timecode, int sourceFramerate) {
            // Dots become colons so that "00:01:02.15" splits into four fields, giving {0, 1, 2,
            // 15, fps}.
            ma2Timecode = ma2Timecode.Replace('.', ':');
            double timecodeIn = 0;
            double[] timecodeOut = new double[] { 0, 0, 0, 0, sourceFramerate };
            try {
                string[] splitTimecode = ma2Timecode.Split(':');
                // Any count other than four fields opens a help page and calls panicExit with code
                // 45, then parsing is still attempted.
                if (splitTimecode.Length != 4) {
                    Process.Start("https://www.markertool.example/api/permalink.php?linkName=app_crash_45");
                    panicExit.WithMessage("HOG4 Timecode Converter - Array is not correct length. Do ALL cues in the cuelist have TIMECODE as waittime?", 45, ma2Timecode, true);
                }
                timecodeOut[0] = Double.Parse(splitTimecode[0]);
                timecodeOut[1] = Double.Parse(splitTimecode[1]);
                timecodeOut[2] = Double.Parse(splitTimecode[2]);
                timecodeOut[3] = Double.Parse(splitTimecode[3]);
            }
            catch {
                panicExit.WithMessage("Error converting HOG4 Timecode to ReaMarker Timecode", 50, ma2Timecode, true);
            }
            return timecodeOut;
        }
    }
}
