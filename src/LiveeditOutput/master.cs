/*
 * Writes the marker list as LiveEdit files in a "LiveEdit" subfolder of the output folder. Export
 * writes an XML document with one comment track holding a cue per marker. OldExport writes a CSV
 * table instead. Both build the file line by line through fileManager and convert each marker's
 * start with timecode.TimecodeToMillisecond.
 */
using Reaper_to_AE;
using System;
using System.IO;
using System.Collections.Generic;

namespace LiveeditOutput {
    class master {
        /// <summary>
        /// Output order is the list order, and every cue is written with no duration and the single
        /// role "r0" declared in the resources block.
        /// </summary>
        public static void Export(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate) {

            Console.WriteLine("");
            Console.WriteLine("LiveEdit Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 2.0");
            Console.WriteLine("Date: 2020-07-14");

            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            // The file is <outputFolder>/LiveEdit/<projectName>.lexml. CreateEmpty runs before the
            // first AppendLine so each export starts a fresh document.
            string LEOutput = Path.Combine(outputFolder, "LiveEdit");
            string LECSVPath = Path.Combine(LEOutput, projectName + ".lexml");

            fileManager.CreateDirectory(LEOutput);
            Console.WriteLine("Output file: " + LECSVPath);
            Console.WriteLine("");

            fileManager.CreateEmpty(LECSVPath);

            Console.WriteLine("TARGET FPS: " + targetFramerate);

            //OUTPUT 
            string timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ");
            fileManager.AppendLine(LECSVPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            fileManager.AppendLine(LECSVPath, "<!DOCTYPE lexml>");
            fileManager.AppendLine(LECSVPath, "<lexml version=\"2.0\" creation-date=\"" + timestamp + "\">");
            fileManager.AppendLine(LECSVPath, "    <resources>");
            fileManager.AppendLine(LECSVPath, "        <role id=\"r0\" name=\"ReaMarker\" color =\"#ed384b\" />");
            fileManager.AppendLine(LECSVPath, "    </resources>");
            fileManager.AppendLine(LECSVPath, "    <spine>");
            fileManager.AppendLine(LECSVPath, "       <track name=\"ReaMarker Markers\" type =\"comment\" assignment =\" - 1\" visible =\"true\" inhibited =\"false\" collapsed =\"false\" > ");

            // Each marker gives one <cue> line between the opening <track> line and its closing
            // tags, so the element nesting only holds if the loop finishes.
            for (int i = 0; i < cueDataList.Count; i++) {
                string colorValue = "0";
                if (cueDataList[i].isColored == true) {
                    colorValue = "" + color.findColor(cueDataList[i].hexColor);

                }
                // The start attribute is the marker start in milliseconds, as returned by
                // timecode.TimecodeToMillisecond for the stored timecode array.
                string stamp = (timecode.TimecodeToMillisecond(cueDataList[i].timecodeStart)).ToString();
                // Cue ids run c0, c1, … in list order. markerName is escaped for the XML
                // attribute.
                string csvLine = @"                <cue id=""c" + i + "\" desc =\"" + System.Security.SecurityElement.Escape(cueDataList[i].markerName) + "\" start =\"" + stamp + "\" has-duration=\"false\" role =\"r0\" children =\"\" notes =\"\" />";
                fileManager.AppendLine(LECSVPath, csvLine);
            }
            fileManager.AppendLine(LECSVPath, "        </track>");
            fileManager.AppendLine(LECSVPath, "    </spine>");
            fileManager.AppendLine(LECSVPath, "</lexml>");
        }

        /// <summary>
        /// Writes &lt;outputFolder&gt;/LiveEdit/&lt;projectName&gt;.csv with a header row and one
        /// row per marker, numbered M1, M2, … in list order.
        /// </summary>
        public static void OldExport(List<Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate) {

            Console.WriteLine("");
            Console.WriteLine("LiveEdit Output Module");
            Console.WriteLine("Written by: Alex Sample");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-07-07");

            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            string LEOutput = Path.Combine(outputFolder, "LiveEdit");
            string LECSVPath = Path.Combine(LEOutput, projectName + ".csv");

            fileManager.CreateDirectory(LEOutput);
            Console.WriteLine("Output file: " + LECSVPath);
            Console.WriteLine("");

            fileManager.CreateEmpty(LECSVPath);

            Console.WriteLine("TARGET FPS REAPER " + targetFramerate);

            //OUTPUT 
            fileManager.AppendLine(LECSVPath, "#,Name,Start,Color");
            for (int i = 0; i < cueDataList.Count; i++) {
                // An uncoloured marker still gets the comma, so every row has four columns with an
                // empty colour.
                string colorEmbedding = ",";
                if (cueDataList[i].isColored == true) {
                    colorEmbedding = "," + cueDataList[i].hexColor;
                }
                // For example, a coloured second marker named Intro at 62.5 s would be written as
                // "M2,Intro,62500,ff0000". The name is written as it is, with no quoting.
                string csvLine = "M" + (i + 1) + "," + cueDataList[i].markerName + "," + (timecode.TimecodeToMillisecond(cueDataList[i].timecodeStart))
                    + colorEmbedding;
                fileManager.AppendLine(LECSVPath, csvLine);

            }
        }
    }
}
