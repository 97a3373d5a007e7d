/*
 * Turns a tool file on disk into a ToolData. ParseToolFile reads the whole file as text, parses it
 * as XML-format hierarchical text, and hands the same parser to four helpers. Each helper reads
 * one part: the information, properties and presentation sections, plus the top-level definition
 * entry. The raw file text is stored in the result alongside the parsed parts. Missing optional
 * entries fall back to defaults, but an unrecognized category or buffer-selector name throws from
 * Enum.Parse and aborts the whole parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;

namespace Solrato.Platform20.Control.Configuration.Tool
{
	public sealed class ToolParser
	{
		public static ToolData ParseToolFile(string toolFileName)
		{
			// File.ReadAllText throws if the file is missing or unreadable, before any parsing
			// starts.
			var content = File.ReadAllText(toolFileName);
			var parser = new HierarchicalTextParser(HierarchicalTextIO.ReadXmlFormat(content));

			// The fifth argument is the unparsed file text, kept next to the parsed data.
			return new ToolData(
				ParseToolInformation(parser),
				ParseToolProperties(parser),
				ParseToolPresentation(parser),
				ParseToolDefinition(parser),
				content);
		}

		private static ToolInformationData ParseToolInformation(HierarchicalTextParser parser)
		{
			var informationParser = parser.GetReaderForSection("information");
			string id = informationParser.Read<string>("id");
			string name = informationParser.Read<string>("name");
			// The description is a nested section holding repeated "line" entries, read as a
			// sequence of strings.
			IEnumerable<string> description =
				informationParser.GetReaderForSection("description").ReadMany<string>("line");
			return new ToolInformationData(id, name, description);
		}

		private static ToolPropertiesData ParseToolProperties(HierarchicalTextParser parser)
		{
			var propertiesParser = parser.GetReaderForSection("properties");
			string supportedBufferSelectorOptionsString = propertiesParser.Read<string>("supportedBufferSelectorOptions");
			// A comma-separated list of enum names becomes a list in the same order, so two names
			// give two entries. A missing value gives a list containing only None. Enum.Parse
			// throws on any name it does not recognize, and an empty string splits into one empty
			// name, which also throws.
			IList<BufferSelectorOption> supportedBufferSelectorOptions = supportedBufferSelectorOptionsString != null
				? supportedBufferSelectorOptionsString.Split(',').Select(x => (BufferSelectorOption) Enum.Parse(typeof (BufferSelectorOption), x)).ToList()
				: new List<BufferSelectorOption> {BufferSelectorOption.None};
			// The second argument, false, is passed as the default value for a tool that omits
			// this entry.
			bool includeSinglePartSelectionInFilename = propertiesParser.Read("includeSinglePartSelectionInFileName", false);
			return new ToolPropertiesData(supportedBufferSelectorOptions, includeSinglePartSelectionInFilename);
		}

		private static ToolPresentationData ParseToolPresentation(HierarchicalTextParser parser)
		{
			var presentationParser = parser.GetReaderForSection("presentation");
			// "Settings2IconSm" is the default icon name when the entry is absent.
			string icon = presentationParser.Read("icon", "Settings2IconSm");
			// The category has no fallback: a value that Enum.Parse does not recognize throws and
			// fails the whole tool file.
			var category =
				(ToolPresentationCategory)
					Enum.Parse(typeof (ToolPresentationCategory), presentationParser.Read<string>("category"));
			// The default order is Int32.MaxValue, the largest possible int.
			int categoryListOrder = presentationParser.Read<int>("categoryListOrder", Int32.MaxValue);
			ToolPresentationVisibility visibility = ParseVisibility(presentationParser);
			return new ToolPresentationData(icon, category, categoryListOrder, visibility);
		}

		private static ToolPresentationVisibility ParseVisibility(HierarchicalTextParser presentationParser)
		{
			ToolPresentationVisibility visibility;
			// Unlike category, a missing or unrecognized visibility falls back to Always instead of
			// throwing.
			return Enum.TryParse(presentationParser.Read<string>("visibility"), out visibility)
				? visibility
				: ToolPresentationVisibility.Always;
		}

		private static ToolDefinitionData ParseToolDefinition(HierarchicalTextParser parser)
		{
			// The definition is read from the top level rather than from a section. When it is
			// absent, this method returns null and ToolData receives no definition.
			string fileName = parser.Read<string>("definition", null);
			if (fileName == null)
			{
				return null;
			}
			return new ToolDefinitionData(fileName);
		}
	}
}
