/*
 * Entry point of the converter. It reads positional command-line arguments, prints them, stores
 * several in the application settings and validates each through argumentController. It then runs
 * the chosen import module to build a list of Markers and passes that list to outputManager.Master
 * for the chosen output software. Main runs an update check first and waits on a statistics
 * request after Run returns.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;

namespace Reaper_to_AE
{
    class Program
    {
        /// <summary>
        /// Runs the main thread as a single-threaded apartment, which Windows dialog and clipboard
        /// APIs require.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The update prompt appears only when an update is reported, and before any argument
            // handling.
            if (CheckForUpdates.updateAvailable())
            {
                CheckForUpdates.promptUser();
            }
            Run(args);
            // Main blocks on dbinterface.statisticsRequest after Run, also when Run returns early
            // for missing arguments, so the process does not end before that wait completes.
            dbinterface.statisticsRequest.Wait();
        }

        // STARTUP
        public static void Run(string[] args)
        {
            // Variabler
            string csvFile = string.Empty;
            String outputFolder = string.Empty;
            // These defaults remain if parsing stops before their indexes: 30 for the source rate
            // and 25 for the target, both in the supportedFramerates list.
            double reaperFramerate = 30;
            double targetFramerate = 25;
            string softwareName = String.Empty;
            string moduleData = string.Empty;
            string importModule = String.Empty;

            // STARTCHECK FOR ARGUMENTS
            if (args.Length == 0)
            {
                // With no arguments Run prints the syntax and returns, so no import or output step
                // runs.
                Console.WriteLine("NO ARGUMENTS! Syntax:");
                Console.WriteLine("-reapercsv \"path to file\" -outfolder \"path to folder\" -reaperframerate 25 -software aftereffects -targetframerate 25 -moduledata SeqNr#ExecPage#ExecNr#TCpool\" -import reaper");
                return;
            }
            else
            {
                // INITIATE ARGUMENTS
                try
                {
                    // Values are read by position, not by flag name. They sit at indexes 1, 3, 5,
                    // 7, 9, 11 and 13, so the flags must come in the order shown in the syntax
                    // line. A missing index throws, and the outer catch keeps every value not yet
                    // read at its default. Without the -moduledata pair, -import's value sits at
                    // index 11, and moduledata is then read from the missing index 13.
                    csvFile = args[1];
                    outputFolder = args[3];
                    // Framerates are read with a dot as decimal separator, whatever the culture.
                    reaperFramerate = double.Parse(args[5], CultureInfo.InvariantCulture);
                    softwareName = args[7];
                    targetFramerate = double.Parse(args[9], CultureInfo.InvariantCulture);
                    // With fewer than twelve arguments this index is missing, so the outer catch
                    // leaves importModule empty and no import branch below matches.
                    importModule = args[args.Length > 13 ? 13 : 11];
                    // The inner try stops a missing moduledata value from reaching the outer
                    // catch, so only a notice is printed and every value read so far is kept.
                    try
                    {
                        moduleData = args[args.Length > 13 ? 11 : 13];
                    }
                    catch
                    {
                        Console.WriteLine("No moduledata found in arguments. Moving on without any data...");
                        Console.WriteLine("");
                    }
                    
                }
                catch
                {
                    Console.WriteLine("ERROR Parsing the Arguments!");
                }
                
                // PRINTOUT
                Console.WriteLine("Reaper CSV:");
                // The printout shows the values as parsed, so a field that failed to parse appears
                // as its default or blank.
                Console.WriteLine(csvFile);
                Console.WriteLine("Output Folder:");
                Console.WriteLine(outputFolder);
                Console.WriteLine("Reaper Framerate:");
                Console.WriteLine(reaperFramerate);
                Console.WriteLine("Requested Software");
                Console.WriteLine(softwareName);
                Console.WriteLine("Requested Output Framerate:");
                Console.WriteLine(targetFramerate);
                Console.WriteLine("Module Data:");
                Console.WriteLine(moduleData);
                Console.WriteLine("Import Module:");
                Console.WriteLine(importModule);
                Console.WriteLine("");

                // Hand the values on to the importers, their dialogs and the error report.
                DrateLor.Properties.Settings.Default.userFilePath = csvFile;
                DrateLor.Properties.Settings.Default.reaperFPS = reaperFramerate.ToString();
                DrateLor.Properties.Settings.Default.outputSoftware = softwareName;
                DrateLor.Properties.Settings.Default.moduleData = moduleData;
                DrateLor.Properties.Settings.Default.importModule = importModule;

              

                // SYNTAX CHECKS

                if (argumentController.csvFile(csvFile) == true)
                    { Console.WriteLine("Syntax Check -reapercsv OK!"); }
                else
                    { panicExit.WithMessage("Reaper CSV File can't be found: " + csvFile, 3, csvFile, false); }

                // Each failed check calls panicExit with its own code from 3 to 7, with the
                // software and import checks sharing code 7, and passes the rejected value as the
                // third argument.
                if (argumentController.outputFolder(outputFolder) == true)
                    { Console.WriteLine("Syntax Check -outfolder OK!"); }
                else
                    { panicExit.WithMessage("Output folder path not available: " + outputFolder, 4, outputFolder, false); }

                // The same framerate check guards both the source and the target rate, so each
                // must be one of the accepted rates.
                if (argumentController.framerate(reaperFramerate) == true)
                    { Console.WriteLine("Syntax Check -reaperframerate OK!"); }
                else
                    { panicExit.WithMessage("Reaper FPS not supported: " + reaperFramerate.ToString(), 5, reaperFramerate.ToString(), false); }

                if (argumentController.framerate(targetFramerate) == true)
                    { Console.WriteLine("Syntax Check -targetframerate OK!"); }
                else
                    { panicExit.WithMessage("Target FPS not supported: " + targetFramerate.ToString(), 6, targetFramerate.ToString(), false); }
                
                if (argumentController.software(softwareName) == true)
                    { Console.WriteLine("Syntax Check -software OK!"); }
                else
                    { panicExit.WithMessage("Requested software not available: " + softwareName, 7, softwareName, false); }

                if (argumentController.import(importModule) == true)
                    { Console.WriteLine("Syntax Check -import OK!"); }
                else
                    { panicExit.WithMessage("Requested import module not available: " + importModule, 7, importModule, false); }
            }
            
            // markerList starts empty. The branches compare importModule by exact, case-sensitive
            // equality, so at most one runs, and a value such as Reaper matches none and leaves
            // the list empty.
            List<Markers> markerList = new List<Markers>();
            
            // REAPER Import
            if (importModule == "reaper")
            {
                Console.WriteLine("IMPORTING WITH REAPER");
                // The -reaperframerate value is passed as the source rate only to the reaper,
                // liveedittrackcsv, liveeditlexml and frameio importers; the cubase, ma2 and hog4
                // importers receive only the file path.
                markerList = reaperImport.import(csvFile, reaperFramerate);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }

            // CUBASE Import
            if (importModule == "cubase")
            {
                Console.WriteLine("IMPORTING WITH CUBASE");
                markerList = CubaseImport.cubaseImport.import(csvFile);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }

            // MA2 Import
            if (importModule == "ma2")
            {
                Console.WriteLine("IMPORTING WITH MA2");
                markerList = MA2Import.MA2Importer.import(csvFile);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }

            // LIVEEDIT TRACK CSV Import
            if (importModule == "liveedittrackcsv")
            {
                Console.WriteLine("IMPORTING WITH LIVEEDIT TRACK CSV");
                markerList = liveeditTrackCsvImport.import(csvFile, reaperFramerate);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }

            // LIVEEDIT LEXML Import
            if (importModule == "liveeditlexml")
            {
                Console.WriteLine("IMPORTING WITH LIVEEDIT LEXML");
                markerList = liveeditLEXMLImport.import(csvFile, reaperFramerate);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }

            // HOG4 Import
            if (importModule == "hog4")
            {
                Console.WriteLine("IMPORTING WITH HOG4");
                markerList = Hog4Import.Hog4Importer.import(csvFile);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }
            
            // FRAMEIO Import
            if (importModule == "frameio")
            {
                Console.WriteLine("IMPORTING WITH FRAMEIO");
                markerList = FrameioImport.import(csvFile, reaperFramerate);
                Console.WriteLine("LIST LENGTH AFTER IMPORT IS: " + markerList.Count.ToString());
            }


            
            // Name of the input file without extension
            string inputFilename = fileManager.GetFilenameWithoutExtention(csvFile);

            // Run the outputManager to generate modules.
            outputManager.Master(markerList, softwareName, targetFramerate, outputFolder, inputFilename, moduleData , importModule);
        }
    }
}
