using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using Reaper_to_AE;
using static Reaper_to_AE.fileManager;

namespace Blender
{
    class master
    {

        /// <summary>
        /// Writes a Python script to outputFolder\Blender\projectName.py that sets the scene frame
        /// rate and range and adds one timeline marker per cue.
        /// </summary>
        public static void Export(List<Reaper_to_AE.Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate)
        {

            Console.WriteLine("");
            Console.WriteLine("Blender 2.8 Output Module");
            Console.WriteLine("Written by: Jonas Berg");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-05-20");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string localOutputFolder = Path.Combine(outputFolder, "Blender");
            string outputFile = Path.Combine(localOutputFolder, projectName + ".py");

            // Write output
            fileManager.CreateDirectory(localOutputFolder);                 // Create local output folder /Blender inside set directory
            Console.WriteLine("Output file: " + outputFile);
            Console.WriteLine("");
            fileManager.CreateEmpty(outputFile);                            // Create new empty file

            // Create Header
            fileManager.AppendLine(outputFile, "import bpy");
            fileManager.AppendLine(outputFile, "scene = bpy.context.scene");
            // The rate is written with a dot whatever the culture, as Python reads it.
            fileManager.AppendLine(outputFile, "bpy.context.scene.render.fps = " + targetFramerate.ToString(CultureInfo.InvariantCulture));
            fileManager.AppendLine(outputFile, "scene.frame_start = 0");
            // The end frame is taken from the last list entry, or 0 when the list is empty.
            fileManager.AppendLine(outputFile, "scene.frame_end = " + timecode.getTimecodeLength(cueDataList, targetFramerate));

            // Write data
            for (int i = 0; i < cueDataList.Count; i++)
            {
                // Unlike the HOG4 module, no offset is applied here; start times are only
                // converted to the target rate.
                double[] offsetTimecode = Reaper_to_AE.timecode.Converter(cueDataList[i].timecodeStart, targetFramerate);
                double AbsolutePos = Reaper_to_AE.timecode.GetAbsoluteFrame(offsetTimecode);
                // The marker name is escaped because it is written inside a single quoted Python
                // string literal.
                fileManager.AppendLine(outputFile, "scene.timeline_markers.new('" + EscapeQuotes(cueDataList[i].markerName) + "', frame=" + (AbsolutePos).ToString() + ")");
            }

        }

        /// <summary>
        /// Returns null unchanged; backslashes are doubled before quotes are escaped so that the
        /// added backslashes are not doubled again.
        /// </summary>
        private static string EscapeQuotes(string text)
        {
            // Make the name safe inside a single quoted Python string
            if (text == null)
            {
                return text;
            }

            return text.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
