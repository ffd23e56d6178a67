/*
 * Turns a six-character hex colour string into a dimmed RGB triple. HexcolConverter parses the
 * three hex pairs and returns white if anything throws. getMAcolors divides each channel by 5 with
 * integer division, so every channel ends up between 0 and 51.
 */
using System;
using Reaper_to_AE;

namespace MA3
{
    class color
    {
        public static int[] getMAcolors(string originalHexCode)
        {
            int[] originalRGB = HexcolConverter(originalHexCode);

            // Mode 1 just divides with 5 to make the values smaller and not to bright

            int mode1Div = 5;

            // Integer division drops the remainder, so 128 becomes 25 and white 255 becomes 51.
            originalRGB[0] = originalRGB[0] / mode1Div;
            originalRGB[1] = originalRGB[1] / mode1Div;
            originalRGB[2] = originalRGB[2] / mode1Div;

            return originalRGB;
        }

        public static int[] HexcolConverter(string originalHexCode)
        {
            try
            {
            // Characters after the sixth are ignored. Fewer than six characters, or non-hex
            // digits, end in the white result.
            string rawR = originalHexCode.Substring(0, 2);
            string rawG = originalHexCode.Substring(2, 2);
            string rawB = originalHexCode.Substring(4, 2);

                int r = hex2int(rawR);
            int g = hex2int(rawG);
            int b = hex2int(rawB);

            int[] result = { r, g, b };
            return result;
            }
            catch
            {
                int[] result = new int[] { 255, 255, 255 };
                return result;
            }
        }

        public static int hex2int(string hexcode)
        {
            int intValue = Convert.ToInt32(hexcode, 16);
            return intValue;
        }
    }
}
