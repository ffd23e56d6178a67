/*
 * Accepts a framerate only if it equals one of six listed values exactly, so 25 and 25.0 pass
 * while 29.97 or 23.976 do not.
 */
using System;
using System.Linq;

namespace Reaper_to_AE
{
    public class supportedFramerates
    {
        public static bool Check(double sampleFramerate)
        {
            double[] framerateArray = new double[] 
            {24.000, 25, 30, 50.000, 60.000, 100 };
            
            try
            {
                if (framerateArray.Contains(sampleFramerate))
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
