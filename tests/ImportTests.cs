/*
 * Runs each importer through TestBase.Convert into the reaper output at 25 fps and compares the
 * written csv. Dialogs are answered through WhenDialogOpens, which is set up before the run
 * because the run blocks while a dialog is shown. The last tests call the parsers directly and
 * check their five-part timecodes: hours, minutes, seconds, frames and rate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrateLor.Codebase.IMPORT.FRAME_IO;
using DrateLor.Codebase.IMPORT.HOG4;
using DrateLor.Codebase.IMPORT.MA2;
using Reaper_to_AE;
using Xunit;

namespace DrateLor.Tests
{
    /// <summary>
    /// Each import through the command line into the Reaper output, then the rules they rest on.
    /// </summary>
    public class ImportTests : TestBase
    {
        private string[] ImportToReaper(string input, string import)
        {
            // The written file is named after the input, with a .csv extension, under the Reaper
            // folder, and "0" is passed as module data.
            return Convert(input, import, "reaper", "0", Path.Combine("Reaper", Path.GetFileNameWithoutExtension(input) + ".csv"));
        }

        [Fact]
        public void LiveEditTrackCsv()
        {
            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Walk in,0:00:02:10,", "M2,Doors,0:00:20:00," }, ImportToReaper("liveedit-track.csv", "liveedittrackcsv"));
        }

        [Fact]
        public void Cubase()
        {
            Assert.Equal("M1,Verse,0:00:02:00,", ImportToReaper("cubase.xml", "cubase")[1]);
        }

        [Fact]
        public void Ma2WithOneTrackOpensNoDialog()
        {
            // Rows keep source order, not time order: M1 at 2 minutes comes before M2 at 10
            // frames. No dialog handler is set, because one track opens no dialog.
            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Intro 1,0:02:04:04,", "M2,Early 2,0:00:00:10," }, ImportToReaper("ma2-one-track.xml", "ma2"));
        }

        [Fact]
        public void Ma2WithTwoTracksTakesTheTrackChosenInTheDialog()
        {
            // Index 1 is the second entry, and pressing Import stores that entry's number.
            WhenDialogOpens<MA2importpopup>(dialog =>
            {
                Find<ComboBox>(dialog, "trackPicker").SelectedIndex = 1;
                Press(Find<Button>(dialog, "applyButton"));
            });

            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Hit 1,0:00:03:00," }, ImportToReaper("ma2-two-tracks.xml", "ma2"));
        }

        [Fact]
        public void Hog4TakesTheCuelistChosenInTheDialog()
        {
            WhenDialogOpens<HOG4importpopup>(dialog =>
            {
                Find<ComboBox>(dialog, "trackPicker").SelectedIndex = 1;
                Press(Find<Button>(dialog, "applyButton"));
            });

            // The third cue has no name and still gets a row.
            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Bang,0:00:05:12,", "M2,Out,0:01:00:00,", "M3,,0:01:10:00," }, ImportToReaper("hog4.xml", "hog4"));
        }

        [Fact]
        public void LiveEditLexmlTakesTheSceneAndTrackChosenInTheDialog()
        {
            // Scene 1 and track 1 with the region offset on put both cues in hour 1.
            ChooseLexml(1, 1, true);

            Assert.Equal(new[] { "#,Name,Start,Color", "M1,CAM1 Wide & slow,1:00:02:00,", "M2,CAM2,1:00:02:12," }, ImportToReaper("scenes.lexml", "liveeditlexml"));
        }

        [Fact]
        public void LiveEditLexmlAddsTheRegionOffsetOnlyWhenAsked()
        {
            ChooseLexml(1, 0, false);

            // The same file without the offset stays in hour 0.
            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Not this,0:00:01:00," }, ImportToReaper("scenes.lexml", "liveeditlexml"));
        }

        [Fact]
        public void LiveEditLexmlForgetsTheTrackOfAnotherScene()
        {
            WhenDialogOpens<LiveEditLEXMLimportpopup>(dialog =>
            {
                Find<ComboBox>(dialog, "scenePicker").SelectedIndex = 1;
                Find<ComboBox>(dialog, "trackPicker").SelectedIndex = 1;
                // Track 1 is picked under scene 1, then scene 0 is picked again. The single Intro
                // row shows the earlier track pick was not kept.
                Find<ComboBox>(dialog, "scenePicker").SelectedIndex = 0;
                Press(Find<PictureBox>(dialog, "exportButton"));
            });

            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Intro,0:00:01:12," }, ImportToReaper("scenes.lexml", "liveeditlexml"));
        }

        private void ChooseComments(int author, bool includeAuthor, int offsetSeconds, bool nudge)
        {
            WhenDialogOpens<frameioimportpopup>(dialog =>
            {
                Find<ComboBox>(dialog, "authorsPicker").SelectedIndex = author;
                Find<CheckBox>(dialog, "includeAuthorCheckbox").Checked = includeAuthor;
                Find<NumericUpDown>(dialog, "secoundUpDown").Value = offsetSeconds;
                Find<CheckBox>(dialog, "nudgeCheckbox").Checked = nudge;
                Press(Find<PictureBox>(dialog, "exportButton"));
            });
        }

        [Fact]
        public void FrameioSortsCommentsAndNudgesEqualTimecodes()
        {
            ChooseComments(0, true, 0, true);

            // Cut and Trim share 0:00:05:00, so the nudge moves the second one frame on, to 05:01.
            // Rows are in time order, and each name gets its author prefix.
            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Bob: Cut,0:00:05:00,", "M2,Bob: Trim,0:00:05:01,", "M3,Alice: Fix. colour,0:00:10:00," }, ImportToReaper("frameio.csv", "frameio"));
        }

        [Fact]
        public void FrameioKeepsTheChosenAuthorAndAddsTheOffset()
        {
            // Author index 2 keeps only Cut and Trim, without prefix. The 2-second offset moves
            // 05:00 to 07:00, and without the nudge both stay equal.
            ChooseComments(2, false, 2, false);

            Assert.Equal(new[] { "#,Name,Start,Color", "M1,Cut,0:00:07:00,", "M2,Trim,0:00:07:00," }, ImportToReaper("frameio.csv", "frameio"));
        }

        [Fact]
        public void OpenCsvKeepsMarkerRowsAndSixCharacterColours()
        {
            List<Markers> markers = openCSV.parse(Data("colours.csv"));

            // Only marker rows are kept, and the cue number is the digits after "M", so M12 gives
            // 12.
            Assert.Equal(new[] { "M1", "M2", "M3", "M12" }, markers.Select(m => m.markerID));
            Assert.Equal(new[] { 1, 2, 3, 12 }, markers.Select(m => m.cueNumber));
            Assert.Equal(new[] { true, false, false, true }, markers.Select(m => m.isColored));
            // Rows without a six-character colour are uncoloured, with an empty string, and kept
            // colours keep their case.
            Assert.Equal(new[] { "FF0000", "", "", "00ff00" }, markers.Select(m => m.hexColor));
        }

        [Fact]
        public void CubaseTicksBecomeHundredthsAndMarkersWithoutIdAreDropped()
        {
            List<Markers> markers = CubaseImport.cubaseImport.import(Data("cubase.xml"));

            Assert.Equal(new[] { "Verse", "Late" }, markers.Select(m => m.markerName));
            // Cubase times use rate 100, so Verse at 2 s and 0 hundredths is written as 0:00:02:00
            // in the reaper output at 25 fps.
            Assert.Equal(new double[] { 0, 0, 2, 0, 100 }, markers[0].timecodeStart);
            Assert.Equal(new double[] { 1, 0, 1, 50, 100 }, markers[1].timecodeStart);
        }

        [Fact]
        public void Ma2FramesAt30BecomeHundredths()
        {
            List<Markers> markers = MA2Import.MA2Importer.import(Data("ma2-one-track.xml"));

            Assert.Equal(new double[] { 0, 2, 4, 17, 100 }, markers[0].timecodeStart);
            // In hundredths at rate 100, 40 becomes frame 10 and 17 becomes frame 4 (4.25 cut
            // down) at 25 fps, as the one-track test shows.
            Assert.Equal(new double[] { 0, 0, 0, 40, 100 }, markers[1].timecodeStart);
            Assert.Equal(new[] { 1, 2 }, markers.Select(m => m.cueNumber));
        }
    }
}
