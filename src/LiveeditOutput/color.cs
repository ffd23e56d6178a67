/*
 * Maps a six-digit RGB hex string to one of a small set of colour indexes, using fixed brightness
 * thresholds per channel. It also turns an index back into a display name.
 */
using System;

namespace LiveeditOutput {

    class color {
        /// <summary>
        /// Returns 0 for an empty string. Otherwise the first branch whose channel thresholds match
        /// picks the index, so the order of the tests matters. A channel exactly at 100 passes
        /// neither side of a 100 test, so "646464" gives 0.
        /// </summary>
        public static int findColor(string colorinput) {
            if (colorinput == "") {
                return 0;
            }
            else {
                int[] color = HexcolConverter(colorinput);
                // This test runs before the red and yellow ones. "FFA000" (255,160,0) has red more
                // than 50 above green, so it gives 4. "FFFF00" fails it and falls through to 2.
                if (color[0] > 100 && color[1] > 100 && color[2] < 50 && color[0] > color[1] + 50) {
                    return 4;
                }
                else if (color[0] > 100 && color[1] < 100 && color[2] < 100) {
                    return 1; // Red
                }
                else if (color[0] > 100 && color[1] > 100 && color[2] < 100) {
                    return 2;
                }
                else if (color[0] < 100 && color[1] > 100 && color[2] < 100) {
                    return 3; // Green
                }
                else if (color[0] < 100 && color[1] < 100 && color[2] > 100) {
                    return 5; // Lavender
                }
                else if (color[0] > 150 && color[1] < 80 && color[2] > 150) {
                    return 6; // Purple
                }
                else if (color[0] > 100 && color[1] < 100 && color[2] > 100) {
                    return 7; // Magenta
                }
                else { return 0; }
            }
        }
        /// <summary>
        /// Reads characters 0–1, 2–3 and 4–5 as hex red, green and blue, ignoring anything after
        /// them. A string that is too short, or has a leading '#' or other non-hex character,
        /// throws and falls to the catch.
        /// </summary>
        public static int[] HexcolConverter(string originalHexCode) {
            int r16, g16, b16;
            try {
                //Convert from string to RGB value
                r16 = hex2int(originalHexCode.Substring(0, 2));
                g16 = hex2int(originalHexCode.Substring(2, 2));
                b16 = hex2int(originalHexCode.Substring(4, 2));
                int[] rgbOut = new int[] { r16, g16, b16 };
                return rgbOut;
            }
            catch {
                // The white fallback matches none of findColor's tests, so an unreadable colour
                // gives index 0.
                int[] rgbOut = new int[] { 255, 255, 255 };
                return rgbOut;
            }
        }
        public static int hex2int(string hexcode) {
            int intOut = Convert.ToInt32(hexcode, 16);
            return intOut;
        }
        /// <summary>
        /// Indexes 1 to 16 have names and any other value gives "None". These names are a separate
        /// table from the index comments in findColor.
        /// </summary>
        public static string getColorName(int colorIndex) {
            if (colorIndex == 1) { return "Red"; }
            if (colorIndex == 2) { return "Yellow"; }
            if (colorIndex == 3) { return "Aqua"; }
            if (colorIndex == 4) { return "Pink"; }
            if (colorIndex == 5) { return "Lavender"; }
            if (colorIndex == 6) { return "Peach"; }
            if (colorIndex == 7) { return "Sea Foam"; }
            if (colorIndex == 8) { return "Blue"; }
            if (colorIndex == 9) { return "Green"; }
            if (colorIndex == 10) { return "Purple"; }
            if (colorIndex == 11) { return "Orange"; }
            if (colorIndex == 12) { return "Brown"; }
            if (colorIndex == 13) { return "Fuchsia"; }
            if (colorIndex == 14) { return "Cyan"; }
            if (colorIndex == 15) { return "Sandtone"; }
            if (colorIndex == 16) { return "Dark Green"; }
            else { return "None"; }
        }
    }
}
