using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CaldaNor
{
    /// <summary>
    /// Reads the <see cref="IniFileSection"/>s of a machine Setting File, shared by all users, and
    /// of a user Setting File, and writes the user's values back to the user Setting File.
    /// </summary>
    public class IniFileHandler
    {
        /// <summary>
        /// Hierarchy of the values read from the machine Setting File
        /// </summary>
        private const string MachineHierarchy = "Machine";

        /// <summary>
        /// Hierarchy of the values read from the user Setting File
        /// </summary>
        private const string UserHierarchy = "User";

        /// <summary>
        /// Full path and file name of the user Setting File that SaveSettings writes
        /// </summary>
        private readonly string userFileName;

        /// <summary>
        /// Sections read from the files or changed in code, in the order they were first met.
        /// These are the sections that SaveSettings writes.
        /// </summary>
        private readonly List<IniFileSection> sections = new List<IniFileSection>();

        /// <summary>
        /// Sections handed out by the indexer that are in neither file. A section moves from here
        /// to the main list when a value is set in it.
        /// </summary>
        private readonly Dictionary<string, IniFileSection> tempSections = new Dictionary<string, IniFileSection>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Reads the machine Setting File, then the user Setting File. A file that does not exist
        /// gives no values, and a value of the user Setting File replaces the machine value.
        /// </summary>
        /// <param name="machineFileName">Full path and file name of the machine Setting File</param>
        /// <param name="userFileName">Full path and file name of the user Setting File</param>
        public IniFileHandler(string machineFileName, string userFileName)
        {
            this.userFileName = userFileName;
            ReadFile(machineFileName, MachineHierarchy);
            ReadFile(userFileName, UserHierarchy);
        }

        /// <summary>
        /// Returns the <see cref="IniFileSection"/> by its case insensitive name. A section that
        /// is in neither file is created empty and is only saved once a value is set in it.
        /// </summary>
        /// <param name="sectionName">Name of the section to be returned</param>
        public IniFileSection this[string sectionName]
        {
            get
            {
                var section = FindSection(sectionName);
                if (section != null)
                {
                    return section;
                }

                if (!tempSections.TryGetValue(sectionName, out section))
                {
                    section = new IniFileSection(sectionName, this);
                    tempSections.Add(sectionName, section);
                }

                return section;
            }
        }

        /// <summary>
        /// Moves the section from the temporary list into the main list, so that SaveSettings
        /// writes it. A section already in the main list stays as it is.
        /// </summary>
        /// <param name="section">The <see cref="IniFileSection"/> in which a value is set</param>
        internal void MoveSectionFromTempToMainList(IniFileSection section)
        {
            if (tempSections.Remove(section.SectionName))
            {
                sections.Add(section);
            }
        }

        /// <summary>
        /// Writes every section that holds values read from the user Setting File or set in code
        /// to the user Setting File. Values of the machine Setting File are not written.
        /// </summary>
        public void SaveSettings()
        {
            var text = new StringBuilder();
            foreach (var section in sections)
            {
                var values = section.Where(pair => pair.Value.Hierarchy != MachineHierarchy).ToList();
                if (values.Count == 0)
                {
                    continue;
                }

                text.AppendLine("[" + section.SectionName + "]");
                foreach (var pair in values)
                {
                    text.AppendLine(pair.Key + "=" + pair.Value.Value);
                }
            }

            File.WriteAllText(userFileName, text.ToString());
        }

        /// <summary>
        /// Returns the section of the main list with the given case insensitive name, null if
        /// there is none.
        /// </summary>
        private IniFileSection FindSection(string sectionName)
        {
            return sections.FirstOrDefault(section => string.Equals(section.SectionName, sectionName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Reads the key value pairs of a Setting File into the main list. Blank lines, comments
        /// starting with ';' or '#', lines before the first section and lines without '=' are
        /// skipped. A key read again replaces the earlier value.
        /// </summary>
        private void ReadFile(string fileName, string hierarchy)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            IniFileSection section = null;
            foreach (var rawLine in File.ReadAllLines(fileName))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    var sectionName = line.Substring(1, line.Length - 2).Trim();
                    section = FindSection(sectionName);
                    if (section == null)
                    {
                        section = new IniFileSection(sectionName, this);
                        sections.Add(section);
                    }

                    continue;
                }

                int separator = line.IndexOf('=');
                if (section == null || separator < 0)
                {
                    continue;
                }

                var key = line.Substring(0, separator).Trim();
                section.Remove(key);
                section.Add(key, new IniFileKeyValue(line.Substring(separator + 1).Trim(), hierarchy));
            }
        }
    }
}
