/*
 * Works on timecodes held as five-slot double arrays in the order of enumIndices. It parses
 * HH:MM:SS:FF text into that form, clamps and rescales the frame slot, and adds or subtracts
 * timecodes with carries. It also converts them to absolute frames, milliseconds and readable
 * text. Converter and FrameSquisher change the array they are given rather than a new one, so a
 * caller passing a marker's array sees it altered; Offset builds a new array.
 */
using System;

namespace Reaper_to_AE
{
    public class timecode
    {
        // Names of the five slots of a timecode array.
        public enum enumIndices { hour, minute, secound, frame, framerate }

        // Receives a string, returns an array.
        public static double[] StringToArray(string originalString, double framerate)
        {
            // The 30 in the rate slot is overwritten at once by the framerate argument, and this
            // happens before the dash check, so a "-" input returns zeros carrying the requested
            // rate.
            double[] returnArray = new double[5] { 0, 0, 0, 0, 30};

            // Metadata
            try
            {
                returnArray[4] = framerate;
            }
            catch 
            {
                panicExit.WithMessage("Timecode.cs - Error embedding framerate into timecode array.", 15, originalString, true);
            }
            
            // If original string is a dash. Short-circuit return an array where everything is 0
            if (originalString == "-")
            {
                return returnArray;
            }

            // Exactly four colon-separated parts are required, each parsed with the current
            // culture: "01:02:03:04" at 25 gives [1,2,3,4,25], while "01:02:03" takes the error
            // branch with code 44.
            string[] splitString = originalString.Split(':');
            if (splitString.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    // For each value in string, write down on corresponding spot in array
                    try
                    {
                        returnArray[i] = double.Parse(splitString[i]);
                    }
                    catch
                    {
                        panicExit.WithMessage("Timecode.cs - Error converting string to double.", 16, splitString[i], true);
                    }
                }
            }
            else // When splitstring is not 4 values
            {
                System.Diagnostics.Process.Start("https://www.app.example/api/permalink.php?linkName=app_crash_44");
                panicExit.WithMessage("Timecode.cs - String of timecode is not correctly formated (XX:XX:XX:XX).", 44, originalString, true);
            }
            
            // Frame numbers at or past the rate are clamped before returning, so 00:00:10:30 at 30
            // fps becomes 00:00:10:29.
            return FrameSquisher(returnArray);
        }

        // PUSH DOWN FRAME NUMBER
        public static double[] FrameSquisher(double[] original)
        {
            // returnArray refers to the same array as original, so the clamp also changes the
            // caller's array.
            double[] returnArray = original;
            try 
            {
                if (original[3] >= original[4])
                {
                    returnArray[3] = original[4]-1;
                    System.Console.WriteLine("!!! !!! !!! Frame number was higher than specified framerate. Framenumber is pushed down to last frame of second.");
                }
            }
            catch
            {
                System.Diagnostics.Process.Start("https://www.app.example/api/permalink.php?linkName=app_crash_17");
                panicExit.WithMessage("Timecode.cs - Error Squishing frame-number to framerate. This is usually caused by a comma in the name of the source marker. Please check that the input file for incorrect comma signs.", 17, original[0].ToString() + "," + original[1].ToString() + "," + original[2].ToString() + "," + original[3].ToString() + "," + original[4].ToString(), true);
            }
            return returnArray;
        }

        /// <summary>
        /// Rescales only the frame slot by the old rate divided by the target rate, rounds it to a
        /// whole frame and caps it at the last frame, keeping hours, minutes and seconds. For
        /// example, frame 14 going from 30 fps to 25 fps uses factor 1.2, giving 11.67 and then 12.
        /// </summary>
        public static double[] Converter (double[] source, double targetRate)
        {
            double[] returnRate = source;
            double convFactor = source[4] / targetRate;
            returnRate[4] = targetRate;
            double oldframe = source[3];
            double newframe = oldframe / convFactor;
            
            // Math.Round rounds halves to even, so frame 59 going from 60 fps to 30 fps gives
            // 29.5, which rounds to 30 and is then capped at 29 by the next line.
            int tempvalue = (int)Math.Round(newframe);
            newframe = Convert.ToDouble(tempvalue);
            if (newframe >= targetRate) { newframe = targetRate-1; }
            returnRate[3] = newframe;

            return returnRate;
        }

        // timecode offset
        public static double[] Offset (double[] sourceCode, double[] offset, bool negativeOffset = false)
        {
            // Works field by field with one carry or borrow per field, so each input field is
            // expected to lie in its normal range. The result takes its rate from sourceCode and
            // ignores the offset's rate slot.
            double[] outputCode = new double[5];
            outputCode[4] = sourceCode[4];
            if (negativeOffset == false)
            {
                double frm = sourceCode[3] + offset[3];
                double sec = sourceCode[2] + offset[2];
                double min = sourceCode[1] + offset[1];
                double hur = sourceCode[0] + offset[0];

                // Example at 25 fps: 00:00:59:20 plus 00:00:00:10 gives frame 30. That carries to
                // 60 seconds and frame 5, and then to 00:01:00:05.
                if (frm > sourceCode[4] - 1)
                {
                    sec = sec+1;
                    frm = frm - sourceCode[4];
                }

                if (sec > 59)
                {
                    min = min + 1;
                    sec = sec - 60;
                }

                if (min > 59)
                {
                    hur = hur + 1;
                    min = min - 60;
                }

                if (hur > 99)
                {
                    //TIMECODE OUT OF RANGE
                    panicExit.WithMessage("timecode.cs Offset - Hour sum is out of range", 21, hur.ToString(), true);
                }
                
                outputCode[0] = hur;
                outputCode[1] = min;
                outputCode[2] = sec;
                outputCode[3] = frm;
            }
            
            else // if negativeOffset == true
            {
                double frm = sourceCode[3] - offset[3];
                double sec = sourceCode[2] - offset[2];
                double min = sourceCode[1] - offset[1];
                double hur = sourceCode[0] - offset[0];

                // Example at 25 fps: 00:01:00:05 minus 00:00:00:10 gives frame -5, which borrows
                // to second -1 and frame 20, then to 00:00:59:20.
                if (frm < 0)
                {
                    sec--;
                    frm = sourceCode[4] + frm;
                }


                if (sec < 0)
                {
                    min--;
                    sec = 60 + sec;
                }

                if (min < 0)
                {
                    hur--;
                    min = 60 + min;
                }

                if (hur < 0)
                {
                   hur = 0;
                }

                outputCode[0] = hur;
                outputCode[1] = min;
                outputCode[2] = sec;
                outputCode[3] = frm;
            }
            
            return outputCode;
        }

        /// <summary>
        /// Counts frames from zero at the array's own rate. hurFrames is the rate times 60 and is
        /// applied to minutes; minFrames is the rate times 3600 and is applied to hours. Example at
        /// 25 fps: 01:00:10:05 gives 90000 + 250 + 5 = 90255. Fields of zero or below add nothing,
        /// and the sum is rounded to a whole frame.
        /// </summary>
        public static double GetAbsoluteFrame(double[] source)
        {
            double globalTimecode = 0;
            double returnInt = 1;
            double baseFrame = source[4];
            double hurFrames = baseFrame * 60;
            double minFrames = hurFrames * 60;
            try
            {
                if (source[0] > 0)
                {
                    globalTimecode = globalTimecode + source[0] * minFrames;
                }

                if (source[1] > 0)
                {
                    globalTimecode = globalTimecode + source[1] * hurFrames;
                }

                if (source[2] > 0)
                {
                    globalTimecode = globalTimecode + source[2] * baseFrame;
                }

                if (source[3] > 0)
                {
                    globalTimecode = globalTimecode + source[3];
                }
                returnInt = Math.Round(globalTimecode);
            }
            catch (Exception e)
            {
                panicExit.WithMessage("Error with the GetAbsoluteFrame function in Timecode.cs", 22, e.ToString(), true);
            }
            return returnInt;
        }

        /// <summary>
        /// Pads each of the four time fields below 10 with a leading zero and appends the rate, so
        /// [1,2,3,4,25] gives "01:02:03:04 @ 25fps"; values of 100 or more print in full.
        /// </summary>
        public static string MakeReadable(double[] source)
        {
            string returnString = "";
            if (source[0] < 10)
            {
                returnString = "0" + source[0].ToString() + ":";
            }
            else
            {
                returnString = returnString + source[0].ToString() + ":";
            }
            if (source[1] < 10)
            {
                returnString = returnString + "0" + source[1].ToString() + ":";
            }
            else
            {
                returnString = returnString + source[1].ToString() + ":";
            }
            if (source[2] < 10)
            {
                returnString = returnString + "0" + source[2].ToString() + ":";
            }
            else
            {
                returnString = returnString + source[2].ToString() + ":";
            }
            if (source[3] < 10)
            {
                returnString = returnString + "0" + source[3].ToString();
            }
            else
            {
                returnString = returnString + source[3].ToString();
            }
            returnString = returnString + " @ " + source[4].ToString() + "fps";
            return returnString;
        }

        /// <summary>
        /// Each frame is worth 1000 divided by the rate in milliseconds, so 00:00:01:12 at 25 fps
        /// gives 1000 + 12 × 40 = 1480.
        /// </summary>
        public static double TimecodeToMillisecond(double[] source)
        {
            double returnValue = 0;

            returnValue = returnValue + (source[0] * 3600 * 1000);
            returnValue = returnValue + (source[1] * 60 * 1000);
            returnValue = returnValue + (source[2] * 1000);
            double millisecondsForEachFrame = 1000 / source[4];
            returnValue = returnValue + (source[3] * millisecondsForEachFrame);

            return returnValue;

        }

        /// <summary>
        /// Removes whole hours, minutes and seconds by repeated subtraction, then treats the
        /// leftover milliseconds as a frame at 1000 fps and lets Converter rescale it to targetFPS.
        /// Example: 1480 at 25 fps leaves 1 second and 480, which becomes frame 12, giving
        /// [0,0,1,12,25]. Any exception goes to panicExit with code 53, and null is returned.
        /// </summary>
        public static double[] MillisecondToTimecode(double source, int targetFPS)
        {
            try
            {
                int hours = 0;
                int minutes = 0;
                int seconds = 0;
                double milliseconds = source;

                while (milliseconds >= (3600 * 1000))
                {
                    hours++;
                    milliseconds = milliseconds - (3600 * 1000);
                }
                while (milliseconds >= (60 * 1000))
                {
                    minutes++;
                    milliseconds = milliseconds - (60 * 1000);
                }
                while (milliseconds >= 1000)
                {
                    seconds++;
                    milliseconds = milliseconds - 1000;
                }

                double[] outArray = new double[5] { hours, minutes, seconds, milliseconds, 1000 };
                double[] timecodeArray = Converter(outArray, (double)targetFPS);
                return timecodeArray;

            }
            catch (Exception e)
            {
                panicExit.WithMessage("Error with the GetAbsoluteFrame function in Timecode.cs", 53, e.ToString(), true);
                return null;
            }
        }
    }
}
