/*
 * Writes the XML for a grandMA3 timecode object line by line through fileManager.
 * createNewTimecode opens the document and its nested elements down to CmdSubTrack. addEvent
 * appends one command event, and closeTimecode closes those elements in reverse order. Calls must
 * come in that order, once each for the open and close steps, or the nesting breaks.
 */
using Reaper_to_AE;

namespace MA3 {
    class timecodeItem {
        /// <summary>
        /// Writes the header, a Timecode element whose Duration is tcLength, and a Track targeting
        /// the sequence taken from field 0 of mData. It leaves CmdSubTrack open for addEvent.
        /// </summary>
        public static void createNewTimecode(string timecodeFilePath, string projectName, string mData, string tcLength) {
            int seqNo = moduleDataHandler.getSequenceNumber(mData);
            int execPage = moduleDataHandler.getExecPage(mData);
            int execNo = moduleDataHandler.getExecNumber(mData);
            int timecodePoolItem = moduleDataHandler.getTimecodePoolItem(mData);

            fileManager.AppendLine(timecodeFilePath, @"<?xml version=""1.0"" encoding=""UTF-8""?>");
            fileManager.AppendLine(timecodeFilePath, @"<GMA3 DataVersion=""1.1.4.2"">");
            fileManager.AppendLine(timecodeFilePath, @"    <Timecode Guid=""00 00 00 00 24 01 00 00 32 DF 11 6F A5 22 33 D9"" Duration=""" + tcLength + @""" LoopCount=""0"" TCSlot=""-2"" SwitchOff=""Keep Playbacks"">");
            fileManager.AppendLine(timecodeFilePath, @"        <TrackGroup Play="""" Rec="""">");
            fileManager.AppendLine(timecodeFilePath, @"            <Track Guid=""00 00 00 00 29 00 00 00 18 DF 11 6F 38 42 31 D9"" Target=""ShowData.DataPools.Default.Sequences.Sequence " + seqNo + @""" Play="""" Rec="""">");
            fileManager.AppendLine(timecodeFilePath, @"                <TimeRange Guid=""00 00 00 00 23 48 00 00 19 DF 11 6F 38 42 31 D9"" Play="""" Rec="""">");
            fileManager.AppendLine(timecodeFilePath, @"                    <CmdSubTrack>");
        }

        public static void addEvent(string timecodeFilePath, int eventIndex, int stepIndex, string cueName, int cueNumber, int seqNumber, string timestamp, int execPage, int execNumber) {
            // Each event is a Go+ at the given timestamp with "s" appended. It is aimed at cue
            // cueNumber of the sequence, with the page and executor used in the Caller path.
            fileManager.AppendLine(timecodeFilePath, @"                        <CmdEvent Name=""Go+"" Time=""" + timestamp + @"s"">");
            fileManager.AppendLine(timecodeFilePath, @"                            <RealtimeCmd Type=""Key"" Source=""Original"" UserProfile=""0"" Status=""On"" IsRealtime=""1"" IsXFade=""0"" IgnoreFollow=""0"" IgnoreCommand=""0"" Assert=""0"" IgnoreNetwork=""0"" FromTriggerNode=""0"" IgnoreExecTime=""0"" IssuedByTimecode=""0"" FromLocalHardwareFader=""1"" Object=""ShowData.DataPools.Default.Sequences.Sequence " + seqNumber + @""" Caller=""ShowData.DataPools.Default.Pages.Page " + execPage + @".Exec " + execNumber + @" : Sequence " + seqNumber + @""" ExecToken=""Go+"" ValCueDestination=""ShowData.DataPools.Default.Sequences.Sequence " + seqNumber + @".Cue "+ cueNumber +@""" />");
            fileManager.AppendLine(timecodeFilePath, @"                        </CmdEvent>");
        }

        /// <summary>
        /// Closes the six elements opened by createNewTimecode, innermost first, which finishes the
        /// document.
        /// </summary>
        public static void closeTimecode(string timecodeFilePath) {
            fileManager.AppendLine(timecodeFilePath, @"                    </CmdSubTrack>");
            fileManager.AppendLine(timecodeFilePath, @"                </TimeRange>");
            fileManager.AppendLine(timecodeFilePath, @"            </Track>");
            fileManager.AppendLine(timecodeFilePath, @"        </TrackGroup>");
            fileManager.AppendLine(timecodeFilePath, @"    </Timecode>");
            fileManager.AppendLine(timecodeFilePath, @"</GMA3>");
        }
    }
}
