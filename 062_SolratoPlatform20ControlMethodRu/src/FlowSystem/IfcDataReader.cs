/*
 * Parses instrument text describing channels, flow cells and detection spots into IfcData and
 * checks it for completeness. The public ReadInstrumentData clears the pending error, reads the
 * text line by line with a per-section parser, sorts the spots, then verifies them only if no
 * parse error occurred. Parse failures are collected in _pendingError rather than thrown, so calls
 * on one instance must not overlap.
 */
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.FlowSystem
{
    public class IfcDataReader
    {
		/// <summary>
		/// Holds only the first parse failure of the current call; later failures are dropped.
		/// </summary>
		private MethodRunException _pendingError;

		/// <summary>
		/// Returns 0 on failure so parsing goes on; NumberStyles.Integer accepts surrounding
		/// whitespace, and the parsed uint is cast to int.
		/// </summary>
		private int SafeParseUint(string line, string text, MethodRunExitCode errorCodeIfFailure)
		{
			uint result;
			if (uint.TryParse(text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
			{
				return (int)result;
			}
			if (_pendingError == null)
			{
				_pendingError = new MethodRunException(errorCodeIfFailure, FormattableString.Invariant($"Failed to parse uint: \"{text}\" in line: \"{line}\""));
			}
			return 0;
		}

		private void ParseGenericData(IfcData ifc, string line)
		{
			// Splits at the first '=' only, so a value may itself contain '='; lines without '='
			// are ignored. Key and value are not trimmed, so spaces around '=' stop the key from
			// matching.
			string[] parts = line.Split(new char[1]
			{
				'='
			}, 2);
			if (parts.Length != 2)
			{
				return;
			}
			string key = parts[0].ToUpperInvariant();
			string value = parts[1];
			// Keys match case-insensitively through ToUpperInvariant; unknown keys are ignored.
			switch (key)
			{
			case "IFCTYPE":
				ifc.IfcType = value;
				break;
			case "IFCMANUFACTURECODE":
				ifc.ManufactureCode = value;
				break;
			case "IFCCHANNELCOUNT":
				ifc.ChannelCount = SafeParseUint(line, value, MethodRunExitCode.InvalidIfcChannelCount);
				break;
			case "IFCFLOWCELLCOUNT":
				ifc.FlowCellCount = SafeParseUint(line, value, MethodRunExitCode.InvalidIfcFlowCellCount);
				break;
			case "IFCSPOTCOUNT":
				ifc.SpotCount = SafeParseUint(line, value, MethodRunExitCode.InvalidIfcSpotCount);
				break;
			}
		}

		private void ParseDetectorMap(IfcData ifc, string line)
		{
			if (string.IsNullOrWhiteSpace(line))
			{
				return;
			}
			int channel = 0;
			int flowCell = 0;
			string spot = "";
			// Example: "K1;C2;DA" gives channel 1, flow cell 2, spot "A"; tags are
			// case-insensitive, unknown tags and empty items are skipped, and absent tags leave 0,
			// 0 and an empty name.
			string[] items = line.Split(';');
			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				if (item.Length == 0)
				{
					continue;
				}
				char c = char.ToUpperInvariant(item[0]);
				string value = item.Substring(1);
				switch (c)
				{
				case 'C':
					flowCell = SafeParseUint(line, value, MethodRunExitCode.InvalidDetectorMapFlowCell);
					break;
				case 'D':
					spot = value;
					break;
				case 'K':
					channel = SafeParseUint(line, value, MethodRunExitCode.InvalidDetectorMapChannel);
					break;
				}
			}
			// Each non-blank line adds one spot, even if it held no recognised tag.
			ifc.Spots.Add(new DetectionSpot(channel, flowCell, spot));
		}

		private void ParseFlowCellDeadVolumes(IfcData ifc, string line)
		{
			if (!string.IsNullOrWhiteSpace(line))
			{
				ifc.DeadVolumes.Add(line);
			}
		}

		private IfcData ReadInstrumentData(TextReader reader)
		{
			IfcData ifcData = new IfcData();
			// Lines before any section header go to the generic key=value parser.
			Action<IfcData, string> action = ParseGenericData;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				// A header switches the parser for the lines that follow; an unknown header sets
				// it to null, so its lines are skipped until the next known header.
				if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase))
				{
					if (line.Equals("[Detector Map]", StringComparison.OrdinalIgnoreCase))
					{
						action = ParseDetectorMap;
					}
					else if (line.Equals("[Flow Cell Dead Volumes]", StringComparison.OrdinalIgnoreCase))
					{
						action = ParseFlowCellDeadVolumes;
					}
					else
					{
						action = null;
					}
				}
				else
				{
					action?.Invoke(ifcData, line);
				}
			}
			// Spots are ordered by channel, then flow cell, then spot name.
			ifcData.Spots = ifcData.Spots.OrderBy((DetectionSpot c) => c.Channel).ThenBy((DetectionSpot f) => f.FlowCell).ThenBy((DetectionSpot f) => f.Spot).ToList();
			return ifcData;
		}

		private bool VerifyReadIfcData(IfcData ifc, out MethodRunExitCode methodRunExitCode)
		{
			if (string.IsNullOrWhiteSpace(ifc.IfcType))
			{
				methodRunExitCode = MethodRunExitCode.MissingIfcType;
				return false;
			}
			if (string.IsNullOrWhiteSpace(ifc.ManufactureCode))
			{
				methodRunExitCode = MethodRunExitCode.MissingIfcManufactureCode;
				return false;
			}
			// Fails only when all three counts are zero or less; one positive count is enough.
			if (ifc.ChannelCount <= 0 && ifc.FlowCellCount <= 0 && ifc.SpotCount <= 0)
			{
				methodRunExitCode = MethodRunExitCode.MissingInstrumentIfcDefinition;
				return false;
			}
			methodRunExitCode = MethodRunExitCode.None;
			return true;
		}

		private bool VerifyReadIfcData(IfcData ifc, out MethodRunException reasonIfFailure)
		{
			MethodRunExitCode methodRunExitCode;
			if (!VerifyReadIfcData(ifc, out methodRunExitCode))
			{
				reasonIfFailure = new MethodRunException(methodRunExitCode);
				return false;
			}
			// With both counts set, each channel and flow cell pair from 1 upward needs a spot;
			// two channels and two flow cells with spots K1C1, K1C2, K2C1 fail on Channel 2 Flow
			// cell 2. SpotCount is not checked.
			if (ifc.ChannelCount > 0 && ifc.FlowCellCount > 0)
			{
				for (int i = 1; i <= ifc.ChannelCount; i++)
				{
					for (int j = 1; j <= ifc.FlowCellCount; j++)
					{
						if (!ifc.Spots.Any((DetectionSpot s) => s.Channel == i && s.FlowCell == j))
						{
							reasonIfFailure = new MethodRunException(MethodRunExitCode.MissingIfcChannelFlowCellDefinition, FormattableString.Invariant($"Missing definition of Channel {i} Flow cell {j}"));
							return false;
						}
					}
				}
			}
			else if (ifc.FlowCellCount > 0)
			{
				for (int j = 1; j <= ifc.FlowCellCount; j++)
				{
					if (!ifc.Spots.Any((DetectionSpot s) => s.FlowCell == j))
					{
						reasonIfFailure = new MethodRunException(MethodRunExitCode.MissingIfcFlowCellDefinition, FormattableString.Invariant($"Missing definition of Flow cell {j}"));
						return false;
					}
				}
			}
			else if (ifc.ChannelCount > 0)
			{
				for (int i = 1; i <= ifc.ChannelCount; i++)
				{
					if (!ifc.Spots.Any((DetectionSpot s) => s.Channel == i))
					{
						reasonIfFailure = new MethodRunException(MethodRunExitCode.MissingIfcChannelDefinition, FormattableString.Invariant($"Missing definition of Channel {i}"));
						return false;
					}
				}
			}
			reasonIfFailure = null;
			return true;
		}

		public IfcData ReadInstrumentData(string output, out MethodRunException reasonIfFailure)
		{
			_pendingError = null;
			IfcData ifcData = ReadInstrumentData(new StringReader(output));
			reasonIfFailure = _pendingError;
			// A parse error takes precedence and skips verification; the IfcData is returned
			// either way, so callers must check reasonIfFailure.
			if (reasonIfFailure == null)
			{
				VerifyReadIfcData(ifcData, out reasonIfFailure);
			}
			return ifcData;
		}
	}
}
