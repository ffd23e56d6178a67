/*
 * Writes the markers as a CSV file in a MagicQ subfolder named after the project. After a fixed
 * "00:00:00.00,Start" row, each marker gets a row of its timecode and name. The timecode is the
 * marker time shifted by the offset from moduleData and converted to targetFramerate, formatted as
 * HH:MM:SS.FF.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Reaper_to_AE;

namespace MagicQ
{
    class master
    {
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate)
        {
            Console.WriteLine("");
            Console.WriteLine("ChamSys MagicQ Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-05-20");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string folder = Path.Combine(outputFolder, "MagicQ");
            string path = Path.Combine(folder, projectName + ".csv");

            // Check if folder exists; if not, create it

            fileManager.CreateDirectory(folder);

            // Create new File

            Console.WriteLine("Output file: " + path);
            Console.WriteLine("");

            fileManager.CreateEmpty(path);

            // Prepare module data in an array

            string[] data = moduleData.Split('#');
            // The first four '#' fields are parsed as the offset's hours, minutes, seconds and
            // frames. A missing or non-numeric field throws.
            double[] offset = { double.Parse(data[0]), double.Parse(data[1]), double.Parse(data[2]), double.Parse(data[3]) };

            // Fill the document

            Console.WriteLine("TARGET FPS MAGICQ " + targetFramerate);
            fileManager.AppendLine(path, "00:00:00.00,Start");

            for (int i = 0; i < cueDataList.Count; i++)
            {
                double[] tc_raw = timecode.Offset(cueDataList[i].timecodeStart, offset, false);
                tc_raw = timecode.Converter(tc_raw, targetFramerate);

                string Hour = tc_raw[0].ToString();
                // Each part below 10 gets a leading zero, so 1, 2, 3, 4 becomes "01:02:03.04".
                // Values of 100 or more keep all their digits.
                if (tc_raw[0] < 10) { Hour = "0" + Hour; }

                string Minute = tc_raw[1].ToString();
                if (tc_raw[1] < 10) { Minute = "0" + Minute; }

                string Second = tc_raw[2].ToString();
                if (tc_raw[2] < 10) { Second = "0" + Second; }

                string Frame = tc_raw[3].ToString();
                if (tc_raw[3] < 10) { Frame = "0" + Frame; }

                string fullTimecode = Hour + ":" + Minute + ":" + Second + "." + Frame;

                string newLine = fullTimecode + "," + cueDataList[i].markerName;
                fileManager.AppendLine(path, newLine);
            }
        }
    }
}
