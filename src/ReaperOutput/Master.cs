/*
 * Writes the markers as a CSV file in a Reaper subfolder, following a "#,Name,Start,Color" header.
 * Each marker becomes a row with the ID "M" plus its 1-based position, its name, its start
 * converted to targetFramerate with no offset, and its colour. moduleData does not affect the
 * output.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Reaper_to_AE;

namespace ReaperOutput
{
    class master
    {
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate)
        {
            Console.WriteLine("");
            Console.WriteLine("Reaper Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-07-07");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string folder = Path.Combine(outputFolder, "Reaper");
            string path = Path.Combine(folder, projectName + ".csv");

            // Check if folder exists; if not, create it

            fileManager.CreateDirectory(folder);

            // Create new File

            Console.WriteLine("Output file: " + path);
            Console.WriteLine("");

            fileManager.CreateEmpty(path);

            // Fill the document

            Console.WriteLine("TARGET FPS REAPER " + targetFramerate);
            fileManager.AppendLine(path, "#,Name,Start,Color");

            for (int i = 0; i < cueDataList.Count; i++)
            {
                double[] tc = timecode.Converter(cueDataList[i].timecodeStart, targetFramerate);

                string Hour = tc[0].ToString();
                string Minute = tc[1].ToString();
                string Second = tc[2].ToString();
                string Frame = tc[3].ToString();

                // Minutes, seconds and frames are padded to two characters, but hours are not. For
                // example, 0, 2, 5, 7 becomes "0:02:05:07".
                if (Minute.Length < 2) { Minute = "0" + Minute; }
                if (Second.Length < 2) { Second = "0" + Second; }
                if (Frame.Length < 2) { Frame = "0" + Frame; }

                string timecodeString = Hour + ":" + Minute + ":" + Second + ":" + Frame;
                string colorCode = "";

                // A coloured marker adds its hex string after a comma. An uncoloured one adds a
                // bare comma, so every row still has four columns.
                if (cueDataList[i].isColored)
                {
                    colorCode = "," + cueDataList[i].hexColor;
                }
                else
                {
                    colorCode = ",";
                }

                string newLine = @"M" + (i + 1).ToString() + "," + cueDataList[i].markerName + "," + timecodeString + colorCode;
                fileManager.AppendLine(path, newLine);
            }
        }
    }
}
