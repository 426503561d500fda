/*
 * Keeps a run counter in the user Setting File. The machine file supplies only defaults, the count
 * in section Example goes up by one and is saved, and then the title, version, path and new count
 * are printed.
 */
using System;

namespace CaldaNor.Example
{
    /// <summary>
    /// Counts its own runs in the user Setting File.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var helper = new ConfigFileHelper("settings.ini", "CaldaNor Example");
            // Passing true also creates the user folder, as ConfigFileHelperTests shows, so
            // SaveSettings can write the file there.
            string userFileName = helper.GetUserAppDataIniFileName(true);
            var settings = new IniFileHandler(helper.GetCommonAppDataIniFileName(false), userFileName);

            var section = settings["Example"];
            // On a first run the key is missing, so the count goes from the default 0 to 1.
            int runCount = section.GetInt("RunCount", 0) + 1;
            section.SetInt("RunCount", runCount);
            settings.SaveSettings();

            Console.WriteLine(AssemblyAttributes.Title + " " + AssemblyAttributes.Version);
            Console.WriteLine("Settings file: " + userFileName);
            Console.WriteLine("Run count: " + runCount);
        }
    }
}
