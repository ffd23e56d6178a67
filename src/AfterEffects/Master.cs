/*
 * Writes the marker export for the AfterEffects target. It creates an AfterEffects subfolder under
 * the output folder and fills a script file there from the bundled aescript.txt. It then writes
 * one line per entry in cueDataList, joining the start time from timeconverter.TimestampGenerator,
 * the marker name and the color index from color.findColor with dollar signs, for example
 * 65.48$Intro$1. Lines go out in list order, and an empty list leaves the .aemark file empty.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace AfterEffects
{
    class master
    {
        public static void Export(List<Reaper_to_AE.Markers> cueDataList, string outputFolder, string projectName)
        {
            // INITIALIZER
            Console.WriteLine("");
            Console.WriteLine("AFTEREFFECTS Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-05-07");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            // Create output folder if not exist
            string folderpath = Path.Combine(outputFolder, "AfterEffects");
            string outputFile = Path.Combine(folderpath, projectName + ".aemark");
            string scriptFile = Path.Combine(folderpath, "ReaperImportScript.jsx");

            // Call the file exporter
            Reaper_to_AE.fileManager.CreateDirectory(folderpath);

            Console.WriteLine("Output file: " + outputFile);
            Console.WriteLine("");

            Reaper_to_AE.fileManager.CreateEmpty(scriptFile);
            Reaper_to_AE.fileManager.ExportInternalFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Codebase", "AfterEffects", "aescript.txt"), scriptFile);

            // GENERATING MARKERFILES

            // Create an empty file
            Reaper_to_AE.fileManager.CreateEmpty(outputFile);
            
            for (int i = 0; i < cueDataList.Count; i++)
            {
                // TimestampGenerator hands cueDataList[i].timecodeStart to timecode.Converter,
                // which rewrites that same array, so after this loop each marker's start array
                // holds a 100 fps frame and rate.
                string timestampMarker = timeconverter.TimestampGenerator(cueDataList[i].timecodeStart) + "$" + cueDataList[i].markerName + "$" + color.findColor(cueDataList[i].hexColor).ToString();
                Reaper_to_AE.fileManager.AppendLine(outputFile, timestampMarker);
            }
        }
    }
}
