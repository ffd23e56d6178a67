/*
 * Reads a grandMA2 timecode XML export as plain text lines and turns the events of one chosen
 * track into a list of Markers. It works in two passes over the file, each with its own
 * StreamReader. The first pass pairs each "<Track index" line with the next "Object name" line to
 * build a track list. When there is more than one track, the MA2importpopup dialog is shown, using
 * the ma2importpopup setting both ways. The second pass reads events only inside sub-track 0 of
 * the chosen track, and convertMAtimecode converts their times.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DrateLor.Codebase.IMPORT.MA2;
using DrateLor.Properties;
using Reaper_to_AE;

namespace MA2Import {
    class MA2Importer {

        /// <summary>
        /// Splits the '£'-joined track list back into entries; the trailing '£' leaves an empty
        /// last element.
        /// </summary>
        public static List<String> splitPopup(string longString) {
            List<string> longList = longString.Split('£').ToList();
            return longList;
        }

        public static List<Markers> import(string sourceXML) {
            Console.WriteLine("TRYING TO IMPORT WITH MA2: " + sourceXML);
            string s;
            string trackID = String.Empty;
            List<Markers> cueDataList = new List<Markers>();
            List<String> popupList = new List<String>();
            string selectedTrackNumber = "0";


            // Separate readers let the second pass reread the file from the top; both are closed
            // together after the second loop.
            StreamReader file = new StreamReader(sourceXML);
            StreamReader file0 = new StreamReader(sourceXML);

            bool searchingForTracks = false;
            String trackNumber = "0";
            while ((s = file.ReadLine()) != null) {
                // Records the index attribute, for example "2" from <Track index="2">, and arms
                // searchingForTracks so the next name line is paired with it.
                if (s.Contains("<Track index")) {
                    String tempTrackNumber = "0";
                    try {
                        String track__tag = "<Track index=\"";
                        tempTrackNumber = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = tempTrackNumber;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) tempTrackNumber = inputStr.Substring(0, index);
                        String lastTrackNumberChar = tempTrackNumber.Substring(tempTrackNumber.Length - 1);
                        searchingForTracks = true;
                        trackNumber = tempTrackNumber;
                    }
                    catch {
                        panicExit.WithMessage("MA2 Import - Error reading track ID", 38, s, true);
                    }

                }
                // Only the first "Object name" line after a track index is used, since
                // searchingForTracks is cleared once an entry is added. Object lines with no track
                // index before them are ignored.
                if (s.Contains("Object name") && searchingForTracks) {
                    String trackName = "Unknown Trackname";
                    try {
                        String track__tag = "<Object name=\"";
                        trackName = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = trackName;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) trackName = inputStr.Substring(0, index);
                        String lastTrackNumberChar = trackName.Substring(trackName.Length - 1);
                        popupList.Add(trackNumber + "$" + trackName);
                        Console.WriteLine("New track found: " + trackNumber + " - " + trackName);
                        searchingForTracks = false;
                    }
                    catch {
                        panicExit.WithMessage("MA2 Import - Error reading track name", 39, s, true);
                    }
                }
            }

            Console.WriteLine("TOTAL AMMOUNT OF TRACKS FOUND: " + popupList.Count);
            // The dialog only appears for two or more tracks. With one or none, track "0" is used
            // without asking.
            if (popupList.Count > 1) {
                string popupOut = "";
                foreach (String a in popupList) {
                    popupOut = popupOut + a.ToString() + "£";
                }
                Settings.Default.ma2importpopup = popupOut;
                Settings.Default.Save();
                MA2importpopup form = new MA2importpopup();
                form.ShowDialog();
                Console.WriteLine("Popup returned: " + Settings.Default.ma2importpopup);
                selectedTrackNumber = Settings.Default.ma2importpopup;
            }
            else {
                Console.WriteLine("Skipping popup...");
                // Falls back to index 0 both when there is a single track and when none were
                // found.
                selectedTrackNumber = "0";
            }

            bool inCorrectTrack = false;
            bool inCorrectSubTrack = false;
            int cueCounter = 0;
            bool inCorrectEvent = false;
            string eventTime = "0";
            string cueName = "Unknown Cuename";
            // Second pass: events count only while inside the selected track and inside its
            // sub-track 0.
            while ((s = file0.ReadLine()) != null) {
                if (inCorrectTrack && inCorrectSubTrack) {
                    // Remembers this event's time and arms inCorrectEvent; the cue name is
                    // expected on a later "<Cue name=" line.
                    if (s.Contains("<Event index=\"")) {
                        inCorrectEvent = true;
                        String track__tag = "time=\"";
                        eventTime = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = eventTime;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) eventTime = inputStr.Substring(0, index);
                        String lastTrackNumberChar = eventTime.Substring(eventTime.Length - 1);
                    }

                    // Each armed event gives at most one marker, because inCorrectEvent is cleared
                    // once its cue name is read. A second Cue line before the next Event is
                    // skipped.
                    if (s.Contains("<Cue name=\"") && inCorrectEvent) {
                        String track__tag = "name=\"";
                        cueName = s.Substring(s.IndexOf(track__tag) + track__tag.Length);
                        string inputStr = cueName;
                        int index = inputStr.IndexOf("\"");
                        if (index > 0) cueName = inputStr.Substring(0, index);
                        String lastTrackNumberChar = cueName.Substring(cueName.Length - 1);

                        // Pairs this cue name with the time of the most recent Event line.
                        double[] ma2Start = convertMAtimecode(eventTime);

                        inCorrectEvent = false;

                        cueDataList.Add(new Markers());

                        // Markers are only appended here, so cueCounter is always the new marker's
                        // index. cueNumber is that index plus 1.
                        cueDataList[cueCounter].markerID = cueCounter.ToString();
                        cueDataList[cueCounter].markerName = stringCheck.illegalCharacters(cueName);
                        cueDataList[cueCounter].timecodeStart = ma2Start;
                        cueDataList[cueCounter].cueNumber = cueCounter + 1;
                        cueDataList[cueCounter].isColored = false;

                        cueCounter++;
                    }
                }
                // Tag checks come after the event handling, so the opening lines themselves are
                // never parsed as events.
                if (s.Contains("<Track index=\"" + selectedTrackNumber + "\"")) {
                    Console.WriteLine("FOUND START TAG OF TRACK " + selectedTrackNumber);
                    inCorrectTrack = true;
                }
                if (s.Contains("</Track>") && inCorrectTrack) {
                    Console.WriteLine("FOUND CLOSING TAG OF TRACK");
                    inCorrectTrack = false;
                }
                // Only sub-track 0 is read. Its flag is cleared by the next "</SubTrack>", so
                // other sub-tracks of the same track are ignored.
                if (s.Contains("<SubTrack index=\"0\">") && inCorrectTrack) {
                    Console.WriteLine("FOUND START TAG OF SUBTRACK 0");
                    inCorrectSubTrack = true;
                }
                if (s.Contains("</SubTrack>") && inCorrectSubTrack) {
                    Console.WriteLine("FOUND CLOSING TAG OF SUBTRACK");
                    inCorrectSubTrack = false;
                }
            }
            try {
                file.Close();
                file0.Close();
            }
            catch {
                panicExit.WithMessage("MA2 Import - Can not close file", 40, sourceXML, false);
            }

            Console.WriteLine("IMPORT RETURN LIST WITH LENGTH OF: " + cueDataList.Count());
            // An empty result still calls panicExit with code 41 before returning the empty list.
            if (cueDataList.Count() > 0) {
                return cueDataList;
            }
            else {
                panicExit.WithMessage("Generated list has a length less than 1", 41, cueDataList.Count().ToString(), true);
                return cueDataList;
            }
        }

        /// <summary>
        /// Treats the MA2 time as a frame count at 30 per second. It returns {hours, minutes,
        /// seconds, hundredths, 100}, where the last element marks the hundredths scale of the
        /// fourth field.
        /// </summary>
        private static double[] convertMAtimecode(string ma2Timecode) {
            double timecodeIn = 0;
            double[] timecodeOut = new double[] { 0, 0, 0, 0, 100 };
            double framerateRating = 30;

            try {
                // Drops everything from the first dot on, so "5595.7" is parsed as 5595 and the
                // fraction is lost.
                if (ma2Timecode.Contains(".")) {
                    Console.WriteLine("");
                    Console.WriteLine("MA2 TC contains decimals.");
                    Console.WriteLine("Before: " + ma2Timecode);
                    ma2Timecode = ma2Timecode.Substring(0, ma2Timecode.IndexOf("."));
                    Console.WriteLine("After: " + ma2Timecode);
                    Console.WriteLine("");
                }

                timecodeIn = Double.Parse(ma2Timecode);
                try {
                    timecodeOut[4] = 100;
                }
                catch {
                    panicExit.WithMessage("MA2Import.cs - Error embedding framerate into timecode array.", 42, ma2Timecode, true);
                }
                // Repeated subtraction carries whole hours (108000 frames), minutes (1800) and
                // seconds (30). For 5595 this gives 3 minutes and 6 seconds, with 15 frames left
                // over.
                while (timecodeIn >= framerateRating * 3600) {
                    timecodeIn = timecodeIn - framerateRating * 3600;
                    timecodeOut[0] = timecodeOut[0] + 1;
                }
                while (timecodeIn >= framerateRating * 60) {
                    timecodeIn = timecodeIn - framerateRating * 60;
                    timecodeOut[1] = timecodeOut[1] + 1;
                }
                while (timecodeIn >= framerateRating) {
                    timecodeIn = timecodeIn - framerateRating;
                    timecodeOut[2] = timecodeOut[2] + 1;
                }
                // Each frame is 0.3 hundredths, so 15 leftover frames become 50, and 5595 ends up
                // as {0, 3, 6, 50, 100}.
                double framecorrector = (framerateRating / 100);
                double framecalc = (timecodeIn / framecorrector);

                framecalc = Math.Round(framecalc);

                // Rounding a remainder just under 30 frames can reach 100, so the value is held in
                // 0–99. A negative input skips the loops and ends at 0.
                if (framecalc < 0) { framecalc = 0; }
                if (framecalc > 99) { framecalc = 99; }

                timecodeOut[3] = framecalc;
            }
            catch {
                panicExit.WithMessage("Error converting MA2 Timecode to ReaMarker Timecode", 43, ma2Timecode, true);
            }
            return timecodeOut;
        }
    }
}
