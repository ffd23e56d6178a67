using System;
using System.Collections.Generic;
using static Reaper_to_AE.timecode;

namespace Blender
{
    class timecode
    {
        /// <summary>
        /// Returns the absolute frame of the last marker in list order plus some padding, at the
        /// target rate, formatted for use as the scene end frame. An empty list gives "0".
        /// </summary>
        public static string getTimecodeLength(List<Reaper_to_AE.Markers> cueDataList, double targetFramerate)
        {
            // The last element is used as the latest time, so the list must be sorted.
            int lastestTimecode = cueDataList.Count - 1;
            if (lastestTimecode < 0)
            {
                return "0";
            }

            Console.WriteLine("TC BEFORE: " + cueDataList[lastestTimecode].timecodeStart[0].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[1].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[2].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[3].ToString());

            double[] offsetTimecode = cueDataList[lastestTimecode].timecodeStart;
            // The values are copied into a new array so that the marker's own timecodeStart is
            // left unchanged. The source array must have at least five elements.
            double[] offsetTimecodeFixed = new double[5];
            offsetTimecodeFixed[0] = offsetTimecode[0];
            offsetTimecodeFixed[1] = offsetTimecode[1];
            offsetTimecodeFixed[2] = offsetTimecode[2];
            offsetTimecodeFixed[3] = offsetTimecode[3];
            offsetTimecodeFixed[4] = offsetTimecode[4];

            // Adds 10 to index 2 while it is below 48; otherwise it adds 1 to index 1 and sets
            // index 2 to 5. For example, 30 becomes 40, and 50 becomes 5 in the next unit.
            if (offsetTimecodeFixed[2] < 48)
            {
                offsetTimecodeFixed[2] = offsetTimecodeFixed[2] + 10;
            }
            else
            {
                offsetTimecodeFixed[1] = offsetTimecodeFixed[1] + 1;
                offsetTimecodeFixed[2] = 5;
            }

            // This prints the original marker values, not the padded copy, so it shows the same
            // timecode as the line above.
            Console.WriteLine("TC AFTER: " + cueDataList[lastestTimecode].timecodeStart[0].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[1].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[2].ToString() + "." + cueDataList[lastestTimecode].timecodeStart[3].ToString());


            string lastTimecode = GetAbsoluteFrame(Converter(offsetTimecodeFixed, targetFramerate)).ToString();

            return lastTimecode;
        }
    }
}
