/*
 * Plain data holders for a LiveEdit LEXML show: a scene holds tracks and a track holds cues, each
 * with index fields and zero or empty defaults.
 */
using System.Collections.Generic;

namespace Reaper_to_AE
{
    public class LiveEditLEXMLscene
    {
        public int index = 0;
        public string name = string.Empty;
        public int duration = 0;
        public int regenOffset = 0;
        public int startOffset = 0;
        public List<LiveEditLEXMLtrack> tracks = new List<LiveEditLEXMLtrack>();
    }

    public class LiveEditLEXMLtrack
    {
        public int index = 0;
        public int parentIndex = 0;
        public string name = string.Empty;
        public string type = string.Empty;

        public List<LiveEditLEXMLcue> cues = new List<LiveEditLEXMLcue>();
    }

    public class LiveEditLEXMLcue
    {
        public int index = 0;
        public int parentIndex = 0;
        public string id = string.Empty;
        public string markerName = string.Empty;
        public int markerTimeStart = 0;
        /// <summary>
        /// The only field without a default, so it stays null until it is filled in.
        /// </summary>
        public double[] timecodeStart;
    }
}
