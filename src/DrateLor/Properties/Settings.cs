/*
 * Gives typed access to the program's persisted settings. Each property reads or writes the base
 * class indexer under its own name, and its attribute value is the default. One synchronized
 * instance is shared through Default, so a value a dialog stores is the one the importer reads
 * next. User-scoped values have setters. allowPhoneHome and apiUrl have only getters, though the
 * indexer can still change them in memory, as the test base does.
 */
using System.Configuration;

namespace DrateLor.Properties
{
    /// <summary>
    /// Settings shared by the importers, their dialogs and the error and update reports. Values the
    /// program writes are user-scoped and saved by Save(); the others come from DrateLor.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes access from several threads synchronized, and the static initializer
        /// gives every caller the same object.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string importModule
        {
            get { return (string)this["importModule"]; }
            set { this["importModule"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string outputSoftware
        {
            get { return (string)this["outputSoftware"]; }
            set { this["outputSoftware"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string moduleData
        {
            get { return (string)this["moduleData"]; }
            set { this["moduleData"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string userFilePath
        {
            get { return (string)this["userFilePath"]; }
            set { this["userFilePath"] = value; }
        }

        // Source frame rate as text; the frameio dialog and the HOG4 import parse it.
        [UserScopedSetting]
        [DefaultSettingValue("30")]
        public string reaperFPS
        {
            // Kept as text with default "30", so each reader parses it itself.
            get { return (string)this["reaperFPS"]; }
            set { this["reaperFPS"] = value; }
        }

        // "number$name£" entries going into the track dialog, the chosen number coming out.
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ma2importpopup
        {
            // One setting serves both directions: after the dialog applies, it holds only the
            // chosen number and the entry list is gone.
            get { return (string)this["ma2importpopup"]; }
            set { this["ma2importpopup"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string HOG4importpopup
        {
            // Uses the same protocol as ma2importpopup, for the HOG4 cuelist dialog.
            get { return (string)this["HOG4importpopup"]; }
            set { this["HOG4importpopup"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("True")]
        public bool allowPhoneHome
        {
            // There is no setter: the value comes from the config file, and Save does not write
            // application-scoped settings.
            get { return (bool)this["allowPhoneHome"]; }
        }

        // Base address of the web API that gets the statistics, error reports and update checks.
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://www.cuetool.example/api/")]
        public string apiUrl
        {
            // Read-only like allowPhoneHome, so sending reports elsewhere means editing the config
            // file.
            get { return (string)this["apiUrl"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ignoredVersion
        {
            get { return (int)this["ignoredVersion"]; }
            set { this["ignoredVersion"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int liveeditLEXMLscene
        {
            // Scene and track are stored as ints, unlike the string popup settings, and both
            // default to 0.
            get { return (int)this["liveeditLEXMLscene"]; }
            set { this["liveeditLEXMLscene"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int liveeditLEXMLtrack
        {
            get { return (int)this["liveeditLEXMLtrack"]; }
            set { this["liveeditLEXMLtrack"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool liveeditLEXMLapplyOffsetRegion
        {
            get { return (bool)this["liveeditLEXMLapplyOffsetRegion"]; }
            set { this["liveeditLEXMLapplyOffsetRegion"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool frameioIncludeAuthor
        {
            get { return (bool)this["frameioIncludeAuthor"]; }
            set { this["frameioIncludeAuthor"] = value; }
        }
    }
}
