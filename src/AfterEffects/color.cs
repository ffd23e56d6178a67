/*
 * Maps a six-digit hex color string to a small integer color index, and an index back to a color
 * name. findColor splits the hex into red, green and blue through HexcolConverter and hex2int. It
 * then tests a chain of threshold ranges in order and returns the index of the first match.
 */
using System;

namespace AfterEffects
{
    class color
    {
        /// <summary>
        /// Branch order matters because the ranges overlap, and a color that passes an earlier test
        /// never reaches a later one. For FF0000, red is 255 and the others 0, so the Red test
        /// returns 1. A color that matches no range, such as 787878 (120 in each channel), falls
        /// out of the chain and returns 0, the same as an empty input.
        /// </summary>
        public static int findColor(string colorinput)
        {
            if (colorinput == "")
            {
                return 0; // no color
            }
            else
            {
                int[] rgb = HexcolConverter(colorinput);
                // Any string HexcolConverter cannot read, including null or text shorter than six
                // characters, comes back as 255,255,255 and so returns 6 here.
                if (rgb[0] > 150 && rgb[1] > 150 && rgb[2] > 150)
                {
                    return 6; // White to Peach
                }
                else if (rgb[0] > 50 && rgb[1] < 50 && rgb[2] < 50)
                {
                    return 1; // Red
                }
                else if (rgb[0] > 150 && rgb[1] > 150 && rgb[2] < 50)
                {
                    return 2; // Yellow
                }
                else if (rgb[0] < 20 && rgb[1] < 150 && rgb[1] > 50 && rgb[2] < 20)
                {
                    return 16; // Darkgreen
                }
                else if (rgb[0] < 50 && rgb[1] > 50 && rgb[2] < 50)
                {
                    return 9; // Green
                }
                else if (rgb[0] < 50 && rgb[1] < 50 && rgb[2] > 50)
                {
                    return 8; // Blue
                }
                else if (rgb[0] > 50 && rgb[1] < 50 && rgb[2] > 50)
                {
                    return 10; // Darkpurple
                }
                else if (rgb[0] > 150 && rgb[1] > 50 && rgb[1] < 200 && rgb[2] < 50)
                {
                    return 10; // Orange to Purple
                }
                else if (rgb[0] < 50 && rgb[1] > 50 && rgb[2] > 50)
                {
                    return 14; // Greenish Blue to Cyan
                }
                else if (rgb[0] < 100 && rgb[1] < 100 && rgb[2] < 100)
                {
                    return 10; // No color found set to purple
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the first six characters as three two-digit hex pairs; characters past the sixth
        /// are ignored, so FF000080 still yields 255,0,0.
        /// </summary>
        public static int[] HexcolConverter(string originalHexCode)
        {
            try
            {
                string tempString1 = originalHexCode.Substring(0, 2);
                string tempString2 = originalHexCode.Substring(2, 2);
                string tempString3 = originalHexCode.Substring(4, 2);
                int red = hex2int(tempString1);
                int green = hex2int(tempString2);
                int blue = hex2int(tempString3);

                int[] colorArray = new int[3] { red, green, blue };
                return colorArray;
            }
            catch
            {
                int[] colorArray = new int[3] { 255, 255, 255 };
                return colorArray;
            }
        }
        public static int hex2int(string hexcode)
        {
            // Parses in base 16, so two hex digits give 0 to 255; non-hex text throws, and
            // HexcolConverter catches it.
            int chrShift = Convert.ToInt32(hexcode, 16);
            return chrShift;
        }

        /// <summary>
        /// Gives names for indexes 1 to 16; any other value, including the 0 that findColor returns
        /// for no color, gives None.
        /// </summary>
        public static string getColorName(int colorIndex)
        {
            if (colorIndex == 1)
            {
                return "Red";
            }
            else if (colorIndex == 2)
            {
                return "Yellow";

            }
            else if (colorIndex == 3)
            {
                return "Aqua";

            }
            else if (colorIndex == 4)
            {
                return "Pink";

            }
            else if (colorIndex == 5)
            {
                return "Lavender";

            }
            else if (colorIndex == 6)
            {
                return "Peach";

            }
            else if (colorIndex == 7)
            {
                return "Sea Foam";

            }
            else if (colorIndex == 8)
            {
                return "Blue";

            }
            else if (colorIndex == 9)
            {
                return "Green";

            }
            else if (colorIndex == 10)
            {
                return "Purple";

            }
            else if (colorIndex == 11)
            {
                return "Orange";

            }
            else if (colorIndex == 12)
            {
                return "Brown";

            }
            else if (colorIndex == 13)
            {
                return "Fuchsia";

            }
            else if (colorIndex == 14)
            {
                return "Cyan";

            }
            else if (colorIndex == 15)
            {
                return "Sandtone";

            }
            else if (colorIndex == 16)
            {
                return "Dark Green";
            }

            return "None";
        }
    }
}
