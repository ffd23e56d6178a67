/*
 * Writes a grandMA2 macro XML file only by appending lines. createNewMacro writes the declaration,
 * the MA root, the Info element and an opening Macro element named after the project. Each
 * addMacroLine then adds one Macroline, and closeMacro closes both elements. The calls must run in
 * that order on a file that starts empty.
 */
using Reaper_to_AE;

namespace MA2
{
    class macro
    {
        public static void createNewMacro(string macroFilePath, string projectName)
        {
            fileManager.AppendLine(macroFilePath, @"<?xml version=""1.0"" encoding=""utf-8""?>");
            fileManager.AppendLine(macroFilePath, @"<MA xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns=""http://schemas.malighting.de/grandma2/xml/MA"" xsi:schemaLocation=""http://schemas.malighting.de/grandma2/xml/MA http://schemas.malighting.de/grandma2/xml/3.2.2/MA.xsd"" major_vers=""3"" minor_vers=""2"" stream_vers=""0"">");
            fileManager.AppendLine(macroFilePath, "	<Info datetime=\"2020-01-01T00:00:00\" showfile=\"Reaper Importer\" />");
            fileManager.AppendLine(macroFilePath, "	<Macro index=\"0\" name=\"Import " + projectName + "\">");
        }

        public static void closeMacro(string macroFilePath, string projectName)
        {
            fileManager.AppendLine(macroFilePath, "	</Macro>");
            fileManager.AppendLine(macroFilePath, "</MA>");
        }

        public static void addMacroLine(string macroFilePath, int lineIndex, string macroLine)
        {
            fileManager.AppendLine(macroFilePath, "		<Macroline index=\"" + lineIndex + "\">");
            // The command text is inserted unchanged, so callers must already write XML entities
            // such as &quot; themselves.
            fileManager.AppendLine(macroFilePath, "			<text>" + macroLine + "</text>");
            fileManager.AppendLine(macroFilePath, "		</Macroline>");
        }
    }
}
