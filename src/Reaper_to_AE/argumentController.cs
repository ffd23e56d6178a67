/*
 * Validates command-line style arguments; each check returns true or false rather than throwing.
 * The file and folder checks look at the disk directly, and the folder check creates a missing
 * folder as a side effect. The frame rate, output software and import software checks hand the
 * value to supportedFramerates or supportedSoftware. exitApplication prints the failure reason and
 * blocks until Escape is pressed.
 */
using System;
using System.IO;

namespace Reaper_to_AE
{
    public class argumentController
    {
        /// <summary>
        /// True only if the file exists and its extension is one of six exact spellings. So
        /// "cues.csv" passes while "cues.Csv" does not, and any exception, such as one from an
        /// invalid path, gives false.
        /// </summary>
        public static Boolean csvFile (string sample)
        {
            try {
                string fileExtension = Path.GetExtension(sample);
                // Check for extension
                if (File.Exists(sample))
                {
                    if (fileExtension == ".csv" || fileExtension == ".CSV" || fileExtension == ".xml" || fileExtension == ".XML" || fileExtension == ".lexml" || fileExtension == ".LEXML")
                    {
                        return true;
                    }
                    else 
                    {
                        return false;
                    }
                }
                else 
                {
                    // Could not find the file
                    return false;
                }
            }
            catch
            {
                return false;
            }   
        }

        /// <summary>
        /// An existing folder returns true. Otherwise the folder and any missing parents are
        /// created, so a successful check leaves the folder on disk.
        /// </summary>
        public static Boolean outputFolder (string sample)
        {
            try
            {
                if (Directory.Exists(sample))
                {
                    return true;
                }
                else 
                {
                    // Try to create folder
                    try
                    {                   
                        DirectoryInfo di = Directory.CreateDirectory(sample);
                        Console.WriteLine("The directory was created successfully at {0}.", Directory.GetCreationTime(sample));

                        return true;
                    }
                    catch
                    {
                        // Failed to create folder
                        return false;
                    }
                }
            }
            catch
            {
                // Failed to validate argument given
                return false;
            }       
        }

        /// <summary>
        /// Returns whatever supportedFramerates.Check gives, and false if that call throws.
        /// </summary>
        public static Boolean framerate (double sample)
        {
            try
            {
                if (supportedFramerates.Check(sample))
                {
                    return true;
                }
                else 
                {
                    return false;
                }
            }
            catch
            {
                // Failed to validate argument given
                return false;
            }       
        }

        /// <summary>
        /// Checks the name against the output list with CheckOutput; an exception from that call
        /// maps to false.
        /// </summary>
        public static Boolean software (string sample)
        {
            try
            {
                if (supportedSoftware.CheckOutput(sample))
                {
                    return true;
                }
                else 
                {
                    return false;
                }
                
            }
            catch
            {
                // Failed to validate argument given
                return false;
            }       
        }

        /// <summary>
        /// Same pattern as software, but checks the import list with CheckInput.
        /// </summary>
        public static Boolean import (string sample)
        {
            try
            {
                if (supportedSoftware.CheckInput(sample))
                {
                    return true;
                }
                else 
                {
                    return false;
                }
                
            }
            catch
            {
                // Failed to validate argument given
                return false;
            }       
        }

        /// <summary>
        /// Returns to its caller once Escape is read and does not end the process itself. Each
        /// other key is echoed by name, followed by " --- ".
        /// </summary>
        public static void exitApplication (string reason)
        {
            Console.WriteLine("ERROR Reading arguments!");
            Console.WriteLine("Issues with following:");
            Console.WriteLine(reason);
            Console.WriteLine("");

            ConsoleKeyInfo keyInfo;
            bool bFlagged = true;

            Console.WriteLine("Press ESC to exit...");

            while (true)
            {
                while (!Console.KeyAvailable)
                {
                    // bFlagged is cleared after each non-Escape key, so the idle loop prints one
                    // "x" line per such key and then waits quietly again.
                    if (bFlagged == false)
                    {
                        Console.WriteLine("{0:s}", "x");
                    }

                    bFlagged = true;
                }

                bFlagged = false;

                keyInfo = Console.ReadKey(true);

                if (keyInfo.Key == ConsoleKey.Escape)
                {
                    return;
                }

                Console.Write("{0} --- ", keyInfo.Key);  
            }  
        }
    }
}
