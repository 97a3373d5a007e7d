/*
 * Reads configuration values from several INI sources ranked by priority. The constructor parses
 * every TextReader into an IniFile up front and keeps them in the order given. Each lookup then
 * scans that list from first to last and takes the value from the first source that has both the
 * section and the key. Lookups can fall back to a default value or throw IniFileException, and the
 * typed extraction is left to a delegate that calls IniSection.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public abstract class ConfigurationReaderBase
	{
		private readonly List<IniFile> _sources;

		protected ConfigurationReaderBase(IEnumerable<TextReader> sourcesInPriorityOrder)
		{
			var iniFilereader = new IniFileReader();
			// ToList forces every reader to be parsed here, so the readers are consumed during
			// construction and parse errors surface from the constructor rather than from a later
			// lookup.
			_sources = sourcesInPriorityOrder.Select(iniFilereader.Read).ToList();
		}

		public string FindString(string sectionName, string key, string defaultValue)
		{
			return FindKeyValue(sectionName, key,
				(k, section) => section.GetString(k),
				defaultValue);
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
		public int FindInteger(string sectionName, string key, int defaultValue)
		{
			return FindKeyValue(sectionName, key,
				(k, section) => section.GetInt(k),
				defaultValue);
		}

		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
		public int FindInteger(string sectionName, string key)
		{
			return FindKeyValue(sectionName, key, (k, section) => section.GetInt(k));
		}

		/// <summary>
		/// A source that has the section but not the key does not stop the search. For example, if
		/// source 1 has the section without "Dock" and source 2 has Dock=5, the result is 5. The
		/// default is returned when no source matches, and also when the list is empty.
		/// </summary>
		private T FindKeyValue<T>(string sectionName, string key, System.Func<string, IniSection, T> valueExtracterFunction, T defaultValue)
		{
			foreach (var source in _sources)
			{
				IniSection section;
				if (source.TryGetSection(sectionName, out section))
				{
					if (section.ContainsKey(key))
					{
						// The extractor runs only after ContainsKey succeeds, so it reads the
						// value from the winning source only.
						return valueExtracterFunction(key, section);
					}
				}
			}
			return defaultValue;
		}

		/// <summary>
		/// As above, the first source that has both the section and the key wins; it throws when no
		/// source has them.
		/// </summary>
		private T FindKeyValue<T>(string sectionName, string key, System.Func<string, IniSection, T> valueExtracterFunction)
		{
			foreach (var source in _sources)
			{
				IniSection section;
				if (source.TryGetSection(sectionName, out section) && section.ContainsKey(key))
				{
					return valueExtracterFunction(key, section);
				}
			}
			throw new IniFileException(sectionName, key, "Value not found");
		}
	}
}
