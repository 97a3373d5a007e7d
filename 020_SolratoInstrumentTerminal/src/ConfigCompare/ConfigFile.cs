/*
 * Reads INI-style text from a file or a RichTextBox into ordered sections and keys so two
 * configurations can be compared. The comment lines before each section and key are kept with it.
 * Load(TextReader) does the parsing, while the file and text-box overloads record the source so
 * Refresh can reparse it. Sections are found by name, ignoring case, through a dictionary kept in
 * step with the Sections list. SetIgnoreSpaces and SetIgnoreValueCase must be called before
 * loading, because they are applied as each key is created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.DirectoryServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentTerminal.ConfigCompare
{
    public class ConfigFile
    {
        /// <summary>
        /// Holds sections in file order until Sort is called; _sectionLookup holds the same objects
        /// by name.
        /// </summary>
        public List<ConfigSection> Sections = new List<ConfigSection>();
        public string FileName { get; private set; }
        public RichTextBox SourceTextBox { get; private set; }
        public string Title { get; private set; }

        private Dictionary<string, ConfigSection> _sectionLookup = new Dictionary<string,ConfigSection>(StringComparer.OrdinalIgnoreCase);
        public ConfigSection GetOrCreateSection(string name, string comment, int lineIndexInFile)
        {
            ConfigSection section;
            // A repeated section name returns the first section, so keys from both blocks merge
            // into it; the later comment goes through AppendComment and the line index of the
            // first occurrence is kept.
            if (_sectionLookup.TryGetValue(name, out section))
            {
                section.AppendComment(comment);
                return section;
            }
            section = new ConfigSection(name, comment, lineIndexInFile);
            _sectionLookup.Add(name, section);
            Sections.Add(section);
            return section;
        }

        public bool TryGetSection(string name, out ConfigSection section)
        {
            return _sectionLookup.TryGetValue(name, out section);
        }

        public void Load(TextReader reader)
        {
            // A section line is '[name]', with any text after the bracket taken as its comment. A
            // key line splits at the first '=' and loses trailing white space, e.g. '  Port = 5 '
            // gives key 'Port ' and value ' 5'.
            Regex sectionRegex = new Regex(@"^\s*\[(.+)\](.*)$", RegexOptions.Multiline | RegexOptions.Compiled);
            Regex keyRegex = new Regex(@"^\s*(.+?)=(.*?)\s*$", RegexOptions.Multiline | RegexOptions.Compiled);
            Regex newlineRegex = new Regex(@"\r\n|\n|\r", RegexOptions.Multiline | RegexOptions.Compiled);
            string comment = "";
            int lineIndexInFile = -1;
            Sections.Clear();
            _sectionLookup.Clear();
            ConfigSection section = null;
            // Splitting on CRLF, LF or CR makes each physical line one item, so lineIndexInFile is
            // its zero-based position.
            foreach (string line in newlineRegex.Split(reader.ReadToEnd()))
            {
                lineIndexInFile++;
                var match = sectionRegex.Match(line);
                if (match.Success)
                {
                    var groups = match.Groups;
                    var sectionComment = groups[2].Value;
                    // Text after a section's bracket is added only when earlier comment lines
                    // exist; otherwise the comment passed on is just those gathered lines.
                    if (!string.IsNullOrWhiteSpace(sectionComment) && !string.IsNullOrWhiteSpace(comment))
                    {
                        comment += Environment.NewLine;
                        comment += sectionComment;
                    }
                    section = GetOrCreateSection(groups[1].Value, comment, lineIndexInFile);
                    comment = "";
                    continue;
                }
                match = keyRegex.Match(line);
                if (match.Success)
                {
                    var groups = match.Groups;
                    // Keys that appear before any section header go into an implicit 'Config'
                    // section that starts at that key's line.
                    if (section == null)
                    {
                        section = GetOrCreateSection("Config", "", lineIndexInFile);
                    }
                    // Stores the key's line relative to its section header, e.g. a key two lines
                    // below '[A]' gets 2.
                    var key = new ConfigKey(groups[1].Value, groups[2].Value, comment, lineIndexInFile - section.LineIndexInFile, _ignoreSpaces, _ignoreValueCase);
                    section.AddKey(key);
                    comment = "";
                    continue;
                }
                // Blank and unmatched lines are gathered as comment text; a newline is added only
                // once that text is non-blank, so leading blank lines run together.
                if (!string.IsNullOrWhiteSpace(comment))
                {
                    comment += Environment.NewLine;
                }
                comment += line;

            }
            // Lines after the last key become a keyless entry at the end of the last section; with
            // no section at all they are discarded.
            if (section != null)
            {
                section.AddCommentAtEnd(comment, lineIndexInFile - section.LineIndexInFile);
            }
        }

        bool IsUnicode(string content)
        {
            // Text read as code page 1252 that contains a NUL character is taken to be UTF-16.
            return (content.IndexOf('\0') != -1);
        }

        void LoadFromString(string content)
        {
            using (StringReader reader = new StringReader(content))
            {
                this.Load(reader);
            }
        }

        private string LoadFileContentWithCorrectEncoding(string fileName)
        {
            // The first read uses Windows-1252 unless a byte order mark selects another encoding;
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var tr = new StreamReader(fs, Encoding.GetEncoding(1252), true))
            {
                var content = tr.ReadToEnd();

                if (!IsUnicode(content))
                    return content;
            }

            // The file is reopened and read again as little-endian UTF-16 when the first read
            // found NUL characters.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var tr = new StreamReader(fs, Encoding.Unicode, true))
            {
                return tr.ReadToEnd();
            }
        }

        public void Load(string fileName)
        {
            this.FileName = fileName;
            this.Title = fileName;
            var content = LoadFileContentWithCorrectEncoding(fileName);
            this.LoadFromString(content);
        }

        /// <summary>
        /// Loads the content directly from a RichTextBox. 
        /// </summary>
        public void Load(RichTextBox fromRichTextBox, string title)
        {
            this.Title = title;
            SourceTextBox = fromRichTextBox;
            this.LoadFromString(fromRichTextBox.Text);
        }

        /// <summary>
        /// Reparses the text box when the content came from one, otherwise rereads the file, using
        /// the current ignore settings.
        /// </summary>
        public void Refresh()
        {
            if (SourceTextBox != null)
            {
                using (StringReader reader = new StringReader(SourceTextBox.Text))
                {
                    Load(reader);
                }
            }
            else
            {
                Load(this.FileName);
            }
        }

        public void Sort()
        {
            // Sorts sections and their keys by name ignoring case; List.Sort is not stable, and
            // keyless comment entries sort to the front of their section.
            Sections.Sort();
            foreach (var section in Sections)
            {
                section.Keys.Sort();
            }
        }

        private bool _ignoreSpaces = false;
        private bool _ignoreValueCase = false;


        public void SetIgnoreSpaces(bool ignoreSpaces)
        {
            _ignoreSpaces = ignoreSpaces;
        }

        public void SetIgnoreValueCase(bool ignoreValueCase)
        {
            _ignoreValueCase = ignoreValueCase;
        }
    }
}
