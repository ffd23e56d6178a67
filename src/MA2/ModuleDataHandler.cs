/*
 * Reads numbered settings out of a '#'-separated string by position. Fields 0 to 3 are sequence,
 * executor page, executor number and timecode pool item, fields 4 to 6 are the offset hours,
 * minutes and seconds, and fields 7 and 8 are the master-track and sequence-only flags. Each
 * getter splits the whole string again and uses Int32.Parse, so a missing or non-numeric field
 * throws. getSequenceOnly is the exception and returns false instead.
 */
using System;
using Reaper_to_AE;

namespace MA2
{
    class moduleDataHandler
    {
        public static int getSequenceNumber(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[0]);
        }

        public static int getExecPage(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[1]);
        }

        public static int getExecNumber(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[2]);
        }

        public static int getTimecodePoolItem(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[3]);
        }

        public static int getOffsetHour(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[4]);
        }

        public static int getOffsetMinute(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[5]);
        }

        public static int getOffsetSecond(string moduleData)
        {
            return Int32.Parse(separateDataString(moduleData)[6]);
        }

        public static bool getMastertrackEnabled(string moduleData)
        {
            int trueOrFalse = Int32.Parse(separateDataString(moduleData)[7]);
            // Only exactly 1 counts as true; 0, 2 or any other number gives false.
            if (trueOrFalse == 1) { return true; } else { return false; }
        }

        public static bool getSequenceOnly(string moduleData)
        {
            try
            {
                if (Int32.Parse(separateDataString(moduleData)[8]) == 1) { Console.WriteLine("MA2 Module set to Sequence Only!"); return true; } else { return false; }
            }
            catch
            {
                return false;
            }
        }

        public static string[] separateDataString(string moduleData)
        {
            // Consecutive '#' characters produce empty fields, and Int32.Parse rejects those.
            string[] data = moduleData.Split('#');
            return data;
        }
    }
}
