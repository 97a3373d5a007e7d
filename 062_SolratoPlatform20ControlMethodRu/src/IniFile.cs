using System;
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Common;
using System.Diagnostics.CodeAnalysis;

using System.Globalization;
namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Represents a Microsoft INI file as read by GetPrivateProfileString
    /// </summary>
    class IniFile
    {
        /// <summary>
        /// Sections in the INI file
        /// </summary>
        public List<IniSection> Sections
        {
            // Lists every section in file order, including duplicates, whereas TryGetSection
            // returns only the last section with a given name.
            get { return sectionList; }
        }

        /// <summary>
        /// The list of errors found during the load.
        /// </summary>
        public List<string> LoadErrors
        {
            get { return myErrorList; }
        }

        private List<IniSection> sectionList = new List<IniSection>();
        private Dictionary<string, IniSection> sectionLookup = new Dictionary<string, IniSection>(StringComparer.OrdinalIgnoreCase);
        private List<string> myErrorList = new List<string>();

        /// <summary>
        /// Loads an INI file from a file.
        /// </summary>
        /// <param name="iniFileStream">Stream of the INI file.</param>
        public IniFile(TextReader iniFileStream)
        {
            ReadIni(iniFileStream);
        }

        /// <summary>
        /// return the content of the Ini file
        /// </summary>
        /// <returns>The sections of the file.</returns>
        public List<IniSection> GetIni()
        {
            return sectionList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ReadIni(TextReader iniReader)
        {
            IniSection currentSection = null;

            // Read the lines from the .INI file
            string lineFromFile;
            // Blank lines and lines starting with ';' are skipped; every other line is trimmed
            // before it is checked.
            while ((lineFromFile = iniReader.ReadLine()) != null)
            {
                lineFromFile = lineFromFile.Trim();

                // Sections and keys can only be read if not a commented line (; signs)
                if (!lineFromFile.StartsWith(";", StringComparison.Ordinal) && lineFromFile.Length > 0)
                {
                    // A [ symbol in the first position indicates the start of a new section
                    if (lineFromFile.StartsWith("[", StringComparison.Ordinal) && lineFromFile.EndsWith("]", StringComparison.Ordinal))
                    {
                        currentSection = new IniSection();
                        currentSection.SectionName = lineFromFile.Substring(1, lineFromFile.Length - 2);
                        sectionList.Add(currentSection);
                        // A repeated section is still added and replaces the lookup entry, so its
                        // keys are found by name and the earlier section's keys are not.
                        if (sectionLookup.ContainsKey(currentSection.SectionName))
                            myErrorList.Add(string.Format(CultureInfo.InvariantCulture, "Section [{0}] defined more than once in the same file.", currentSection.SectionName));
                        sectionLookup[currentSection.SectionName] = currentSection;
                    }
                    else
                    {
                        // Create a new section if one is not defined
                        if (currentSection == null)
                        {
                            // Lines before any section header go into a section that is never
                            // stored, so only an error is recorded and those lines are lost.
                            currentSection = new IniSection();
                            myErrorList.Add("Definition lines before first section: " + lineFromFile);
                        }
                        else //add the line to the current section
                        {
                            try
                            {
                                // Splits at the first '=' only, so "a=b=c" gives key "a" and value
                                // "b=c"; the key is trimmed before it is stored.
                                string[] def = lineFromFile.Split("=".ToCharArray(), 2);
                                if (def.Length > 1)
                                {
                                    currentSection.AddKey(def[0].Trim(), def[1]);
                                }
                                else
                                {
                                    // A line without '=' is kept as a nameless line that cannot be
                                    // looked up by key.
                                    currentSection.AddKey(null, def[0]);
                                }
                            }
                            catch (Exception e)
                            {
                                // Trap and log errors related to the .INI file here
                                myErrorList.Add(e.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the IniSection with the specified name, if available.
        /// </summary>
        /// <param name="name">Name of the section to seach for; case insensitive</param>
        /// <param name="returnedSection">Section result.</param>
        /// <returns>True: section found.  False: no section with the defined name.</returns>
        public bool TryGetSection(string name, out IniSection returnedSection)
        {
            returnedSection = null;
            // The lookup ignores case.
            return sectionLookup.TryGetValue(name, out returnedSection);
        }
    }
}
