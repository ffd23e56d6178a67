/*
 * Wraps the file and folder operations used by the import and export modules; failures caught in
 * its methods go to panicExit.WithMessage with their own error code instead of being thrown.
 * Export modules call CreateDirectory, then CreateEmpty, then AppendLine once per line. Each
 * output therefore starts from an empty file and grows one append at a time, opening and closing
 * the file for every line. GetFiletype guesses the source format of an input file by scanning its
 * lines for known markers.
 */
using System;
using System.IO;
using System.Linq;

namespace Reaper_to_AE
{
    class fileManager
    {
        public static void Delete (string filepath)
        {
            // File.Delete does not throw exception if the file does not exists.
            try
            {
                if (File.Exists(filepath))
                {
                    System.IO.File.Delete(filepath);
                }
            }
            catch
            {
                // Reports error code 9 with the path; the methods below follow the same pattern
                // with codes 10 to 13 and 37, one code per operation.
                panicExit.WithMessage("Filemanager.cs - Can not delete file: " + filepath, 9, filepath, false);
            }
            

        }

        public static void CreateEmpty(string filepath)
        {
            // Delete the file if it exists.
            if (File.Exists(filepath))
            {
                // Removing the old file first means a rerun never appends to the previous export.
                Delete(filepath);
            }

            // Create the file.
            try
            {
                // File.Create returns an open FileStream. Disposing it at once releases the handle
                // so the later appends can open the file.
                System.IO.File.Create(filepath).Dispose();
            }
            catch
            {
                panicExit.WithMessage("Filemanager.cs - Can not create empty: " + filepath, 10, filepath, false);
            }
        }

        public static void CreateDirectory (string directoryPath)
        {
            try
            {
                // Also creates any missing parent folders, and does nothing if the folder already
                // exists.
                System.IO.Directory.CreateDirectory(directoryPath);
            }
            catch
            {
                panicExit.WithMessage("Filemanager.cs - Can not create directory: " + directoryPath, 11, directoryPath, false);
            }
        }

        public static void AppendLine (string filepath, string lineData)
        {
            // If file does not exists it will be created
            // Then line is appended

            try
            {
                // Each call opens, appends to and closes the file, so a large export opens it once
                // per line.
                System.IO.File.AppendAllText(filepath, lineData + Environment.NewLine);
            }
            catch
            {
                panicExit.WithMessage("Filemanager.cs - Can not append line to file: " + filepath, 12, filepath, false);
            }
        }

        /// <summary>
        /// Copies a text file line by line onto the end of outputfile, rewriting line endings as
        /// Environment.NewLine. outputfile is not cleared first.
        /// </summary>
        public static void ExportInternalFile(string internalfile, string outputfile)
        {
            int counter = 0;

            try
            {
                // Reading
                string line;
                System.IO.StreamReader file = new System.IO.StreamReader(internalfile);
                while ((line = file.ReadLine()) != null)
                {
                    AppendLine(outputfile, line);
                    counter++;
                }
                file.Close();
            }
            catch
            {
                panicExit.WithMessage("Filemanager.cs - Can not copy internal resource to external file: " + internalfile, 13, internalfile, false);
            }
        }

        /// <summary>
        /// For example "shows/intro.cue.csv" gives "intro.cue"; only the last extension is removed.
        /// </summary>
        public static string GetFilenameWithoutExtention(string filePath)
        {
            //Get the file name from the path excluding the extension in the same step
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            return fileName;
        }

        /// <summary>
        /// Checks each line against six markers in a fixed order and returns on the first hit, so
        /// the earliest matching line decides. Within one line the earlier check wins: a line
        /// holding both "lexml" and "&lt;Hog xmlns" gives "LiveEdit LEXML".
        /// </summary>
        public static string GetFiletype (string filePath)
        {
            int counter = 0;
            try
            {
                // Reading
                string line;
                System.IO.StreamReader file = new System.IO.StreamReader(filePath);

                while ((line = file.ReadLine()) != null)
                {
                    if (line.Contains("#,Name,Start"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as Reaper");
                        return "Reaper";
                        
                    }
                    if (line.Contains("MMarkerTrackEvent"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as Cubase");
                        return "Cubase";             
                    }
                    if (line.Contains("schemas.malighting.de/grandma2"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as grandMA2");
                        return "grandMA2";             
                    }
                    // Matches "lexml" anywhere in a line, case-sensitively, so it also fires on
                    // any line that merely contains that text.
                    if (line.Contains("lexml"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as LiveEdit LEXML");
                        return "LiveEdit LEXML";             
                    }
                    if (line.Contains("<Hog xmlns"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as HOG4");
                        return "Hog4";             
                    }
                    if (line.Contains("Team,Project,File,File URL,Version,Commenter,Comment ID,Comment"))
                    {
                        file.Close();
                        Console.WriteLine("Loaded file is interpreted as FrameIO");
                        return "FrameIO";             
                    }

                    counter++;
                }
                file.Close();
            }
            catch
            {
                // If panicExit.WithMessage returns, execution falls through to the Reaper default
                // below.
                panicExit.WithMessage("Error reading file", 37, "No data", false);
            }

            // Not detected - default to Reaper
            Console.WriteLine("There was a problem interpreting the file.");
            return "Reaper";            
        }
    }
}
