/*
 * Converts marker timecodes into the plain frame counts that the grandMA2 timecode file uses, at a
 * fixed 30 fps. TimestampGenerator resamples to 30 fps through timecode.Converter, turns hours,
 * minutes and seconds into seconds with HMS2S, and adds the frame value.
 * TimecodePoolOffsetConverter does the same for a whole-second offset.
 */
using System;
using Reaper_to_AE;

namespace MA2
{
    class timeconverter
    {
        public static double HMS2S(double[] sourceTimecode)
        {
            double result = 0;
            try
            {
                // A short array throws here and is reported through panicExit with code 1.
                if (sourceTimecode[0] != 0) { result = result + (3600 * sourceTimecode[0]); }
                if (sourceTimecode[1] != 0) { result = result + (60 * sourceTimecode[1]); }
                if (sourceTimecode[2] != 0) { result = result + (sourceTimecode[2]); }
            }
            catch
            {
                panicExit.WithMessage("MA2/Timeconverter.cs could not convert HMS TO S.", 1, "", true);
            }
            return result;
        }

        public static string TimestampGenerator(double[] originalTimecode)
        {
            double fpsMA2 = 30;
            double[] timecodeReady = timecode.Converter(originalTimecode, fpsMA2);

            double timecodeInSeconds = HMS2S(timecodeReady);
            double framesMA2 = timecodeReady[3];

            // Frames are clamped to 0 to 29 and added to seconds times 30. For example, 0:1:5 with
            // frame 15 gives 65 × 30 + 15 = 1965.
            if (framesMA2 < 0) { framesMA2 = 0; }
            if (framesMA2 > 29) { framesMA2 = 29; }

            double timecodeInFramesMA2 = fpsMA2 * timecodeInSeconds;
            double finalTimestamp = timecodeInFramesMA2 + framesMA2;

            string finalStamp = finalTimestamp.ToString();
            return finalStamp;
        }

        public static int TimecodePoolOffsetConverter(int hours, int minutes, int seconds)
        {
            try
            {
                int secondsTotal = hours * 3600;
                secondsTotal = secondsTotal + (minutes * 60);
                secondsTotal = secondsTotal + (seconds);

                // For example, 0:1:0 gives 1800. A negative total is raised to 0.
                int framesRaw = secondsTotal * 30;

                if (framesRaw < 0)
                {
                    framesRaw = 0;
                }

                return framesRaw;
            }
            catch
            {
                return 0;
            }
        }
    }
}
