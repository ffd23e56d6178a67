/*
 * Holds the accepted names for output targets and input modules and tests a value against them by
 * exact, case-sensitive match.
 */
using System;
using System.Linq;


namespace Reaper_to_AE
{
    public class supportedSoftware
    {
        /// <summary>
        /// Some names, such as ma2, reaper and hog4, appear in both lists. "AfterEffects" fails
        /// because only the lower-case form is listed, and null simply returns false.
        /// </summary>
        public static bool CheckOutput(string sample)
        {
            string[] supportedSoftware = new string[] { "aftereffects", "ma2", "watchout", "magicq", "blender", "ma3", "reaper", "liveedit", "hog4" };
            try
            {
                if (supportedSoftware.Contains(sample))
                {
                    return true;
                }
                else { return false; }
            }
            catch
            {
                return false;
            }

        }

        public static bool CheckInput(string sample)
        {
            string[] supportedSoftware = new string[] { "reaper", "cubase", "liveeditlexml", "liveedittrackcsv", "ma2", "hog4", "frameio" };
            try
            {
                if (supportedSoftware.Contains(sample))
                {
                    return true;
                }
                else { return false; }
            }
            catch
            {
                return false;
            }

        }
    }
}
