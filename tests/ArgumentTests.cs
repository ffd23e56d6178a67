/*
 * Checks the argument validators that Program.Run uses before it gives up through panicExit. Also
 * checks a full run whose decimal rate is given under a German culture, and the usage text printed
 * for an empty argument list. Each test works in the fresh output folder from TestBase.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Reaper_to_AE;
using Xunit;

namespace DrateLor.Tests
{
    /// <summary>
    /// The checks Program.Run makes before it calls panicExit, and a run with no arguments.
    /// </summary>
    public class ArgumentTests : TestBase
    {
        [Fact]
        public void InputFileMustExistWithAKnownExtensionInOneCase()
        {
            // The validator checks that the file exists, so the files are created, empty, in a new
            // folder.
            string folder = Directory.CreateDirectory(outFolder).FullName;
            foreach (string name in new[] { "a.csv", "b.XML", "c.lexml", "d.Csv", "e.txt" })
            {
                File.WriteAllText(Path.Combine(folder, name), "");
            }

            Assert.True(argumentController.csvFile(Path.Combine(folder, "a.csv")));
            Assert.True(argumentController.csvFile(Path.Combine(folder, "b.XML")));
            Assert.True(argumentController.csvFile(Path.Combine(folder, "c.lexml")));
            // Extension matching is case-exact: ".csv", ".XML" and ".lexml" pass but ".Csv" fails.
            Assert.False(argumentController.csvFile(Path.Combine(folder, "d.Csv")));
            Assert.False(argumentController.csvFile(Path.Combine(folder, "e.txt")));
            // A known extension is not enough when the file is missing.
            Assert.False(argumentController.csvFile(Path.Combine(folder, "missing.csv")));
        }

        [Fact]
        public void MissingOutputFolderIsCreated()
        {
            string folder = Path.Combine(outFolder, "new", "deeper");

            // Two missing folder levels are created in one call.
            Assert.True(argumentController.outputFolder(folder));
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void OnlySupportedFrameratesAndNamesPass()
        {
            Assert.True(argumentController.framerate(25));
            Assert.True(argumentController.framerate(100));
            // Only listed rates pass: 25 and 100 are accepted, while 29 and the fractional 29.97
            // are refused.
            Assert.False(argumentController.framerate(29));
            Assert.False(argumentController.framerate(29.97));

            Assert.True(argumentController.software("hog4"));
            Assert.False(argumentController.software("AfterEffects"));
            Assert.True(argumentController.import("liveedittrackcsv"));
            Assert.False(argumentController.import("watchout"));
        }

        [Fact]
        public void ModuledataMayBeLeftOutAndRatesTakeADotInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator, so "25.0" reads as 25 only if Run parses
            // with a fixed culture. The culture is restored in finally so later tests are
            // unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Program.Run(new[] { "-reapercsv", Data("markers.csv"), "-outfolder", outFolder, "-reaperframerate", "25.0", "-software", "reaper", "-targetframerate", "25", "-import", "reaper" });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Row 2 matches the plain reaper-to-reaper run, so 25.0 was taken as 25 and leaving
            // out -moduledata caused no failure.
            Assert.Equal("M2,Verse,0:01:10:12,", File.ReadAllLines(Path.Combine(outFolder, "Reaper", "markers.csv"))[2]);
        }

        [Fact]
        public void NoArgumentsPrintsTheSyntaxAndReturns()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Run(new string[0]);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.StartsWith("NO ARGUMENTS! Syntax:" + Environment.NewLine + "-reapercsv ", output.ToString());
            // The usage text is printed, but the output stage never starts.
            Assert.DoesNotContain("OUTPUT MANAGER", output.ToString());
        }
    }
}
