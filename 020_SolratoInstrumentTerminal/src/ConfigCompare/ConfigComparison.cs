using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.ConfigCompare
{
	public class ConfigComparison
	{
		ConfigFile _leftFile;
		ConfigFile _rightFile;

		public ConfigFile LeftFile
		{
			get
			{
				return _leftFile;
			}
		}

		public ConfigFile RightFile
		{
			get
			{
				return _rightFile;
			}
		}

		public ConfigComparison(ConfigFile leftFile, ConfigFile rightFile)
		{
			_leftFile = leftFile;
			_rightFile = rightFile;
		}

		/// <summary>
		/// Main code for comparing files - takes info from the original two files and 
		/// creates formatted lists to show in the great-comparison window.
		/// Code is stateless so that we can freely reload the contents of files - 
		/// rebuilding the ConfigFile and currently rebuilding the ConfigComparison class - 
		/// without tons of weird flags and states to manage.
		/// </summary>
		public void Compare(out List<ComparedLine> leftTargetList, out List<ComparedLine> rightTargetList)
		{
			// Create a list of sections that we can loop through such that we
			// first loop through the first section of the Left file, then of the 
			// right, then end up back to the left. This is done so that we can
			// find new sections in the right file, then look back at the left file
			// once we know we've run out of sections.
			// The linq queries that do the sorting require deferred execution so 
			// ToList is applied at the end.
			List<ConfigSection> sections = new List<ConfigSection>();
			sections.AddRange(_leftFile.Sections);
			sections.AddRange(_rightFile.Sections);
			// OrderBy is a stable sort, so sections with equal line indexes keep left-before-right
			// order. This interleaves the two files by position.
			sections = (from o in sections orderby o.LineIndexInFile ascending select o).ToList();

			// Clear the comparison shadow variables
			foreach (var section in sections) { section.IsUsed = false; }

			leftTargetList = new List<ComparedLine>();
			rightTargetList = new List<ComparedLine>();

			foreach (ConfigSection imaginarySection in sections)
			{
				// Note that we are looping through ALL sections, even though we may find
				// a lot of sections that are already used. For example say we have
				// A,B,A,B which is in both files but a different order. When processing
				// the first A we'd compare sections until we got back to the second A,
				// then we'd check, see second A is used, and guess what, loop through
				// the sections and process the B's. Might seem like a lot of looping,
				// but not a big deal - we're only talking about a few hundred sections total.
				if (!imaginarySection.IsUsed)
				{
					ComparedLine leftLine;
					ComparedLine rightLine;

					ConfigSection leftSection;
					// Sections are matched by name. A section name that appears twice in one file
					// only resolves to whatever TryGetSection returns.
					if (_leftFile.TryGetSection(imaginarySection.Name, out leftSection) == false)
					{
						// This allows us to get on to the next part of the method
						// so that, if this section exists in the right file, we'll
						// list all them keys
						leftSection = new ConfigSection();

						// Left file doesn't have this section
						leftLine = ComparedLine.CreateMissingLine();
					}
					else
					{
						// Left file has this section
						leftLine = new ComparedLine(string.Format("[{0}]", leftSection.Name), IsDifferent.AreEqual);
					}

					ConfigSection rightSection;
					if (_rightFile.TryGetSection(imaginarySection.Name, out rightSection) == false)
					{
						// This allows us to get on to the next part of the method
						// so that, if this section exists in the left file, we'll
						// list all them keys
						rightSection = new ConfigSection();

						// Right file doesn't have this section
						rightLine = ComparedLine.CreateMissingLine();
					}
					else
					{
						// Right file has this section
						rightLine = new ComparedLine(string.Format("[{0}]", rightSection.Name), IsDifferent.AreEqual);
					}

					// Marks the real sections, and the placeholder harmlessly, so the later
					// occurrence of this name in the merged list is skipped.
					leftSection.IsUsed = true;
					rightSection.IsUsed = true;

					leftTargetList.Add(leftLine);
					rightTargetList.Add(rightLine);

					CompareSections(leftTargetList, rightTargetList, leftSection, rightSection);
				}
			}
		}

		private void CompareSections(List<ComparedLine> leftTargetList, List<ComparedLine> rightTargetList, ConfigSection leftFileSection, ConfigSection rightFileSection)
		{
			// Create a list of keys that we can loop through such that we
			// first loop through the first section of the Left file, then of the 
			// right, then end up back to the left. This is done so that we can
			// find new keys in the right file, then look back at the left file
			// once we know we've run out of keys.
			// The linq queries that do the sorting require deferred execution so 
			// ToList is applied at the end.
			List<ConfigKey> keys = new List<ConfigKey>();
			keys.AddRange(leftFileSection.Keys);
			keys.AddRange(rightFileSection.Keys);
			// Keys from both sides are interleaved by their position within the section, with left
			// before right on ties. This keeps the displayed key order close to both files.
			keys = (from o in keys orderby o.LineIndexInSection ascending select o).ToList();

			// Clear the comparison shadow variables
			foreach (var key in keys) { key.IsUsed = false; }
			
			foreach (ConfigKey imaginaryKey in keys)
			{
				// Note that we are looping through ALL keys, even though we may find
				// a lot of keys that are already used.
				if (!imaginaryKey.IsUsed)
				{
					ComparedLine leftLine;
					ComparedLine rightLine;

					ConfigKey leftKey;
					if (leftFileSection.TryGetKey(imaginaryKey.Key, out leftKey) == false)
					{
						// Left file doesn't have this key
						leftLine = ComparedLine.CreateMissingLine();
					}
					else
					{
						// Left file has this key
						leftLine = new ComparedLine(string.Format("  {0}={1}", leftKey.Key, leftKey.Value), IsDifferent.AreEqual);
						leftKey.IsUsed = true;
					}

					ConfigKey rightKey;
					if (rightFileSection.TryGetKey(imaginaryKey.Key, out rightKey) == false)
					{
						// Right file doesn't have this key
						rightLine = ComparedLine.CreateMissingLine(); 
					}
					else
					{
						// Right file has this key
						rightLine = new ComparedLine(string.Format("  {0}={1}", rightKey.Key, rightKey.Value), IsDifferent.AreEqual);
						rightKey.IsUsed = true;
					}

					// Check for values being different
					if (leftKey != null && rightKey != null &&
						String.Compare(leftKey.Value, rightKey.Value, StringComparison.Ordinal) != 0)
					{
						// New lines are created instead of modifying the existing ones, so the
						// text is kept but the state changes. This holds even when both values
						// render identically.
						leftLine = new ComparedLine(leftLine.Text, IsDifferent.AreDifferentBothExist);
						rightLine = new ComparedLine(rightLine.Text, IsDifferent.AreDifferentBothExist);
					}

					// Only the line that exists is flagged. The missing side keeps the state given
					// by CreateMissingLine.
					if (leftKey == null && rightKey != null)
					{
						rightLine.SetIsDifferent(IsDifferent.AreDifferentOneIsMissing);
					}
					if (leftKey != null && rightKey == null)
					{
						leftLine.SetIsDifferent(IsDifferent.AreDifferentOneIsMissing);
					}

					// A line is always added to both lists together, which keeps the rows aligned.
					leftTargetList.Add(leftLine);
					rightTargetList.Add(rightLine);
				}
			}
		}
	}
}
