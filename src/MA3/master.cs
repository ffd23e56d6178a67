/*
 * Writes a grandMA3 macro file and a timecode file for the marker list into an "MA3" subfolder.
 * Export reads the sequence, page and executor numbers from the '#'-separated moduleData. The
 * macro stores and labels one cue per marker, then labels the sequence and assigns it to the
 * executor. The timecode file fires Go+ on that sequence at each marker's start, and its duration
 * comes from getTimecodeLength.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Reaper_to_AE;

namespace MA3 {
    class master {
        /// <summary>
        /// Creates &lt;projectName&gt;-macro.xml and &lt;projectName&gt;-timecode.xml. Each is
        /// emptied first and then built by header, body and closing calls, which must run in that
        /// order.
        /// </summary>
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData) {
            Console.WriteLine("");
            Console.WriteLine("grandMA3 Output Module BETA");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 0.1");
            Console.WriteLine("Date: 2020-05-23");

            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string MAOutput = Path.Combine(outputFolder, "MA3");
            string MAMacroPath = Path.Combine(MAOutput, projectName + "-macro.xml");
            string MATimecodePath = Path.Combine(MAOutput, projectName + "-timecode.xml");

            fileManager.CreateDirectory(MAOutput);
            Console.WriteLine("Output folder: " + MAOutput);
            Console.WriteLine("");

            // moduleData is read as "sequence#page#executor#pool", so "12#1#201#5" targets
            // sequence 12 on executor 1.201.
            int seqNo = moduleDataHandler.getSequenceNumber(moduleData);
            int execPage = moduleDataHandler.getExecPage(moduleData);
            int execNo = moduleDataHandler.getExecNumber(moduleData);
            int timecodePoolItem = moduleDataHandler.getTimecodePoolItem(moduleData);

            fileManager.CreateEmpty(MAMacroPath);
            macro.createNewMacro(MAMacroPath, projectName);

            // Macro lines are numbered from 0 in write order. N markers give 2N+3 lines: ClearAll,
            // a Store and a Label per marker, then the sequence label and the assign.
            int line = 0;
            macro.addMacroLine(MAMacroPath, line, "ClearAll");
            line++;

            // Cues are stored under each marker's cueNumber. "/nc" is passed with every Store
            // command.
            for (int i = 0; i < cueDataList.Count; i++) {
                macro.addMacroLine(MAMacroPath, line, "Store Cue " + cueDataList[i].cueNumber + " Sequence " + seqNo + " /nc");
                line++;
                // &quot; is the XML entity for a double quote, because this text ends up inside
                // the XML macro file. Marker names are escaped for it too.
                macro.addMacroLine(MAMacroPath, line, "Label Sequence " + seqNo + " Cue " + cueDataList[i].cueNumber + " &quot;" + System.Security.SecurityElement.Escape(cueDataList[i].markerName) + "&quot;");
                line++;
            }

            macro.addMacroLine(MAMacroPath, line, "Label Sequence " + seqNo + " &quot;" + System.Security.SecurityElement.Escape(projectName) + "&quot;");
            line++;
            // Page and executor are joined with a dot, for example "Assign Sequence 12 At Page
            // 1.201".
            macro.addMacroLine(MAMacroPath, line, "Assign Sequence " + seqNo + " At Page " + execPage + "." + execNo);
            line++;
            macro.closeMacro(MAMacroPath, projectName);

            // Event index counts from 0 and step from 1, as in the MA2 timecode file.
            fileManager.CreateEmpty(MATimecodePath);
            // Each marker becomes one Go+ event at its start, converted to a 30 fps frame count by
            // TimestampGenerator.
            timecodeItem.createNewTimecode(MATimecodePath, projectName, moduleData, getTimecodeLength(cueDataList));
            for (int i = 0; i < cueDataList.Count; i++) {
                timecodeItem.addEvent(MATimecodePath, i, i + 1, cueDataList[i].markerName, cueDataList[i].cueNumber, seqNo, timeconverter.TimestampGenerator(cueDataList[i].timecodeStart), execPage, execNo);
            }
            timecodeItem.closeTimecode(MATimecodePath);
        }

        /// <summary>
        /// Returns the last marker's start plus about ten seconds, in 30 fps frames. For example,
        /// second 30 becomes 40, and 1:50 becomes 2:05. Minutes are not carried into hours. An
        /// empty list gives "0".
        /// </summary>
        public static string getTimecodeLength(List<Markers> cueDataList) {
            int listLength = cueDataList.Count - 1;
            if (listLength < 0) {
                return "0";
            }
            Console.WriteLine("TC BEFORE: " + cueDataList[listLength].timecodeStart[0] + "." + cueDataList[listLength].timecodeStart[1] + "." + cueDataList[listLength].timecodeStart[2] + "." + cueDataList[listLength].timecodeStart[3]);
            double[] longTimecode = cueDataList[listLength].timecodeStart;
            // Works on a copy so the extra seconds never change the last marker's stored start.
            double[] tcOutput = new double[] { longTimecode[0], longTimecode[1], longTimecode[2], longTimecode[3], longTimecode[4] };

            // For seconds below 48 it adds 10, so 47 becomes 57. From 48 on it moves to second 5
            // of the next minute, so 48 and 59 both end at that same point.
            if (tcOutput[2] < 48) {
                tcOutput[2] = tcOutput[2] + 10;
            }
            else {
                tcOutput[1] = tcOutput[1] + 1;
                tcOutput[2] = 5;
            }
            Console.WriteLine("TC AFTER: " + cueDataList[listLength].timecodeStart[0] + "." + cueDataList[listLength].timecodeStart[1] + "." + cueDataList[listLength].timecodeStart[2] + "." + cueDataList[listLength].timecodeStart[3]);

            string timecodeLength = timeconverter.TimestampGenerator(tcOutput);
            return timecodeLength;
        }
    }
}
