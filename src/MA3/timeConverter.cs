/*
 * Turns a marker timecode array into a whole-frame count at 30 fps for grandMA3 timecode events.
 * It converts through timecode.Converter and then HMS2S.
 */
using Reaper_to_AE;
using System;

namespace MA3 {
    class timeconverter {
        /// <summary>
        /// Adds hours, minutes and seconds into seconds and ignores the frame field. {0,1,2,...}
        /// gives 62. The zero checks do not change the sum. Any exception goes to panicExit with
        /// code 1.
        /// </summary>
        public static double HMS2S(double[] sourceTimecode) {
            double secondsOut = 0;
            try {
                if (sourceTimecode[0] != 0) { secondsOut = secondsOut + (3600 * (sourceTimecode[0])); }
                if (sourceTimecode[1] != 0) { secondsOut = secondsOut + (60 * (sourceTimecode[1])); }
                if (sourceTimecode[2] != 0) { secondsOut = secondsOut + sourceTimecode[2]; }
            }
            catch {
                panicExit.WithMessage("MA2/Timeconverter.cs could not convert HMS TO S.", 1, "", true);
            }
            return secondsOut;
        }

        /// <summary>
        /// The converted frame field is held within 0–29. For example, 1 minute 2 seconds and 15
        /// frames gives 62 × 30 + 15 = 1875, returned as "1875".
        /// </summary>
        public static string TimestampGenerator(double[] originalTimecode) {
            double targetFrameRate = 30;
            double[] convertedTimecode = timecode.Converter(originalTimecode, targetFrameRate);

            double secondsSinceClock = HMS2S(convertedTimecode);
            double frames = convertedTimecode[3];
            if (frames < 0) { frames = 0; }
            if (frames > (targetFrameRate - 1)) { frames = targetFrameRate - 1; }
            double secondsSinceFrame = targetFrameRate * secondsSinceClock;

            double totalFramesFromStart = secondsSinceFrame + frames;

            string stampString = totalFramesFromStart.ToString();

            return stampString;
        }

    }
}
