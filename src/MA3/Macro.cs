/*
 * Writes a grandMA3 macro XML file only by appending. createNewMacro writes the declaration, the
 * GMA3 root and an opening Macro element with a fixed Guid. Each addMacroLine adds one MacroLine,
 * and closeMacro closes both elements.
 */
using System;
using Reaper_to_AE;

namespace MA3
{
    class macro
    {
        public static void createNewMacro(string macroFilePath, string projectName)
        {
            fileManager.AppendLine(macroFilePath, @"<?xml version=""1.0"" encoding=""UTF-8""?>");
            fileManager.AppendLine(macroFilePath, "<GMA3 DataVersion=\"1.1.4.2\">");
            fileManager.AppendLine(macroFilePath, "    <Macro Guid=\"00 00 00 00 EB 01 00 00 25 DF 11 6F 1A 1F 32 D9\">");
        }

        public static void closeMacro(string macroFilePath, string projectName)
        {
            fileManager.AppendLine(macroFilePath, "    </Macro>");
            fileManager.AppendLine(macroFilePath, "</GMA3>");
        }

        public static void addMacroLine(string macroFilePath, int lineIndex, string macroLine)
        {
            // The command goes into a double-quoted attribute unchanged, so any quotes in it must
            // already be written as entities.
            fileManager.AppendLine(macroFilePath, "        <MacroLine Command=\"" + macroLine + "\" />");
        }
    }
}
