/*
 * Tests IniFileHandler with a machine and a user Setting File written to a fresh temp folder for
 * each test. It checks how both files merge on reading, that saving writes only user and changed
 * values, and that a section that is only read stays out of the file. Dispose deletes the folder
 * after each test.
 */
using System;
using System.IO;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class IniFileHandlerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID folder, so tests never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string machineFile;
        private readonly string userFile;

        public IniFileHandlerTests()
        {
            Directory.CreateDirectory(folder);
            machineFile = Path.Combine(folder, "machine.ini");
            userFile = Path.Combine(folder, "user.ini");
            // This file holds the lines ReadFile skips: a key before any section, a comment, and a
            // line without '='. It also has a padded key and a number that does not parse.
            File.WriteAllLines(machineFile, new[]
            {
                "orphan=1", "; comment", "[Main]", "  Port = 80 ", "Host=machine", "Scale=2.5",
                "Flag=true", "Bad=abc", "noEquals", "[Other]", "Shared=m",
            });
            // The user file writes the section name in another case and sets host twice. The later
            // line replaces the earlier one, and both replace the machine Host.
            File.WriteAllLines(userFile, new[] { "# user", "[MAIN]", "host=user", "host=later" });
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ReadsMachineAndUserFile()
        {
            // Section and key names match regardless of case, so main finds both [Main] and
            // [MAIN].
            var section = new IniFileHandler(machineFile, userFile)["main"];

            Assert.Equal("Machine", section.GetKeyValue("Port").Hierarchy);
            Assert.Equal("User", section.GetKeyValue("Host").Hierarchy);
            Assert.Equal("later", section["Host"]);
            Assert.Equal(80, section.GetInt("Port", 0));
            Assert.Equal(2.5, section.GetDouble("Scale", 0));
            Assert.True(section.GetBool("Flag", false));
            // Bad holds abc, which does not parse as an int, so the default 7 comes back, just as
            // for a missing key.
            Assert.Equal(7, section.GetInt("Bad", 7));
            Assert.Equal(7, section.GetInt("Missing", 7));
        }

        [Fact]
        public void SavedValuesAreReadBack()
        {
            var handler = new IniFileHandler(machineFile, userFile);
            handler["Main"].SetInt("Port", 8080);
            handler["Main"].SetString("Name", "x");
            handler["New"].SetInt("Count", 3);
            handler.SaveSettings();

            var saved = File.ReadAllText(userFile);
            // Scale exists only in the machine file, and [Other] holds only machine values, so
            // neither is written.
            Assert.DoesNotContain("Scale", saved);
            Assert.DoesNotContain("Other", saved);
            var reread = new IniFileHandler(machineFile, userFile);
            Assert.Equal(8080, reread["Main"].GetInt("Port", 0));
            Assert.Equal("x", reread["Main"].GetString("Name", null));
            // Host came from the user file, so it is saved back and keeps the value later.
            Assert.Equal("later", reread["Main"]["Host"]);
            // The indexer created New as a temporary section, and setting Count moved it to the
            // saved list.
            Assert.Equal(3, reread["New"].GetInt("Count", 0));
        }

        [Fact]
        public void SectionOnlyReadIsNotSaved()
        {
            var handler = new IniFileHandler(machineFile, userFile);
            // The same temporary section object is returned whatever the case of the name.
            Assert.Same(handler["ReadOnly"], handler["READONLY"]);
            Assert.Null(handler["ReadOnly"]["Key"]);
            handler.SaveSettings();

            // Reading a key from a temporary section does not move it into the saved list.
            Assert.DoesNotContain("ReadOnly", File.ReadAllText(userFile), StringComparison.OrdinalIgnoreCase);
        }
    }
}
