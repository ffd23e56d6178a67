using System;

namespace Reaper_to_AE { //This is the namespace for our regular programming, we dont want our programming to be inside the forms namespace so we define a new namespace here

    /// <summary>
    /// Marker record shared by all importers and output writers.
    /// </summary>
    public class Markers {

        public string markerID = String.Empty;
        public string markerName = String.Empty;
        /// <summary>
        /// This holds the raw Start text from the CSV, and the LEXML import leaves it empty.
        /// </summary>
        public string markerTimeStart = String.Empty;

        public bool isColored = false;
        public string hexColor = String.Empty;


        //Not from Reaper directly, but used to keep track of our markers on import
        public int cueNumber;
        /// <summary>
        /// timecodeStart is filled by the importer and is null until then.
        /// </summary>
        public double[] timecodeStart;



        //Take in all the properties for each marker and output it as a simple string
        public void GetMarker() {
            Console.WriteLine( "{0},{1},{2},{3},{4},{5}" , this.markerID , this.cueNumber , this.markerName , this.markerTimeStart , this.isColored , this.hexColor );
        }
    }


}
