/*
 * Turns a timecode array into the seconds-and-hundredths text used in the marker file. The frame
 * slot is rescaled to 100 fps, the whole seconds are summed separately by HMS2S, and the two are
 * joined with a dot.
 */
using System;

namespace AfterEffects
{
    class timeconverter
    {
        /*
         * Time format changer
         *  HH:MM:SS -> SSSS.ff
         */

        public static double HMS2S(double[] sourceTimecode)
        {
            // Sums hours times 3600, minutes times 60 and seconds, and ignores the frame slot, so
            // an array starting 0, 1, 5 gives 65; an array with fewer than three slots goes to
            // panicExit with code 8.
            double secondIndex = 0;
            try
            {
                if (sourceTimecode[0] != 0)
                {
                    secondIndex = secondIndex + (3600 * sourceTimecode[0]);
                }
                if (sourceTimecode[1] != 0)
                {
                    secondIndex = secondIndex + (60 * sourceTimecode[1]);
                }
                if (sourceTimecode[2] != 0)
                {
                    secondIndex = secondIndex + sourceTimecode[2];
                }
            }
            catch
            {
                Reaper_to_AE.panicExit.WithMessage("AfterEffects/Timeconverter.cs could not convert HMS TO S.", 8, "", true);
            }
            return secondIndex;
        }

        public static string TimestampGenerator(double[] originalTimecode)
        {

            // AE is in 100fps, translate
            double[] tempTimecode = Reaper_to_AE.timecode.Converter(originalTimecode, 100);

            // Seconds part only
            string secondTime = HMS2S(tempTimecode).ToString();

            // Frames part only
            string frameTime = tempTimecode[3].ToString();
            // Frames at 100 fps run from 0 to 99, so they are forced to two digits: frame 1 at 25
            // fps becomes 4 and is written as 04, giving 65.04 rather than 65.4.
            if (frameTime.Length < 2)
            {
                frameTime = "0" + frameTime;
            }
            if (frameTime.Length > 2)
            {
                frameTime = "99";
            }

            string outputTimecode = secondTime + "." + frameTime;

            return outputTimecode;

        }
    }
}
