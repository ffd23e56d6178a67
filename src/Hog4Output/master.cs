/*
 * Writes the marker list as a Hog 4 cuelist in XML inside a HOG4 subfolder of the output folder,
 * with one timecode-triggered cue per marker. Export first recreates the file empty. It then
 * parses moduleData into four offset values and a cuelist number, writes the XML header and the
 * Cuelist opening tag, appends one Cue line per marker in list order, and closes the three open
 * elements. Each cue time is the marker start passed through Offset with the four values, then
 * through Converter at the target rate, and is then zero-padded into text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Reaper_to_AE;
using static Reaper_to_AE.timecode;
using static Reaper_to_AE.fileManager;

namespace Hog4Output
{
    class master
    {
        public static void Export(List<Reaper_to_AE.Markers> cueDataList, string outputFolder, string projectName, string moduleData, double targetFramerate)
        {

            Console.WriteLine("");
            Console.WriteLine("HOG4 Output Module");
            Console.WriteLine("Written by: Jonas Berg");
            Console.WriteLine("Version: 1.0");
            Console.WriteLine("Date: 2020-10-25");
            Console.WriteLine("Requested output folder: " + outputFolder);
            Console.WriteLine("");
            Console.WriteLine("");

            // projectName must be a valid file name.
            string localOutputFolder = Path.Combine(outputFolder, "HOG4");
            string outputFile = Path.Combine(localOutputFolder, projectName + ".xml");

            // Write output
            fileManager.CreateDirectory(localOutputFolder);                 // Create local output folder /HOG4 inside set directory
            Console.WriteLine("Output file: " + outputFile);
            Console.WriteLine("");
            fileManager.CreateEmpty(outputFile);                            // Create new empty file
            int playbackNumber = 1;                                         // Default cuelist number

            // moduleData holds four timecode offset values followed by the cuelist number, separated by '#'
            double[] moduleDataTB = new double[4];
            // Needs at least five '#'-separated fields, parsed with the current culture. For
            // example "0#0#0#0#3" gives four zero offsets and cuelist 3. Fewer fields throw
            // IndexOutOfRangeException, and a non-number throws FormatException.
            string[] moduleDataSplit = moduleData.Split('#');
            moduleDataTB[0] = double.Parse(moduleDataSplit[0]);
            moduleDataTB[1] = double.Parse(moduleDataSplit[1]);
            moduleDataTB[2] = double.Parse(moduleDataSplit[2]);
            moduleDataTB[3] = double.Parse(moduleDataSplit[3]);
            playbackNumber = int.Parse(moduleDataSplit[4]);
            

            // Create Header
            Console.WriteLine("TARGET FPS HOG4 " + targetFramerate.ToString());

            fileManager.AppendLine(outputFile, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            fileManager.AppendLine(outputFile, "<Hog xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
            fileManager.AppendLine(outputFile, "  <Show name=\"ReaMarker\" maj_version=\"1\" min_version=\"1\" patch_version=\"1\" build=\"1\">");
            // SecurityElement.Escape turns quotes, ampersands and angle brackets in the names into
            // XML entities inside the attribute values.
            fileManager.AppendLine(outputFile, "    <Cuelist number=\"" + playbackNumber.ToString() + "\" name=\"" + System.Security.SecurityElement.Escape(projectName) + "\" comment=\"ReaMarker\" color=\"255 76 53\">");

            // Write data
            int cueCount = 1;

            // Cue numbers run 1, 2, 3 in list order and do not depend on any marker id, so the
            // order of cueDataList decides the numbering.
            for (int i = 0; i < cueDataList.Count; i++)
            {
                // Calculate timecode
                double[] offsetTimecode = Offset(cueDataList[i].timecodeStart, moduleDataTB, false);
                offsetTimecode = Reaper_to_AE.timecode.Converter(offsetTimecode, targetFramerate);

                // Normalize!
                string HOurs = offsetTimecode[0].ToString();
                // Each field under 10 gets one leading zero, so 1 h 2 m 3 s 4 f becomes
                // 01:02:03.04. Fields of 10 or more are written as they are.
                if (offsetTimecode[0] < 10)
                {
                    HOurs = "0" + HOurs;
                }
                string Minutes = offsetTimecode[1].ToString();
                if (offsetTimecode[1] < 10)
                {
                    Minutes = "0" + Minutes;
                }
                string Seconds = offsetTimecode[2].ToString();
                if (offsetTimecode[2] < 10)
                {
                    Seconds = "0" + Seconds;
                }
                string Frames = offsetTimecode[3].ToString();
                if (offsetTimecode[3] < 10)
                {
                    Frames = "0" + Frames;
                }


                // Frames are joined with a dot rather than a colon, which gives the HH:MM:SS.FF
                // form used in the time attribute.
                string Timecode = HOurs + ":" + Minutes + ":" + Seconds + "." + Frames;

                // Write
                string entry = "      <Cue number=\"" + cueCount.ToString() + "\" name=\"" + System.Security.SecurityElement.Escape(cueDataList[i].markerName) + "\" trigger=\"timecode\" time=\"" + Timecode + "\"/>";
                fileManager.AppendLine(outputFile, entry);
                cueCount++;

            }

            // Write footer
            fileManager.AppendLine(outputFile, "    </Cuelist>");
            // The footer closes Show and then Hog after Cuelist, the reverse of the order the
            // header opened them.
            fileManager.AppendLine(outputFile, "  </Show>");
            fileManager.AppendLine(outputFile, "</Hog>");
            
        }
    }
}
