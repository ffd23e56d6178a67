/*
 * Reduces a string to a fixed set of ASCII characters: a few Nordic letters become plain letters,
 * then every character not in the allowed sample is dropped.
 */
using System;
using System.Linq;

namespace Reaper_to_AE
{
    class stringCheck
    {
        // Portion Out Unwanted Characters
        public static string illegalCharacters(string originalString)
        {
            string outString = originalString;

            // Replace åäö
            outString = outString.Replace('å', 'a');
            outString = outString.Replace('Å', 'A');
            outString = outString.Replace('ä', 'a');
            outString = outString.Replace('Ä', 'A');
            outString = outString.Replace('ö', 'o');
            outString = outString.Replace('Ö', 'O');
            outString = outString.Replace('Æ', 'A');
            outString = outString.Replace('æ', 'a');
            outString = outString.Replace('Ø', 'O');
            outString = outString.Replace('ø', 'o');

            string sample = " abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_%#+=()/.";
            // Enumerable.Join keeps the outer order, and since each sample character occurs once,
            // each allowed character comes out exactly once while all others vanish; for example,
            // "Scène 2!" becomes "Scne 2".
            string result = new string(outString.ToCharArray().Join(sample.ToCharArray(), c1 => c1, c2 => c2, (c1, c2) => c1).ToArray());
            return result;
        }
    }
}
