/*
 * Builds a rack definition, either by parsing a sectioned text source or from vials that were
 * already parsed and merged. Text parsing reads bracketed section headers and hands each section's
 * lines to a per-section parser through LoadSection. One VialTypeMapper is shared across all
 * sections, so volume and mix settings from [Wells], [MixMaxVolumes] and [MixOffsets] are applied
 * to the vial types the mapper hands out for position lines. After loading,
 * FinalizeAndValidateLoadedRack enforces the required values and the vial list is locked. Callers
 * get per-rack copies through VialDefinitionsForRack and VialGridFor instead of the stored vials
 * and grid.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Positioning.RackPositions.RackExceptions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
	public class RackDefinition
	{
		/// <summary>
		/// Shared sentinel used when the vials do not form one complete rectangle; unlike a null
		/// Grid, VialGridFor still clones it rather than returning null.
		/// </summary>
		private static readonly VialsGrid NullGrid = new VialsGrid(null);
		/// <summary>
		/// Code page 1252 is used for files and for FromText; the readers also detect byte order
		/// marks, so a BOM overrides it.
		/// </summary>
		private static readonly Encoding Encoding = Encoding.GetEncoding(1252);

		/// <summary>
		/// Master vial list, locked read-only once construction finishes; consumers receive clones
		/// of it.
		/// </summary>
		private Vials _vials;

		/// <summary>
		/// Names of the vials listed in [RackPos], in that order; null means every vial.
		/// </summary>
		private List<string> _positioningDefiningVialNames;

		public RackDefinition()
		{
			_vials = new Vials(null);
			// An empty prefix leaves vial names unprefixed; only a reagent station gets "S".
			RackPositionId = "";
			FileNameWithoutExtension = "NA";
			RackTexts = new List<RackText>();
		}

		/// <summary>
		/// Used by RackDefinitionParser with vials already parsed and merged; rows and columns come
		/// from the vial names, so the grid is built from them when they fill it exactly.
		/// </summary>
		internal RackDefinition(IList<Vial> vials, IList<Vial> positioningDefiningVials, IList<RackText> rackTexts, string sourceId, string name, RackType rackType) : this()
		{
			_vials.AddRange(vials);
			// An empty positioning list leaves the names null, which PositioningDefiningVialsIn
			// treats as meaning every vial.
			if (positioningDefiningVials.Count > 0)
			{
				_positioningDefiningVialNames = positioningDefiningVials.Select(v => v.Name).ToList();
			}
			RackTexts = rackTexts.ToList();
			Name = name;
			RackType = rackType;
			if (RackType == RackType.ReagentStation)
			{
				RackPositionId = "S";
			}
			FileName = sourceId;
			FileNameWithoutExtension = sourceId.ToUpperInvariant();
			IsMixSupported = _vials.Any(v => v.VialType.IsMixSupported);
			// Row and Column come from the vials here, not from a decoded range, so the grid is
			// rebuilt from them.
			Grid = GridFromVialPositions(_vials);
			// Enumerable.Max throws on an empty sequence, so this constructor needs at least one
			// vial.
			MaxVialVolume = _vials.Max(v => v.MaxVolume);
			MinVialVolume = _vials.Max(v => v.MinVolume);
			MixMaxVolume = _vials.Max(v => v.MixMaxVolume);
			// Locking comes after every derived value is computed; later Add or AddRange calls
			// throw ReadOnlyException.
			_vials.MakeReadOnly();
		}

		/// <summary>
		/// Returns NullGrid unless the vials fill a rectangle exactly. With rows 0..1 and columns
		/// 0..2, rowCount is 2 and colCount is 3, so exactly 6 vials are needed; 5 vials give 2*3
		/// != 5 and return NullGrid.
		/// </summary>
		private static VialsGrid GridFromVialPositions(Vials vials)
		{
			int rowCount = vials.Max(v => v.Row) + 1;
			int colCount = vials.Max(v => v.Column) + 1;
			// Negative indexes are rejected before the array is filled, so the writes below never
			// go out of range.
			if (vials.Any(v => v.Row < 0 || v.Column < 0) || rowCount * colCount != vials.Count)
			{
				return NullGrid;
			}
			// Jagged array indexed first by row and then by column.
			Vial[][] grid = Enumerable.Range(0, rowCount).Select(_ => new Vial[colCount]).ToArray();
			foreach (Vial vial in vials)
			{
				// The count already equals rowCount*colCount, so a second vial in one cell would
				// leave another cell empty; rejecting it guarantees every cell is filled.
				if (grid[vial.Row][vial.Column] != null)
				{
					return NullGrid;
				}
				grid[vial.Row][vial.Column] = vial;
			}
			return new VialsGrid(grid);
		}

		/// <summary>
		/// The vials positioning works with, taken from the given copy of this definition's vials.
		/// </summary>
		internal IReadOnlyList<Vial> PositioningDefiningVialsIn(Vials vials)
		{
			// With no named subset, all vials of the given copy are returned in their order.
			if (_positioningDefiningVialNames == null)
			{
				return vials.ToList();
			}
			// ToDictionary throws on duplicate vial names, and the lookup below throws
			// KeyNotFoundException if a listed name is absent from the copy.
			Dictionary<string, Vial> vialsByName = vials.ToDictionary(v => v.Name);
			return _positioningDefiningVialNames.Select(n => vialsByName[n]).ToList();
		}

		/// <summary>
		/// convert .rac file to Rack Definition
		/// </summary>
		/// <param name="fileName">asolut path of .rac file</param>
		public RackDefinition(string fileName) : this()
		{
			// FileShare.Read lets other readers open the file at the same time while this one
			// parses it.
			using (StreamReader streamReader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding, true))
			{
				Load(new LineProviderStream(streamReader, fileName));
			}
			// File names are set after Load, so Load's errors carry the reader's location suffix
			// instead.
			FileName = fileName;
			FileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName).ToUpperInvariant();
			// Load has already thrown if no vials were found, so these Max calls see a non-empty
			// list.
			MaxVialVolume = _vials.Max(v => v.MaxVolume);
			MinVialVolume = _vials.Max(v => v.MinVolume);
			MixMaxVolume = _vials.Max(v => v.MixMaxVolume);
		}

		internal RackDefinition(Stream definitionStream, Encoding encoding) : this()
		{
			// Disposing the StreamReader also closes the stream the caller passed in.
			using (StreamReader streamReader = new StreamReader(definitionStream, encoding, true))
			{
				Load(new LineProviderStream(streamReader, null));
			}
			FileName = "NA";
			FileNameWithoutExtension = "NA";
			MaxVialVolume = _vials.Max(v => v.MaxVolume);
			MinVialVolume = _vials.Max(v => v.MinVolume);
			MixMaxVolume = _vials.Max(v => v.MixMaxVolume);
		}

		/// <summary>
		/// The copy keeps IsReadOnly from the locked master, so the rack receives a list it cannot
		/// extend.
		/// </summary>
		public Vials VialDefinitionsForRack(Rack rack)
		{
			return _vials.Clone(rack);
		}

		/// <summary>
		/// Null only when no grid was ever set; a NullGrid is still cloned.
		/// </summary>
		public VialsGrid VialGridFor(Vials vials)
		{
			if (Grid != null)
			{
				return Grid.Clone(vials);
			}
			return null;
		}

		public string Name { get; private set; }

		public string FileNameWithoutExtension { get; private set; }

		public string FileName { get; internal set; }

		public RackType RackType { get; private set; }

		public int Id { get; private set; }

		private VialsGrid Grid { get; set; }

		public int RowCount
		{
			get { return Grid.RowCount; }
		}

		public string RackPositionId { get; private set; }

		public bool IsMixSupported { get; private set; }

		public bool IsNoneRackDefinition => RackType == RackType.None;

		public int VialsCount
		{
			get { return _vials.Count; }
		}

		public Vials Vials
		{
			get { return _vials; }
		}

		public IReadOnlyList<RackText> RackTexts { get; }

		public int MaxVialVolume { get; }

		public int MinVialVolume { get; }

		public int MixMaxVolume { get; }

		/// <summary>
		/// Round-trips the text through an in-memory stream so it goes through the same Load path
		/// as a file.
		/// </summary>
		public static RackDefinition FromText(string definition)
		{
			using (MemoryStream delineationStream = new MemoryStream())
			{
				StreamWriter sw = new StreamWriter(delineationStream, Encoding);
				sw.Write(definition);
				sw.Flush();
				// Rewinds after writing so that the reader starts at the first character.
				delineationStream.Seek(0, SeekOrigin.Begin);
				return new RackDefinition(delineationStream, Encoding);
			}
		}

		internal static Vial ParseSinglePositionDefinition(String definition, VialTypeMapper vialTypeMapper)
		{
			// Expects name, X, Y, an unread fourth token, then the vial type at index 4; for "V1
			// 100 200 q T" the name is V1, X 100, Y 200, and the type comes from "T". Failures
			// throw ArgumentException, which Load rewraps with the line location.
			string[] tokens = definition.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length < 5)
			{
				throw new ArgumentException("Too few parameters");
			}

			string vialName = tokens[0];

			int x;
			if (!Int32.TryParse(tokens[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out x))
			{
				throw new ArgumentException("Invalid X");
			}

			int y;
			if (!Int32.TryParse(tokens[2], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out y))
			{
				throw new ArgumentException("Invalid Y");
			}

			VialType vialType = vialTypeMapper.GetVialType(tokens[4]);
			return new Vial(vialName, x, y, vialType);
		}

		/// <summary>
		/// Only a range line reached while Grid is null produces a decoded grid; any later P or R
		/// line replaces it with NullGrid. So a grid exists only when a single R line, with no P
		/// line, was loaded since Grid was last null.
		/// </summary>
		private void UpdateGrid(PositionRangeMapper mapper)
		{
			if (Grid == null && mapper != null)
			{
				Grid = mapper.DecodeVialGrid();
			}
			else
			{
				Grid = NullGrid;
			}
		}

		internal void ParsePosSectionEntry(String line, VialTypeMapper vialTypeMapper)
		{
			// The first letter selects the kind and is stripped before parsing. LoadSection never
			// passes empty lines, so line[0] exists. L, B, E, T and C lines are accepted but add
			// nothing.
			if (line.StartsWith("P", StringComparison.OrdinalIgnoreCase))
			{
				_vials.Add(ParseSinglePositionDefinition(line.Substring(1), vialTypeMapper));
				UpdateGrid(null);
			}
			else if (line.StartsWith("R", StringComparison.OrdinalIgnoreCase))
			{
				PositionRangeMapper mapper = new PositionRangeMapper(line.Substring(1), vialTypeMapper, null);
				_vials.AddRange(mapper.DecodePositionRange());
				UpdateGrid(mapper);
			}
			else if ("LlBbEeTtCc".IndexOf(line[0]) != -1)
			{
				//Ignore these position types
			}
			else
			{
				throw new ArgumentException("Unsupported definition");
			}
		}

		internal static void ParseWellDefinition(String vialTypeString, String minMaxDefinition, VialTypeMapper mapper)
		{
			VialType vialType = mapper.GetVialType(vialTypeString);
			// Spaces, tabs and commas all separate the tokens, so "10, 500" gives min 10 and max
			// 500; anything other than exactly two tokens throws.
			string[] tokens = minMaxDefinition.Split(" \t,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length != 2)
			{
				throw new ArgumentException("Expecting: [min volume],[max volume]");
			}
			int min;
			if (!Int32.TryParse(tokens[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out min))
			{
				throw new ArgumentException("Invalid min volume");
			}
			int max;
			if (!Int32.TryParse(tokens[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out max))
			{
				throw new ArgumentException("Invalid max volume");
			}
			vialType.DefineMinMaxVolume(min, max);
		}

		internal void ParseWellSectionEntry(String line, VialTypeMapper vialTypeMapper)
		{
			// Only the first '=' splits the entry, so the value may contain further '='
			// characters.
			string[] splitted = line.Split("=".ToCharArray(), 2);
			if (splitted.Length != 2)
			{
				throw new ArgumentException("Invalid syntax");
			}
			// Prefix match, so any key starting with WellName or Help is skipped.
			if (splitted[0].StartsWith("WellName", StringComparison.OrdinalIgnoreCase) ||
				splitted[0].StartsWith("Help", StringComparison.OrdinalIgnoreCase))
			{
				//ignore help entries
				return;
			}
			ParseWellDefinition(splitted[0], splitted[1], vialTypeMapper);
		}

		internal void ParseMixMaxVolumesSectionEntry(String line, VialTypeMapper vialTypeMapper)
		{
			string[] splitted = line.Split("=".ToCharArray(), 2);
			if (splitted.Length != 2)
			{
				throw new ArgumentException("Invalid [MixMaxVolumes] section entry, expecting: [vial type]=[max mix volume] - Missing key");
			}
			String vialTypeString = (splitted[0]);
			int maxMixVolume;
			// NumberStyles.Integer allows surrounding whitespace, so "T = 300" style values still
			// parse.
			if (!Int32.TryParse(splitted[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out maxMixVolume))
			{
				throw new ArgumentException("Invalid max mix volume");
			}
			vialTypeMapper.GetVialType(vialTypeString).MixMaxVolume = maxMixVolume;
		}

		internal void ParseMixOffsetsSectionEntry(String line, VialTypeMapper vialTypeMapper)
		{
			string[] splitted = line.Split("=".ToCharArray(), 2);
			if (splitted.Length != 2)
			{
				throw new ArgumentException("Invalid [MixOffsets] section entry, expecting: [vial type]=[lower mix needle offset] [upper mix needle offset] - Missing key");
			}
			String vialTypeString = (splitted[0]);
			line = splitted[1];
			// Empty entries are kept, so the two offsets must be separated by exactly one space or
			// tab and have no surrounding whitespace.
			string[] tokens = line.Split(" \t".ToCharArray());
			if (tokens.Length != 2)
			{
				throw new ArgumentException("Invalid [MixOffsets] section entry, expecting: [vial type]=[lower mix needle offset] [upper mix needle offset] - Bad value");
			}
			int lowerMixNeedleOffset;
			if (!Int32.TryParse(tokens[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out lowerMixNeedleOffset))
			{
				throw new ArgumentException("Invalid lower mix needle offset");
			}
			int upperMixNeedleOffset;
			if (!Int32.TryParse(tokens[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out upperMixNeedleOffset))
			{
				throw new ArgumentException("Invalid upper mix needle offset");
			}
			// Marks the type as mix-capable; FinalizeAndValidateLoadedRack later checks the mix
			// definitions through the mapper.
			vialTypeMapper.GetVialType(vialTypeString).IsMixSupported = true;
		}

		internal static RackType TranslateRackType(String rackTypeString)
		{
			// Trimmed and upper-cased, so matching ignores case and padding.
			String rackType = rackTypeString.Trim().ToUpperInvariant();
			switch (rackType)
			{
				case "REAGENT":
					return RackType.Reagent;
				case "SAMPLE":
					return RackType.Sample;
				case "SAMPLEANDREAGENT":
					return RackType.SampleAndReagent;
				// Checked explicitly because it would otherwise match the REAGENTSTATION suffix
				// rule below.
				case "CIRCULARREAGENTSTATION":
					throw new ArgumentException("Unsupported rack type");
			}
			// Any other name with this suffix, such as "LinearReagentStation", becomes
			// ReagentStation.
			if (rackType.EndsWith("REAGENTSTATION", StringComparison.OrdinalIgnoreCase))
			{
				return RackType.ReagentStation;
			}
			throw new ArgumentException("Unsupported rack type");
		}

		internal void ParseRackSectionEntry(String line, VialTypeMapper vialTypeMapper)
		{
			string[] splitted = line.Split("=".ToCharArray(), 2);
			if (splitted.Length != 2)
			{
				throw new ArgumentException("Invalid syntax");
			}
			String key = splitted[0].Trim().ToUpperInvariant();
			string value = splitted[1].Trim();
			switch (key)
			{
				case "NAME":
					Name = value;
					break;
				case "TYPE":
					RackType = TranslateRackType(value);
					break;
				case "ID":
					int id;
					if (!Int32.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out id))
					{
						throw new ArgumentException("Invalid rack id");
					}
					Id = id;
					break;
				case "WELLNAME":
					//ignore
					break;
				case "COLOR":
					//ignore
					break;
				// Unknown keys in [Rack] are errors, whereas unknown sections are skipped;
				// WELLNAME and COLOR are accepted and discarded.
				default:
					throw new ArgumentException("Invalid key: " + splitted[0]);
			}
		}

		/// <summary>
		/// Common signature that lets LoadSection drive any of the section parsers.
		/// </summary>
		internal delegate void ParseSectionEntryDelegate(string line, VialTypeMapper vialTypeMapper);

		/// <summary>
		/// On entry, line holds the section header. On return, it holds the trimmed next header or
		/// null at end of input, so Load's loop dispatches that header without reading another
		/// line.
		/// </summary>
		internal static void LoadSection(LineProviderStream reader, ParseSectionEntryDelegate parseDelegate, VialTypeMapper vialTypeMapper, ref String line)
		{
			while (line != null)
			{
				line = reader.ReadLine();
				if (line == null)
				{
					return;
				}
				line = line.Trim();
				// A header ends the section; it is handed back through line and not consumed.
				if (line.StartsWith("[", StringComparison.Ordinal))
				{
					return;
				}
				if (String.IsNullOrWhiteSpace(line) ||
				    line.StartsWith(";", StringComparison.Ordinal))
				{
					//empty line or comment, ignore and read next
					continue;
				}
				parseDelegate.Invoke(line, vialTypeMapper);
			}
		}

		/// <summary>
		/// Grid is non-null here, because every vial added during loading went through
		/// ParsePosSectionEntry, which always sets Grid.
		/// </summary>
		private void FinalizeAndValidateLoadedRack(VialTypeMapper vialTypeMapper)
		{
			if (RackType == RackType.ReagentStation)
			{
				RackPositionId = "S";
			}
			// Name and Type are required and at least one vial must exist; these
			// FileFormatExceptions are thrown outside Load's try, so they carry no location
			// suffix.
			if (String.IsNullOrWhiteSpace(Name))
			{
				throw new FileFormatException("[Rack]Name missing");
			}
			if (RackType == RackType.None)
			{
				throw new FileFormatException("[Rack]Type missing");
			}
			if (_vials.Count == 0)
			{
				throw new FileFormatException("No vial positions in rack");
			}
			vialTypeMapper.ValidateAfterLoad();
			IsMixSupported = vialTypeMapper.IsMixSupportedInAnyVialType();
			if (vialTypeMapper.IsAnyInvalidMixDefinitions())
			{
				throw new FileFormatException("Both [MixOffsets] and [MixMaxVolumes] must be specified for all mix vials/wells");
			}
			Grid.NormalizeGridBasedOnName();
		}

		internal void Load(LineProviderStream reader)
		{
			VialTypeMapper mapper = new VialTypeMapper();
			try
			{
				// Top-level loop: skips blank and ';' lines, and treats any other text before a
				// header as an error.
				String line = reader.ReadLine();
				bool graphicsSectionLoaded = false;
				while (line != null)
				{
					line = line.Trim();
					if (String.IsNullOrWhiteSpace(line) ||
					    line.StartsWith(";", StringComparison.Ordinal))
					{
						line = reader.ReadLine();
						//comment or empty line, ignore it
						continue;
					}
					if (!line.StartsWith("[", StringComparison.Ordinal))
					{
						throw new ArgumentException("Garbage");
					}
					// [POS] is parsed only until a non-empty [Graphics] section has been loaded;
					// after that its lines are read and dropped. A [POS] placed before [Graphics]
					// is still replaced if [Graphics] yields vials.
					if (line.Equals("[POS]", StringComparison.OrdinalIgnoreCase))
					{
						if (!graphicsSectionLoaded)
						{
							LoadSection(reader, ParsePosSectionEntry, mapper, ref line);
						}
						else
						{
							LoadSection(reader, (l, m) => {}, mapper, ref line);
						}
					}
					else if (line.Equals("[Wells]", StringComparison.OrdinalIgnoreCase))
					{
						LoadSection(reader, ParseWellSectionEntry, mapper, ref line);
					}
					else if (line.Equals("[MixMaxVolumes]", StringComparison.OrdinalIgnoreCase))
					{
						LoadSection(reader, ParseMixMaxVolumesSectionEntry, mapper, ref line);
					}
					else if (line.Equals("[MixOffsets]", StringComparison.OrdinalIgnoreCase))
					{
						LoadSection(reader, ParseMixOffsetsSectionEntry, mapper, ref line);
					}
					else if (line.Equals("[Rack]", StringComparison.OrdinalIgnoreCase))
					{
						LoadSection(reader, ParseRackSectionEntry, mapper, ref line);
					}
					else if (line.Equals("[Graphics]", StringComparison.OrdinalIgnoreCase))
					{
						//We prefer [Graphics] section over [POS] as the [POS] does not contain complete dead zone positions,
						//therefore we load to a temporary store and if [Graphics] is empty continue with the [POS] data
						Vials vialsFromPosSection = _vials;
						// The [POS] vials and grid are set aside; [Graphics] then parses into a
						// fresh list with Grid reset to null, so its first range line can decode
						// its own grid.
						VialsGrid gridFromPosSection = Grid;
						_vials = new Vials();
						Grid = null;
						LoadSection(reader, ParsePosSectionEntry, mapper, ref line);
						// A [Graphics] section with no P or R entries restores the [POS] results
						// unchanged.
						if (_vials.Count == 0)
						{
							//No data in [Graphics] section, restore data from [POS]
							_vials = vialsFromPosSection;
							Grid = gridFromPosSection;
						}
						else
						{
							//[Graphics] section holds positions, do not use any more data in [POS] section
							graphicsSectionLoaded = true;
						}
					}
					else if (line.Equals("[Mix]", StringComparison.OrdinalIgnoreCase))
					{
						throw new ArgumentException("Rack file contains a [Mix] section, it needs to be replaced by a [MixOffsets] and a [MixMaxVolumes] section");
					}
					else
					{
						// Unrecognised sections are consumed silently.
						LoadSection(reader, (l, m) => {}, mapper, ref line);
					}
				}
			}
			catch (Exception e)
			{
				// Any parse failure becomes a FileFormatException with the reader's location
				// appended.
				throw new FileFormatException(String.Format(CultureInfo.InvariantCulture, "{0} @ {1}", e.Message, reader.LocationMessageSuffix));
			}
			FinalizeAndValidateLoadedRack(mapper);
			// Locked only after validation passes; on failure the constructor throws and the
			// instance is never used.
			_vials.MakeReadOnly();
		}

	}
}
