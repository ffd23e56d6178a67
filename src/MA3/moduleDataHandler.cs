/*
 * Splits the module settings string on '#' and parses fields 0 to 3 as sequence number, executor
 * page, executor number and timecode pool item. Each getter splits the string again.
 */
using System;

namespace MA3
{
    class moduleDataHandler
    {
        public static int getSequenceNumber(string moduleData) {
            int seqNo = Int32.Parse(separateDataString(moduleData)[0]);
            return seqNo;
        }
        public static int getExecPage(string moduleData) {
            int execPage = Int32.Parse(separateDataString(moduleData)[1]);
            return execPage;
        }
        public static int getExecNumber(string moduleData) {
            int execNo = Int32.Parse(separateDataString(moduleData)[2]);
            return execNo;
        }
        public static int getTimecodePoolItem(string moduleData) {
            int timecodePoolItem = Int32.Parse(separateDataString(moduleData)[3]);
            return timecodePoolItem;
        }
        /// <summary>
        /// "12#1#201#5" gives {"12","1","201","5"}. With fewer fields the getters throw
        /// IndexOutOfRangeException, and with non-numeric fields Int32.Parse throws
        /// FormatException.
        /// </summary>
        public static string[] separateDataString(string moduleData) {
            string[] separatedData = moduleData.Split('#');
            return separatedData;
        }
    }
}
