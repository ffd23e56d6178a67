/*
 * Imports Frame.io comment exports from CSV into markers through a dialog. LoadComments reads the
 * six mapped columns with CsvHelper and strips one character from each end of every field. import
 * hands those comments to frameioimportpopup and returns the list the dialog produces. An empty
 * file or an empty result is reported through panicExit.WithMessage and gives null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using CsvHelper;
using CsvHelper.Configuration;

namespace Reaper_to_AE
{
    public class FrameioImport
    {
        public static List<Markers> import(string sourceFilePath, double argsReaperFramerate)
        {
            // Load the comments
            System.Diagnostics.Debug.WriteLine("Entering FrameIO Import module");
            List<FrameComment> comments = LoadComments(sourceFilePath);

            if (comments.Count > 0)
            {
                DrateLor.Codebase.IMPORT.FRAME_IO.frameioimportpopup frimt = new DrateLor.Codebase.IMPORT.FRAME_IO.frameioimportpopup();
                frimt.comments = comments;
                // ShowDialog blocks until the dialog closes, so result is read only after the user
                // has finished with it.
                frimt.ShowDialog();

                if (frimt.result.Count > 0)
                {
                    return frimt.result;
                }
                else
                {
                    // Codes 55 and 59 tell a file with no comments apart from a dialog that
                    // returned no markers. Both paths return null, so callers must handle that.
                    panicExit.WithMessage("Frameio CSV Import - Popup returned list with less than 0 items", 59, "", true);
                    return null;
                }
            }
            else
            {
                panicExit.WithMessage("Frameio CSV Import - No comments found in file", 55, "", true);
                return null;
            }
        }

        private static List<FrameComment> LoadComments(string sourceFilePath)
        {
            // Make an empty list
            List<FrameComment> loadedComments = new List<FrameComment>();

            // Open the file for reading
            using (var reader = new StreamReader(sourceFilePath))
            using (var csv = new CsvReader(reader, CultureInfo.InvariantCulture, false))
            {
                // Load the file to the class
                csv.Context.RegisterClassMap<FrameCommentMap>();
                // GetRecords reads lazily as it is enumerated, so the loop must stay inside the
                // using blocks that keep the reader open.
                var records = csv.GetRecords<FrameComment>();

                // Trim away all the additional '' char
                foreach (FrameComment comment in records)
                {
                    // File also loses its extension after trimming, so a quoted "intro.mov"
                    // becomes "intro".
                    loadedComments.Add(new FrameComment
                    {
                        Team = TrimQuotationmarks(comment.Team),
                        Project = TrimQuotationmarks(comment.Project),
                        File = fileManager.GetFilenameWithoutExtention(TrimQuotationmarks(comment.File)),
                        Commenter = TrimQuotationmarks(comment.Commenter),
                        Comment = TrimQuotationmarks(comment.Comment),
                        TimecodeSource = TrimQuotationmarks(comment.TimecodeSource)
                    });
                }
            }

            // Return comments
            return loadedComments;
        }

        /// <summary>
        /// Drops the first and last character without checking that they are quotes. So '"Intro"'
        /// becomes 'Intro' and 'ab' becomes '', and a one-character or null input is caught and
        /// also returns "".
        /// </summary>
        static string TrimQuotationmarks(string src)
        {
            // Return value
            string dst = "";

            // Trim
            try
            {
                dst = src.Substring(1, src.Length - 2);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("Cannot trim string from quotationmarks: " + src);
            }

            // Return
            return dst;
        }
    }

    public class FrameComment
    {
        public string Team { get; set; }
        public string Project { get; set; }
        public string File { get; set; }
        public string Commenter { get; set; }
        public string Comment { get; set; }
        public string TimecodeSource { get; set; }

        /// <summary>
        /// Not part of FrameCommentMap and not set by LoadComments, so every loaded comment starts
        /// as true.
        /// </summary>
        public Boolean enabled = true;
    }

    public sealed class FrameCommentMap : ClassMap<FrameComment>
    {
        public FrameCommentMap()
        {
            // Fill the class only with data we care about
            Map(m => m.Team).Name("Team");
            Map(m => m.Project).Name("Project");
            Map(m => m.File).Name("File");
            Map(m => m.Commenter).Name("Commenter");
            Map(m => m.Comment).Name("Comment");
            // The CSV header "Timecode Source" contains a space, so it is mapped by name to
            // TimecodeSource. Columns not listed here are ignored.
            Map(m => m.TimecodeSource).Name("Timecode Source");
        }
    }
}
