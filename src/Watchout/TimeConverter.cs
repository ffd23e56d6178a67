using System;
using Reaper_to_AE;

namespace Watchout
{
    class timeconverter
    {
        /// <summary>
        /// Sums hours, minutes and seconds into seconds. The frame field at index 3 is not counted.
        /// Example: {1,2,3,…} gives 3723.
        /// </summary>
        public static double HMS2S(double[] sourceTimecode)
        {
            double result = 0;
            try
            {
                if (sourceTimecode[0] != 0) { result = result + (3600 * sourceTimecode[0]); }
                if (sourceTimecode[1] != 0) { result = result + (60 * sourceTimecode[1]); }
                if (sourceTimecode[2] != 0) { result = result + (sourceTimecode[2]); }
            }
            catch
            {
                panicExit.WithMessage("AfterEffects/Timeconverter.cs could not convert HMS TO S.", 8, "", true);
            }
            return result;
        }

        /// <summary>
        /// Builds "h:m:s.ff". Hours are left out when zero, minutes when both are zero. The part
        /// after the dot is the frame value converted at 100, as two digits, so it reads as
        /// hundredths. Example: 0:1:5 with 50 gives "1:5.50".
        /// </summary>
        public static string TimestampGenerator(double[] originalTimecode)
        {
            double[] timecodeRAW = timecode.Converter(originalTimecode, 100);

            string hours = ""; string minutes = ""; string seconds = ""; string frames = "";

            if (originalTimecode[0] != 0) { hours = originalTimecode[0].ToString() + ":"; }
            if (originalTimecode[1] != 0 || originalTimecode[0] != 0) { minutes = originalTimecode[1].ToString() + ":"; }

            seconds = originalTimecode[2].ToString();
            frames = timecodeRAW[3].ToString("00");

            string timestampFinal = hours + minutes + seconds + "." + frames;
            return timestampFinal;
        }
    }
}
