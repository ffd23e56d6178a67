/*
 * Writes the grandMA2 timecode show XML in three appending calls that must run in order on an
 * empty file. createNewTimecode opens the document, a Timecode element with a length and an
 * offset, one Track whose Object points at the executor, and an open SubTrack. addEvent adds one
 * Goto event per cue inside that SubTrack. closeTimecode closes the SubTrack, optionally adds a
 * master fader SubTrack, and closes the remaining elements.
 */
using System;
using Reaper_to_AE;

namespace MA2
{
    class timecodeItem
    {
        public static void createNewTimecode (string timecodeFilePath, string projectName, string mData, string tcLength)
        {
            int sequenceNumber = moduleDataHandler.getSequenceNumber(mData);
            int execPage = moduleDataHandler.getExecPage(mData);
            int execNumber = moduleDataHandler.getExecNumber(mData);
            int timecodePoolItem = moduleDataHandler.getTimecodePoolItem(mData);

            int timeOffsetHour = moduleDataHandler.getOffsetHour(mData);
            int timeOffsetMinute = moduleDataHandler.getOffsetMinute(mData);
            int timeOffsetSecond = moduleDataHandler.getOffsetSecond(mData);

            fileManager.AppendLine(timecodeFilePath, @"<?xml version=""1.0"" encoding=""utf-8""?>");
            fileManager.AppendLine(timecodeFilePath, @"<?xml-stylesheet type=""text/xsl"" href=""styles/timecode@sheet.xsl""?>");
            fileManager.AppendLine(timecodeFilePath, @"<MA xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.malighting.de/grandma2/xml/MA"" xsi:schemaLocation=""http://schemas.malighting.de/grandma2/xml/MA http://schemas.malighting.de/grandma2/xml/3.2.2/MA.xsd"" major_vers=""3"" minor_vers=""2"" stream_vers=""0"">");
            fileManager.AppendLine(timecodeFilePath, "	<Info datetime=\"2020-01-01T00:00:01\" showfile=\"ReaMarker\" />");

            // The whole-second offset becomes a 30 fps frame count, so 1 hour, 0 minutes, 0
            // seconds gives 108000.
            string timecodeOffset = timeconverter.TimecodePoolOffsetConverter(timeOffsetHour, timeOffsetMinute, timeOffsetSecond).ToString();
            fileManager.AppendLine(timecodeFilePath, "	<Timecode index=\"0\" lenght=\"" + tcLength + "\" offset=\"" + timecodeOffset + "\">");
            fileManager.AppendLine(timecodeFilePath, "		<Track index=\"0\" active=\"true\" expanded=\"true\">");
            // The Object is named after the project and "page.number". Its No values list two
            // fixed numbers followed by the executor page and executor number.
            fileManager.AppendLine(timecodeFilePath, "			<Object name=\"" + projectName + " " + execPage + "." + execNumber + "\">");
            fileManager.AppendLine(timecodeFilePath, "				<No>30</No>");
            fileManager.AppendLine(timecodeFilePath, "				<No>1</No>");
            fileManager.AppendLine(timecodeFilePath, "				<No>" + execPage + "</No>");
            fileManager.AppendLine(timecodeFilePath, "				<No>" + execNumber + "</No>");
            fileManager.AppendLine(timecodeFilePath, "			</Object>");
            fileManager.AppendLine(timecodeFilePath, "			<SubTrack index=\"0\">");
        }

        public static void addEvent(string timecodeFilePath, int eventIndex, int stepIndex, string cueName, int cueNumber, int seqNumber, string timestamp)
        {
            // The time attribute takes the 30 fps frame count from timeconverter. The step is
            // 1-based and matches the step numbers in the Cue path below.
            fileManager.AppendLine(timecodeFilePath, "				<Event index=\"" + eventIndex + "\" time=\"" + timestamp + "\" command=\"Goto\" pressed=\"true\" step=\"" + stepIndex + "\">");
            fileManager.AppendLine(timecodeFilePath, "					<Cue name=\"" + cueName + " " + cueNumber + "\">");
            fileManager.AppendLine(timecodeFilePath, "						<No>1</No>");
            fileManager.AppendLine(timecodeFilePath, "						<No>" + seqNumber + "</No>");
            fileManager.AppendLine(timecodeFilePath, "						<No>" + stepIndex + "</No>");
            fileManager.AppendLine(timecodeFilePath, "					</Cue>");
            fileManager.AppendLine(timecodeFilePath, "				</Event>");
        }

        public static void closeTimecode(string timecodeFilePath, string mData)
        {
            bool masterTrackEnabled = moduleDataHandler.getMastertrackEnabled(mData);

            fileManager.AppendLine(timecodeFilePath, "			</SubTrack>");

            // If field 7 is 1, a second SubTrack is added with a single Master fader event at
            // level 1.
            if (masterTrackEnabled)
            {
                fileManager.AppendLine(timecodeFilePath, "			<SubTrack index=\"1\" fader_command=\"Master\">");
                fileManager.AppendLine(timecodeFilePath, "				<Event index=\"0\" fader_level=\"1\" />");
                fileManager.AppendLine(timecodeFilePath, "			</SubTrack>");
            }

            fileManager.AppendLine(timecodeFilePath, "		</Track>");
            fileManager.AppendLine(timecodeFilePath, "	</Timecode>");
            fileManager.AppendLine(timecodeFilePath, "</MA>");
        }
    }
}
