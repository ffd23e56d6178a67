/*
 * Exports a marker list to grandMA2 as a macro XML file and, unless sequence-only mode is set, a
 * timecode XML file, both in an MA2 subfolder. Export first cleans the project and marker names
 * and reads its settings from the '#'-separated moduleData string. It then writes macro lines that
 * set variables, create pages, store, label and trigger each cue, colour it if needed, and assign
 * the sequence to an executor. In full mode it also writes one Goto event per marker, timed in 30
 * fps frames.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Reaper_to_AE;

namespace MA2
{
    class master
    {
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData)
        {
            Console.WriteLine ("");
            Console.WriteLine("grandMA2 Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.6");
            Console.WriteLine("Date: 2022-10-15");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            // Create the file

            projectName = stringCheck.illegalCharacters(projectName);
            // The names are cleaned on the caller's own Markers objects, so the cleaned names also
            // reach the timecode file below.
            foreach (Markers cue in cueDataList)
            {
                cue.markerName = stringCheck.illegalCharacters(cue.markerName);
            }

            // This is false when the ninth field is missing or not a number. When it is true, the
            // drive selection, the timecode import and the whole timecode file are skipped.
            bool sequence_only = moduleDataHandler.getSequenceOnly(moduleData);

            string macroFolder = Path.Combine(outputFolder, "MA2");
            string macroFilePath = Path.Combine(macroFolder, projectName + @"-macro.xml");
            string timecodeFilePath = Path.Combine(macroFolder, projectName + @"-timecode.xml");

            fileManager.CreateDirectory(macroFolder);

            Console.WriteLine("Output folder: " + macroFolder);
            Console.WriteLine("");

            // These parse fields 0 to 3 with no fallback, so a short or non-numeric settings
            // string throws here.
            int seq_number = moduleDataHandler.getSequenceNumber(moduleData);
            int exec_page = moduleDataHandler.getExecPage(moduleData);
            int exec_number = moduleDataHandler.getExecNumber(moduleData);
            int timecodePoolItem = moduleDataHandler.getTimecodePoolItem(moduleData);


            //=========================================== START CREATING MACRO FILE ======================================
            fileManager.CreateEmpty(macroFilePath);

            macro.createNewMacro(macroFilePath, projectName);

            // Each line takes the current index and is followed by an increment, so the Macroline
            // indexes run from 0 without gaps.
            int macroLineIndex = 0;

            // Select Drive

            if (!sequence_only)
            {
                macro.addMacroLine(macroFilePath, macroLineIndex, "SetVar $SelectedDrive = (\"Select Drive (1 = onPC, 4 = Console))\")");
                macroLineIndex++;

                macro.addMacroLine(macroFilePath, macroLineIndex, "SelectDrive $SelectedDrive");
                macroLineIndex++;
            }

            // Set Vars

            macro.addMacroLine(macroFilePath, macroLineIndex, "SetVar $song_name = " + projectName);
            macroLineIndex++;

            // Later lines refer to $song_name, $seq_nr, $exec_page and $exec_number instead of the
            // numbers, so these SetVar lines must come before them.
            macro.addMacroLine(macroFilePath, macroLineIndex, "SetVar $seq_nr = " + seq_number);
            macroLineIndex++;

            macro.addMacroLine(macroFilePath, macroLineIndex, "SetVar $exec_page = " + exec_page);
            macroLineIndex++;

            macro.addMacroLine(macroFilePath, macroLineIndex, "SetVar $exec_number = " + exec_number);
            macroLineIndex++;

            // ClearAll

            macro.addMacroLine(macroFilePath, macroLineIndex, "ClearAll");
            macroLineIndex++;

            // Create Pages

            int pageNumberLoop = 1;
            // Writes one Page line for each page from 1 up to exec_page. For example, 3 gives
            // "Page 1.1", "Page 1.2" and "Page 1.3". A value of zero or less writes none.
            for (int i = exec_page; i > 0; i--)
            {
                macro.addMacroLine(macroFilePath, macroLineIndex, "Page 1." + pageNumberLoop);
                macroLineIndex++;
                pageNumberLoop++;
            }

            // Fill the Sequence

            for (int i = 0; i < cueDataList.Count; i++)
            {

                // A blank or single-space name becomes "Cue" plus the cue number, for example "Cue
                // 4". The new name is stored back in the list, so the timecode events use it too.
                if (cueDataList[i].markerName == "" || cueDataList[i].markerName == " ")
                {
                    cueDataList[i].markerName = @"Cue " + cueDataList[i].cueNumber;
                }

                macro.addMacroLine(macroFilePath, macroLineIndex, "Store Cue " + cueDataList[i].cueNumber + " Sequence $seq_nr /nc");
                macroLineIndex++;

                // The label is wrapped in &quot; entities because the command text sits inside an
                // XML element.
                macro.addMacroLine(macroFilePath, macroLineIndex, "Label Cue " + cueDataList[i].cueNumber + " Sequence $seq_nr &quot;" + cueDataList[i].markerName + @"&quot;");
                macroLineIndex++;

                // The trigger time has the settings offset applied and shows frames as hundredths,
                // for example "0H1M5.50S".
                macro.addMacroLine(macroFilePath, macroLineIndex, "Assign Cue " + cueDataList[i].cueNumber + " Sequence $seq_nr /trig=timecode /trigtime=" + getTimecodeStampSequenceOnlyMode(cueDataList[i].timecodeStart, moduleData));
                macroLineIndex++;

                // Only coloured markers get an Appearance line. getMAcolors runs once per channel
                // and parses the same hex string each time.
                if (cueDataList[i].isColored)
                {
                    int r = color.getMAcolors(cueDataList[i].hexColor)[0];
                    int g = color.getMAcolors(cueDataList[i].hexColor)[1];
                    int b = color.getMAcolors(cueDataList[i].hexColor)[2];

                    macro.addMacroLine(macroFilePath, macroLineIndex, "Appearance Cue " + cueDataList[i].cueNumber + " Sequence $seq_nr /r=" + r + " /g=" + g + " /b=" + b);
                    macroLineIndex++;
                }
            }

            // Label Sequence

            macro.addMacroLine(macroFilePath, macroLineIndex, @"Label Sequence $seq_nr $song_name");
            macroLineIndex++;

            // Assign Sequence

            macro.addMacroLine(macroFilePath, macroLineIndex, @"Assign Sequence $seq_nr At Executor $exec_page . $exec_number");
            macroLineIndex++;

            // Import Timecode and Load

            if (!sequence_only)
            {
                // The timecode file is named without its extension here and is imported into the
                // configured pool item. This matches the file written below.
                macro.addMacroLine(macroFilePath, macroLineIndex, "Import \"" + projectName + "-timecode\"  At Timecode " + timecodePoolItem);
                macroLineIndex++;
                macro.addMacroLine(macroFilePath, macroLineIndex, @"Label Timecode " + timecodePoolItem + " \"" + projectName + "\"");
                macroLineIndex++;
            }

            // Close the Macro

            macro.closeMacro(macroFilePath, projectName);
            //=========================================== END CREATING MACRO FILE ======================================





            //=========================================== START CREATING TIMECODE FILE ======================================
            if (!sequence_only)
            {

                fileManager.CreateEmpty(timecodeFilePath);

                timecodeItem.createNewTimecode(timecodeFilePath, projectName, moduleData, getTimecodeLength(cueDataList));

                // Event indexes start at 0 and steps start at 1, so marker i triggers step i+1 of
                // the sequence whatever its cueNumber is.
                int timecodeIndex = 0;
                int stepIndex = 1;
                for (int i = 0; i < cueDataList.Count; i++)
                {
                    timecodeItem.addEvent(timecodeFilePath, timecodeIndex, stepIndex, cueDataList[i].markerName, cueDataList[i].cueNumber, moduleDataHandler.getSequenceNumber(moduleData), timeconverter.TimestampGenerator(cueDataList[i].timecodeStart));
                    timecodeIndex++;
                    stepIndex++;
                }

                timecodeItem.closeTimecode(timecodeFilePath, moduleData);
            }
            //========================================== END CREATING TIMECODE FILE =====================================
        }

        /// <summary>
        /// Adds a tail after the last marker in list order. If its seconds are under 48, ten
        /// seconds are added; otherwise the time moves to the next minute at second 5. For example,
        /// 0:2:30 becomes 0:2:40 and 0:2:50 becomes 0:3:05. The result is returned as a 30 fps
        /// frame-count string.
        /// </summary>
        public static string getTimecodeLength(List<Markers> cueDataList)
        {
            try {
                int last = cueDataList.Count - 1;
                Console.WriteLine("ListLength = " + last);
                Console.WriteLine("TC BEFORE: " + cueDataList[last].timecodeStart[0] + "." + cueDataList[last].timecodeStart[1] + "." + cueDataList[last].timecodeStart[2] + "." + cueDataList[last].timecodeStart[3]);
                double[] lastTimestamp = new double[] { cueDataList[last].timecodeStart[0], cueDataList[last].timecodeStart[1], cueDataList[last].timecodeStart[2], cueDataList[last].timecodeStart[3], cueDataList[last].timecodeStart[4] };

                if (lastTimestamp[2] < 48)
                {
                    lastTimestamp[2] = lastTimestamp[2] + 10;
                }
                else
                {
                    lastTimestamp[1] = lastTimestamp[1] + 1;
                    lastTimestamp[2] = 5;
                }

                string totalTimestamp = timeconverter.TimestampGenerator(lastTimestamp);
                return totalTimestamp;
            }
            catch (Exception ex) {
                // An empty list makes index -1 fail and ends up here. "0" is returned only if
                // panicExit returns.
                panicExit.WithMessage("Error calculating total length of timecode show", 27, ex.ToString(), true);
                return "0";
            }
        }

        /// <summary>
        /// Builds the offset from settings fields 4 to 6 with zero frames and copies the fifth
        /// element from the source. The offset is applied through timecode.Offset, and the result
        /// is converted at 100 so the frames read as hundredths.
        /// </summary>
        public static string getTimecodeStampSequenceOnlyMode(double[] sourceTC, string moduleData)
        {
            double[] offset = new double[5];
            offset[4] = sourceTC[4];
            offset[0] = Convert.ToDouble(moduleDataHandler.getOffsetHour(moduleData));
            offset[1] = Convert.ToDouble(moduleDataHandler.getOffsetMinute(moduleData));
            offset[2] = Convert.ToDouble(moduleDataHandler.getOffsetSecond(moduleData));
            offset[3] = 0;

            double[] finalTimecode = timecode.Offset(sourceTC, offset, false);
            finalTimecode = timecode.Converter(finalTimecode, 100);

            string frameFinal = finalTimecode[3].ToString();

            // Frames under 10 get a leading zero, so 4 hundredths prints as "5.04" and not "5.4".
            if (finalTimecode[3] < 10) { frameFinal = "0" + finalTimecode[3]; }

            string totalTimecode = finalTimecode[0] + "H" + finalTimecode[1] + "M" + finalTimecode[2] + "." + frameFinal + "S";

            return totalTimecode;
        }
    }
}
