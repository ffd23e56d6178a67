/*
 * Runs each output module on markers.csv through the reaper import and checks the files it writes.
 * Fixed parts are compared against templates shipped beside the test assembly. Module data is the
 * '#'-separated string passed as -moduledata. Some tests also feed the LEXML sample through
 * ChooseLexml, or a file with no markers. The last tests call the timecode, colour and Watchout
 * helpers directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Reaper_to_AE;
using Xunit;

namespace DrateLor.Tests
{
    /// <summary>
    /// Each output through the command line, from markers.csv (Intro at 00:00:05:00 coloured
    /// FF0000, Verse at 00:01:10:12, 25 fps), then the rules they rest on.
    /// </summary>
    public class OutputTests : TestBase
    {
        private string[] Export(string software, string moduleData, string writtenFile)
        {
            return Convert("markers.csv", "reaper", software, moduleData, writtenFile);
        }

        /// <summary>
        /// Templates are read from Codebase/&lt;module&gt; under the test run's base directory.
        /// </summary>
        private static string[] Shipped(string module, string file)
        {
            return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Codebase", module, file));
        }

        [Fact]
        public void AfterEffects()
        {
            // Each line is seconds$name$label. 70.48 is 1:10 plus 12 frames at 25 fps, and the
            // label is 1 for FF0000 and 0 for no colour, matching findColor below.
            Assert.Equal(new[] { "5.00$Intro$1", "70.48$Verse$0" }, Export("aftereffects", "0", Path.Combine("AfterEffects", "markers.aemark")));
            Assert.Equal(Shipped("AfterEffects", "aescript.txt"), File.ReadAllLines(Path.Combine(outFolder, "AfterEffects", "ReaperImportScript.jsx")));
        }

        [Fact]
        public void Ma2()
        {
            string[] macro = XDocument.Parse(string.Join("\n", Export("ma2", "1#2#3#4#0#0#0#1#0", Path.Combine("MA2", "markers-macro.xml")))).Descendants().Where(e => e.Name.LocalName == "text").Select(e => e.Value).ToArray();
            XDocument timecode = XDocument.Load(Path.Combine(outFolder, "MA2", "markers-timecode.xml"));

            Assert.Contains("Store Cue 1 Sequence $seq_nr /nc", macro);
            Assert.Contains("Label Cue 2 Sequence $seq_nr \"Verse\"", macro);
            // 12 frames at 25 fps become .48 seconds.
            Assert.Contains("Assign Cue 2 Sequence $seq_nr /trig=timecode /trigtime=0H1M10.48S", macro);
            Assert.Contains("Appearance Cue 1 Sequence $seq_nr /r=51 /g=0 /b=0", macro);
            Assert.Contains("Import \"markers-timecode\"  At Timecode 4", macro);
            // 150 and 2114 are 5 s and 70.48 s times 30, with the second cut down from 2114.4.
            Assert.Equal(new[] { "150", "2114" }, timecode.Descendants().Where(e => e.Name.LocalName == "Event" && e.Attribute("time") != null).Select(e => e.Attribute("time").Value));
        }

        [Fact]
        public void Ma2SequenceOnlyAndMasterTrackFlags()
        {
            // A ninth field of 1 writes the sequence macro alone, with no timecode file and no
            // drive or import lines.
            string[] sequenceOnly = Export("ma2", "1#2#3#4#0#0#0#1#1", Path.Combine("MA2", "markers-macro.xml"));

            // This holds because each test instance gets its own new output folder.
            Assert.False(File.Exists(Path.Combine(outFolder, "MA2", "markers-timecode.xml")));
            Assert.DoesNotContain(sequenceOnly, line => line.Contains("SelectDrive") || line.Contains("Import \""));

            // With eight fields the timecode file is written, and an eighth field of 1 adds the
            // Master fader command, while 0 leaves it out.
            Export("ma2", "1#2#3#4#0#0#0#1", Path.Combine("MA2", "markers-timecode.xml"));
            Assert.Contains("fader_command=\"Master\"", File.ReadAllText(Path.Combine(outFolder, "MA2", "markers-timecode.xml")));

            Assert.DoesNotContain("fader_command", string.Join("\n", Export("ma2", "1#2#3#4#0#0#0#0", Path.Combine("MA2", "markers-timecode.xml"))));
        }

        [Fact]
        public void Ma3()
        {
            string[] macro = XDocument.Parse(string.Join("\n", Export("ma3", "1#2#3#4", Path.Combine("MA3", "markers-macro.xml")))).Descendants("MacroLine").Select(e => e.Attribute("Command").Value).ToArray();
            XElement[] events = XDocument.Load(Path.Combine(outFolder, "MA3", "markers-timecode.xml")).Descendants("CmdEvent").ToArray();

            // Values 1, 2 and 3 of the module data show up as sequence 1 and page 2.3. The macro
            // starts with ClearAll and labels the sequence with the file name.
            Assert.Equal(new[] { "ClearAll", "Store Cue 1 Sequence 1 /nc", "Label Sequence 1 Cue 1 \"Intro\"", "Store Cue 2 Sequence 1 /nc", "Label Sequence 1 Cue 2 \"Verse\"", "Label Sequence 1 \"markers\"", "Assign Sequence 1 At Page 2.3" }, macro);
            Assert.Equal(new[] { "150s", "2114s" }, events.Select(e => e.Attribute("Time").Value));
            Assert.Equal("ShowData.DataPools.Default.Sequences.Sequence 1.Cue 2", events[1].Element("RealtimeCmd").Attribute("ValCueDestination").Value);

            // An ampersand in a name (the LEXML import keeps it), and a project without markers.
            ChooseLexml(1, 1, false);
            // XDocument.Parse accepts the macro and the label holds a literal '&', so the file had
            // it escaped. The LEXML markers start at cue 0.
            Assert.Contains("Label Sequence 1 Cue 0 \"CAM1 Wide & slow\"", XDocument.Parse(string.Join("\n", Convert("scenes.lexml", "liveeditlexml", "ma3", "1#2#3#4", Path.Combine("MA3", "scenes-macro.xml")))).Descendants("MacroLine").Select(e => e.Attribute("Command").Value));
            Convert("no-markers.csv", "reaper", "ma3", "1#2#3#4", Path.Combine("MA3", "no-markers-macro.xml"));
            // With no markers, a timecode file is still written; it parses and has no events.
            Assert.Empty(XDocument.Load(Path.Combine(outFolder, "MA3", "no-markers-timecode.xml")).Descendants("CmdEvent"));
        }

        [Fact]
        public void Watchout()
        {
            string[] lines = Export("watchout", "0", Path.Combine("Watchout", "markers.txt"));
            string[] start = Shipped("Watchout", "template-start.txt");
            string[] end = Shipped("Watchout", "template-end.txt");

            Assert.Equal(start, lines.Take(start.Length));
            // The output is the start template, then the generated lines, then the end template,
            // unchanged.
            Assert.Equal(end, lines.Skip(lines.Length - end.Length));
            // The first name entry is the file name, followed by each marker.
            Assert.Equal(new[] { "\"markers\", // mName", "\"Intro\", // mName", "\"Verse\", // mName" }, lines.Where(l => l.EndsWith("// mName") && l.StartsWith("\"")));
            // A zero entry for the file comes first. Times under a minute are plain seconds, and
            // 70.48 s is written as 1:10.48.
            Assert.Equal(new[] { "{ 0.00, 0.001 }, // mTime MStart MDuration", "{ 5.00, 0.001 }, // mTime MStart MDuration", "{ 1:10.48, 0.001 }, // mTime MStart MDuration" }, lines.Where(l => l.EndsWith("// mTime MStart MDuration")));

            // Every brace outside strings and comments is closed, in order.
            int depth = 0;
            foreach (string line in lines)
            {
                bool inString = false;
                // The scan stops at a // outside a string, so braces in comments are not counted.
                // A quote toggles string state, with no escape handling.
                for (int i = 0; i < line.Length && !(!inString && line[i] == '/' && i + 1 < line.Length && line[i + 1] == '/'); i++)
                {
                    if (line[i] == '"') inString = !inString;
                    if (!inString && line[i] == '{') depth++;
                    if (!inString && line[i] == '}') depth--;
                    Assert.True(depth >= 0);
                }
            }
            Assert.Equal(0, depth);

            // Hundredths keep two digits, and the minutes stay when the hours are set.
            Assert.Equal("1:0:5.04", global::Watchout.timeconverter.TimestampGenerator(new double[] { 1, 0, 5, 1, 25 }));
        }

        [Fact]
        public void WatchoutFirstCueOpensTheValuesAndTheLastHasNoComma()
        {
            string path = Path.Combine(Directory.CreateDirectory(outFolder).FullName, "cues.txt");

            // Cues are appended to the same file in call order, and the two flags on the first and
            // last calls decide the braces and final comma checked below.
            global::Watchout.master.AddCue("1.0", "first", true, true, path);
            global::Watchout.master.AddCue("2.0", "middle", false, false, path);
            global::Watchout.master.AddCue("3.0", "last", true, false, path);
            string[] lines = File.ReadAllLines(path);

            // Only lines ending in '{' or starting with '}' are compared: the last cue closes with
            // "}" where the one before it has "},".
            Assert.Equal(new[] { "{", "}" , "ControlCue {", "},", "ControlCue {", "}" }, lines.Where(l => l.EndsWith("{") || l.StartsWith("}")));
        }

        [Fact]
        public void MagicQ()
        {
            // The 10 in the third field adds 10 s, so 5 s becomes 15.00 and 1:10:12 becomes
            // 1:20.12, with frames after the dot. A Start row at zero comes first.
            Assert.Equal(new[] { "00:00:00.00,Start", "00:00:15.00,Intro", "00:01:20.12,Verse" }, Export("magicq", "0#0#10#0", Path.Combine("MagicQ", "markers.csv")));
        }

        [Fact]
        public void Blender()
        {
            // At 25 fps, Intro is 5×25 = 125 and Verse is 70×25+12 = 1762. frame_end 2012 is 250
            // frames after the last marker, and it doubles to 4024 at rate 50.
            Assert.Equal(new[] { "import bpy", "scene = bpy.context.scene", "bpy.context.scene.render.fps = 25", "scene.frame_start = 0", "scene.frame_end = 2012", "scene.timeline_markers.new('Intro', frame=125)", "scene.timeline_markers.new('Verse', frame=1762)" }, Export("blender", "0", Path.Combine("Blender", "markers.py")));

            // The scene end is counted at the target rate, as the markers are.
            Assert.Equal("scene.frame_end = 4024", Convert("markers.csv", "reaper", "blender", "0", Path.Combine("Blender", "markers.py"), "50")[4]);
            // With no markers, only the header lines remain and frame_end is 0.
            Assert.Equal(new[] { "import bpy", "scene = bpy.context.scene", "bpy.context.scene.render.fps = 25", "scene.frame_start = 0", "scene.frame_end = 0" }, Convert("no-markers.csv", "reaper", "blender", "0", Path.Combine("Blender", "no-markers.py")));
        }

        [Fact]
        public void LiveEdit()
        {
            Export("liveedit", "0", Path.Combine("LiveEdit", "markers.lexml"));
            XElement[] cues = XDocument.Load(Path.Combine(outFolder, "LiveEdit", "markers.lexml")).Descendants("cue").ToArray();

            Assert.Equal(new[] { "Intro", "Verse" }, cues.Select(c => c.Attribute("desc").Value));
            // Starts are in milliseconds: 12 frames at 25 fps is 480 ms, so 1:10:12 gives 70480.
            Assert.Equal(new[] { "5000", "70480" }, cues.Select(c => c.Attribute("start").Value));

            ChooseLexml(1, 1, false);
            Convert("scenes.lexml", "liveeditlexml", "liveedit", "0", Path.Combine("LiveEdit", "scenes.lexml"));
            Assert.Equal(new[] { "CAM1 Wide & slow", "CAM2" }, XDocument.Load(Path.Combine(outFolder, "LiveEdit", "scenes.lexml")).Descendants("cue").Select(c => c.Attribute("desc").Value));
        }

        [Fact]
        public void Hog4()
        {
            Export("hog4", "0#0#10#0#3", Path.Combine("HOG4", "markers.xml"));
            XElement cuelist = XDocument.Load(Path.Combine(outFolder, "HOG4", "markers.xml")).Descendants("Cuelist").Single();

            // The fifth module field, 3, becomes the cuelist number.
            Assert.Equal("3", cuelist.Attribute("number").Value);
            Assert.Equal(new[] { "Intro", "Verse" }, cuelist.Elements("Cue").Select(c => c.Attribute("name").Value));
            // Times carry the same 10 s offset from the third field as the magicq output.
            Assert.Equal(new[] { "00:00:15.00", "00:01:20.12" }, cuelist.Elements("Cue").Select(c => c.Attribute("time").Value));
        }

        [Fact]
        public void TimecodeConversions()
        {
            // Only the frame field is rescaled, and the result stays below the target rate.
            Assert.Equal(new double[] { 1, 2, 3, 48, 100 }, timecode.Converter(new double[] { 1, 2, 3, 12, 25 }, 100));
            // 12 frames at 25 fps become 48 at 100. 999/1000 at 30 is 29.97, cut to 29, so the
            // result stays below 30.
            Assert.Equal(new double[] { 0, 0, 0, 29, 30 }, timecode.Converter(new double[] { 0, 0, 0, 999, 1000 }, 30));

            // Offsets carry into the next field, and a negative one borrows and stops at hour 0.
            Assert.Equal(new double[] { 0, 1, 0, 5, 25 }, timecode.Offset(new double[] { 0, 0, 59, 20, 25 }, new double[] { 0, 0, 0, 10, 25 }));
            // Subtracting one frame from hour 1 borrows down to 0:59:59:24.
            Assert.Equal(new double[] { 0, 59, 59, 24, 25 }, timecode.Offset(new double[] { 1, 0, 0, 0, 25 }, new double[] { 0, 0, 0, 1, 25 }, true));
            // Subtracting 1 s from zero wraps minutes and seconds to 59:59 but leaves the hour at
            // 0.
            Assert.Equal(new double[] { 0, 59, 59, 0, 25 }, timecode.Offset(new double[] { 0, 0, 0, 0, 25 }, new double[] { 0, 0, 1, 0, 25 }, true));

            Assert.Equal(90010, timecode.GetAbsoluteFrame(new double[] { 1, 0, 0, 10, 25 }));
            // 1480 ms is 1 s and 480 ms, which is 12 frames at 25 fps.
            Assert.Equal(new double[] { 0, 0, 1, 12, 25 }, timecode.MillisecondToTimecode(1480, 25));
        }

        [Fact]
        public void ColoursMapToLabels()
        {
            // Colours outside the map, and the empty string, give label 0.
            Assert.Equal(new[] { 0, 1, 2, 6, 0, 9 }, new[] { "", "FF0000", "FFFF00", "FFFF99", "808080", "00FF00" }.Select(global::AfterEffects.color.findColor));
            // A leading '#' is not stripped, so "#FF0000" gives 0 while "FF0000" gives 1.
            Assert.Equal(new[] { 0, 4, 1, 3, 0 }, new[] { "", "FF9900", "FF0000", "00FF00", "#FF0000" }.Select(LiveeditOutput.color.findColor));
        }
    }
}
