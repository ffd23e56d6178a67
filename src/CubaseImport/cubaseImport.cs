/*
 * Parses a Cubase XML export line by line and turns its marker events into a list of Markers whose
 * start times are five-slot timecode arrays. import tracks whether the current line sits inside an
 * MMarkerEvent object, collects the Start and Name values it finds there, and commits a marker
 * when the ID line arrives. That ID line therefore has to come after Start and Name inside each
 * object, or the marker is dropped. convertCubaseTimecode turns the raw Start count into hours,
 * minutes, seconds and a frame value counted out of 100.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Reaper_to_AE;

namespace CubaseImport
{
    class cubaseImport
    {
        /// <summary>
        /// Returns the markers in file order, numbered from 0 by their position in the list rather
        /// than by the ID Cubase gives them.
        /// </summary>
        public static List<Markers> import(string sourceXML)
        {
            Console.WriteLine("TRYING TO IMPORT WITH CUBASE: " + sourceXML);

            string line;
            // Start, Name and ID lines are only read while this flag is set, so matching lines
            // outside a marker object are ignored. It is cleared by any closing obj line,
            // including a nested one.
            bool insideMarkerTag = false;

            int newMarkerID = 0;
            string newMarkerName = string.Empty;
            // Null means no Start value has been read for the current marker yet, and that keeps
            // the marker from being committed.
            double[] newMarkerOffset = null;

            int newMarkerCounter = 0;

            List<Markers> resultMarkersList = new List<Markers>();

            System.IO.StreamReader file = new System.IO.StreamReader(sourceXML);
            while ((line = file.ReadLine()) != null)
            {
                if (line.Contains("<obj class=\"MMarkerEvent\""))
                {
                    insideMarkerTag = true;
                }
                if (line.Contains("</obj>"))
                {
                    insideMarkerTag = false;
                }
                if (line.Contains("<float name=\"Start\" value=\"") && insideMarkerTag)
                {
                    string markerOffset = "0";
                    try // read timecode
                    {
                        string substringStartReference = "value=\"";
                        // The text after the first value=" is taken, and then its last characters
                        // are cut off to leave only the number.
                        markerOffset = line.Substring(line.IndexOf(substringStartReference) + substringStartReference.Length);
                        markerOffset = markerOffset.Substring(0, (markerOffset.Length - 3)); // strip ending quote
                    }
        
                    catch
                    {
                        panicExit.WithMessage("Cubase Import - Error reading marker timecode", 31, line, true);
                    }
                    // The value is converted as soon as it is read, so a second Start line inside
                    // the same object replaces the first.
                    newMarkerOffset = convertCubaseTimecode(markerOffset);
                }

                if (line.Contains("<string name=\"Name\" value=\"") && insideMarkerTag)
                {
                    string markerName = "";
                    try // read name
                    {
                        string substringStartReference = "value=\"";
                        markerName = line.Substring(line.IndexOf(substringStartReference) + substringStartReference.Length);
                        try
                        {
                            // The last 15 characters after the value is cut off. A string shorter
                            // than that throws here, and the name becomes empty instead of
                            // reaching the outer catch.
                            markerName = markerName.Substring(0, (markerName.Length - 15));
                        }
                        catch
                        {
                            markerName = "";
                        }
                    }
                    catch
                    {
                        panicExit.WithMessage("Cubase Import - Error reading marker name", 32, line, true);
                    }
                    newMarkerName = markerName;
                }

                if (line.Contains("<int name=\"ID\" value=\"") && insideMarkerTag)
                {
                    try // read ID
                    {
                        string substringStartReference = "value=\"";
                        string markerIDstring = line.Substring(line.IndexOf(substringStartReference) + substringStartReference.Length);
                     
                        markerIDstring = markerIDstring.Substring(0, (markerIDstring.Length - 3)); // strip ending quote
                        newMarkerID = Int32.Parse(markerIDstring);
                  
                    }
                    catch
                    {
                        panicExit.WithMessage("Cubase Import - Error reading marker ID", 33, line, true);
                    }
                    // An ID of 0, including one whose parse failed and left the value at 0, means
                    // the marker is not kept.
                    if(newMarkerID != 0 && newMarkerName != null && newMarkerOffset != null)
                    {
                        try
                        {
                            resultMarkersList.Add(new Markers());
                            // The list and newMarkerCounter grow together, so the counter is
                            // always the index of the marker just added.
                            resultMarkersList[newMarkerCounter].markerID = newMarkerCounter.ToString();
                            resultMarkersList[newMarkerCounter].markerName = stringCheck.illegalCharacters(newMarkerName);
              
                            resultMarkersList[newMarkerCounter].timecodeStart = newMarkerOffset;
                            resultMarkersList[newMarkerCounter].cueNumber = newMarkerCounter;
                            resultMarkersList[newMarkerCounter].isColored = false;
            
                            newMarkerCounter++;
                        }
                        catch {
                            panicExit.WithMessage("Cubase Import - Error adding new cue to list", 34, line, true);
                        }
                    }
            
                    // Clearing these stops the next marker from reusing values read for this
                    // one, whether it was kept or discarded.
                    newMarkerID = 0;
                    newMarkerOffset = null;
                    newMarkerName = null;

                }
            }

            try
            {
                file.Close();
            }
            catch
            {
                panicExit.WithMessage("Cubase Import - Can not close file", 35, sourceXML, false);
            }

            Console.WriteLine("IMPORT RETURN LIST WITH LENGTH OF: " + resultMarkersList.Count().ToString());
            // An empty result, for example from a file with no MMarkerEvent objects, goes to
            // panicExit with code 30 before the empty list is returned.
            if (resultMarkersList.Count() > 0)
            {
                return resultMarkersList;
            }
            else
            {
                System.Diagnostics.Process.Start("https://www.markertool.example/api/permalink.php?linkName=app_crash_30");
                panicExit.WithMessage("Generated list has a length less than 1. Are you sure you want to use Cubase as source?", 30, resultMarkersList.Count().ToString(), true);
                return resultMarkersList;
            }

        }

        /// <summary>
        /// Worked example: "2000.5" is cut to "2000". 2000 is at least 960, so the seconds become 2
        /// and 80 remains. 80 / 9.6 = 8.33, which rounds to frame 8. The result is {0, 0, 2, 8,
        /// 100}, with each slot placed by timecode.enumIndices.
        /// </summary>
        private static double[] convertCubaseTimecode(string cubaseTC)
        {
            double milliseconds = 0;
            double[] reaperTC = new double[] { 0, 0, 0, 0, 100 };

            // This is the number of Cubase units counted as one second. An hour is 960 * 3600 =
            // 3,456,000 units, and a minute is 57,600.
            double tempSessionFPS = 960;

            try
            {
                if (cubaseTC.ToLower().Contains('.'))
                {
                    Console.WriteLine("");
                    Console.WriteLine("Cubase TC contains decimals.");
                    Console.WriteLine("Before: " + cubaseTC);
                    // Everything after the point is cut off rather than rounded, so "2000.9" is
                    // treated as 2000.
                    cubaseTC = cubaseTC.Substring(0, cubaseTC.IndexOf("."));
                    Console.WriteLine("After: " + cubaseTC);
                    Console.WriteLine("");
                }
                milliseconds = (double)Double.Parse(cubaseTC);


                try
                {
                    reaperTC[(int)timecode.enumIndices.framerate] = 100;
                }
                catch
                {
                    panicExit.WithMessage("cubaseImport.cs - Error embedding framerate into timecode array.", 15, cubaseTC, true);
                }



                // Subtracting repeatedly leaves the units below one second, and each lower loop
                // only ever sees what the loop above it left over.
                while (milliseconds >= tempSessionFPS * 3600)
                {
                    milliseconds -= tempSessionFPS * 3600;
                    reaperTC[(int)timecode.enumIndices.hour] += 1;
                }
                while (milliseconds >= tempSessionFPS * 60)
                {
                    milliseconds -= tempSessionFPS * 60;
                    reaperTC[(int)timecode.enumIndices.minute] += 1;
                }
                while (milliseconds >= tempSessionFPS)
                {
                    milliseconds -= tempSessionFPS;
                    reaperTC[(int)timecode.enumIndices.secound] += 1;
                }
                // This splits one second into 100 frames of 9.6 units each, to match the 100
                // stored in the frame-rate slot.
                double reaperFPS = tempSessionFPS / 100;
                double frameCalc = milliseconds / reaperFPS;
                frameCalc = Math.Round(frameCalc);
                if (frameCalc < 0) frameCalc = 0;
                // A remainder close to a full second, for example 955 / 9.6 = 99.5, which rounds
                // to 100, is held at 99 so that it never spills into the seconds.
                if (frameCalc > 99) frameCalc = 99;
                reaperTC[(int)timecode.enumIndices.frame] = frameCalc;
            }
            catch
            {
                panicExit.WithMessage("Error converting Cubase Timecode to ReaMarker Timecode", 36, cubaseTC, true);
            }


            return reaperTC;
        }

        public cubaseImport()
        {
        }

    }
}
