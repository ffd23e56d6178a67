/*
 * Writes a WATCHOUT cue text file by placing generated cue blocks between a start template and an
 * end template. The templates are read from the application's Codebase/Watchout folder. The first
 * block is an opening cue at time zero named after the project, followed by one ControlCue per
 * marker. Cue times come from Watchout.timeconverter as "h:m:s.hh", with leading zero parts left
 * out. Every block except the final one ends with "},", which makes a comma-separated list between
 * the templates.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Reaper_to_AE;

namespace Watchout
{
    class master
    {
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName)
        {
            Console.WriteLine("");
            Console.WriteLine("WATCHOUT Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-05-20");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string folder = Path.Combine(outputFolder, "Watchout");
            string path = Path.Combine(folder, projectName + ".txt");

            // Check if folder exists; if not, create it

            fileManager.CreateDirectory(folder);

            // Create new File

            Console.WriteLine("Output file: " + path);
            Console.WriteLine("");

            // The templates are found under the application's base directory, so they must be
            // present beside the executable for the output to be complete.
            fileManager.CreateEmpty(path);

            // Fill the document

            fileManager.ExportInternalFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Codebase", "Watchout", "template-start.txt"), path);

            // All-zero hours, minutes, seconds and frames put the opening cue at the start of the
            // timeline.
            double[] default_wo_tc_value = new double[] { 0, 0, 0, 0, 30 };
            // The opening cue uses the project name as its name and sets isFirst, which selects
            // the block that opens with a bare "{".
            AddCue(timeconverter.TimestampGenerator(default_wo_tc_value), projectName, cueDataList.Count == 0, true, path);

            // Only the final marker gets isLast, which closes its block with "}" instead of "},".
            // With an empty list, the opening cue is the only cue written, and it is the last.
            for (int i = 0; i < cueDataList.Count; i++)
            {
                bool isLast = false;
                if (i == cueDataList.Count - 1)
                {
                    isLast = true;
                }

                // Marker times go through Watchout.timeconverter, so frames are written as
                // two-digit hundredths of a second after the dot.
                AddCue(timeconverter.TimestampGenerator(cueDataList[i].timecodeStart), cueDataList[i].markerName, isLast, false, path);
            }

            // The end template follows the last cue block, so every AddCue call must finish before
            // this line.
            fileManager.ExportInternalFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Codebase", "Watchout", "template-end.txt"), path);
        }

        /// <summary>
        /// Writes one cue block. isFirst is checked before isLast, so a call with both set writes
        /// the opening form, closed without a comma. Every cue gets a 0.001 duration and run set
        /// to true.
        /// </summary>
        public static void AddCue(string timestamp, string name, bool isLast, bool isFirst, string path)
        {
            // All three branches write the same fourteen field lines. They differ only in the
            // opening line, a bare "{" here and "ControlCue {" elsewhere, and in whether the
            // closing brace ends with a comma.
            if (isFirst)
            {
                fileManager.AppendLine(path, "{");
                fileManager.AppendLine(path, "{ " + timestamp + ", 0.001 }, // mTime MStart MDuration");
                fileManager.AppendLine(path, "0, // mCueID");
                fileManager.AppendLine(path, "\"" + name + "\", // mName");
                fileManager.AppendLine(path, "false, // mNamedTarget");
                fileManager.AppendLine(path, "0, // mTarget");
                fileManager.AppendLine(path, "\"\", // mTargetName");
                fileManager.AppendLine(path, "false, // mStop");
                fileManager.AppendLine(path, "false, // mJump");
                fileManager.AppendLine(path, "false, // mToCue");
                fileManager.AppendLine(path, "false, // mReverse");
                fileManager.AppendLine(path, "true, // mRun");
                fileManager.AppendLine(path, "0.0, // mJumpTime");
                fileManager.AppendLine(path, "0.0, // mRestartDelay");
                fileManager.AppendLine(path, "\"\" // mJumpCue");
                fileManager.AppendLine(path, isLast ? "}" : "},");
            }
            else if (isLast) {
                fileManager.AppendLine(path, "ControlCue {");
                fileManager.AppendLine(path, "{ " + timestamp + ", 0.001 }, // mTime MStart MDuration");
                fileManager.AppendLine(path, "0, // mCueID");
                fileManager.AppendLine(path, "\"" + name + "\", // mName");
                fileManager.AppendLine(path, "false, // mNamedTarget");
                fileManager.AppendLine(path, "0, // mTarget");
                fileManager.AppendLine(path, "\"\", // mTargetName");
                fileManager.AppendLine(path, "false, // mStop");
                fileManager.AppendLine(path, "false, // mJump");
                fileManager.AppendLine(path, "false, // mToCue");
                fileManager.AppendLine(path, "false, // mReverse");
                fileManager.AppendLine(path, "true, // mRun");
                fileManager.AppendLine(path, "0.0, // mJumpTime");
                fileManager.AppendLine(path, "0.0, // mRestartDelay");
                fileManager.AppendLine(path, "\"\" // mJumpCue");
                fileManager.AppendLine(path, "}");
            }
            else // not first and not last
            {
                fileManager.AppendLine(path, "ControlCue {");
                fileManager.AppendLine(path, "{ " + timestamp + ", 0.001 }, // mTime MStart MDuration");
                fileManager.AppendLine(path, "0, // mCueID");
                fileManager.AppendLine(path, "\"" + name + "\", // mName");
                fileManager.AppendLine(path, "false, // mNamedTarget");
                fileManager.AppendLine(path, "0, // mTarget");
                fileManager.AppendLine(path, "\"\", // mTargetName");
                fileManager.AppendLine(path, "false, // mStop");
                fileManager.AppendLine(path, "false, // mJump");
                fileManager.AppendLine(path, "false, // mToCue");
                fileManager.AppendLine(path, "false, // mReverse");
                fileManager.AppendLine(path, "true, // mRun");
                fileManager.AppendLine(path, "0.0, // mJumpTime");
                fileManager.AppendLine(path, "0.0, // mRestartDelay");
                fileManager.AppendLine(path, "\"\" // mJumpCue");
                // A middle block ends with "}," because another block always follows it.
                fileManager.AppendLine(path, "},");
            }
        }
    }
}
