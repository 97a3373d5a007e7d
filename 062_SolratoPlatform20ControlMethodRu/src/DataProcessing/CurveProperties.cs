/*
 * Builds the location, axes, type and display name of a curve from either a curve-begin packet or
 * a reference-subtracted curve. Each constructor looks up the curve command definition through the
 * command manager and throws RuntimeException if none is found. It then fills a case-insensitive
 * variable dictionary and substitutes %name% placeholders in the definition's curve name
 * templates. The first template whose placeholders all resolve becomes Name; otherwise the first
 * template's partly filled text is used. XAxis, YAxis and CurveType read straight from the
 * definition found.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.RegularExpressions;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
	internal class CurveProperties
	{
		/// <summary>
		/// The lazy match stops at the next percent sign, so "%Ch%-%Fc%" gives two matches. "%%"
		/// matches with an empty group 1, which resolves through the "" variable to a literal
		/// percent.
		/// </summary>
		private static readonly Regex QuotedVariablesRegex = new Regex("%(.*?)%", RegexOptions.Compiled | RegexOptions.Singleline);
		private CurveCommandDefinition _curveDefinition;
		/// <summary>
		/// -1 means no pixel number, and CreateBestCurveName then leaves out the Pixel variable.
		/// </summary>
		private int _pixelNumber = -1;
		private string _tag;
		private float? _timeWhen;

		/// <summary>
		/// -1 marks a value as unset. CreateBestCurveName only adds location variables for values
		/// above zero.
		/// </summary>
		public CurveProperties()
		{
			Channel = -1;
			FlowCell = -1;
			DiodeRow = -1;
		}

		public CurveProperties(ICommandManagerInternals cm, CurveBeginPacket bp)
			: this()
		{
			DiodeRow = bp.DiodeRow;
			_tag = bp.Tag;
			_timeWhen = bp.Time;
			_pixelNumber = bp.PixelNumber;

			IsDipCurve = false;
			CommandDefinitionBase cd;
			// A general command is tried only when no curve command has this name. If that command
			// is not a DipCurveCommandDefinition, the as cast yields null and the check below
			// throws.
			if (!cm.TryGetCurveCommand(bp.CurveCommandName, out _curveDefinition) && cm.TryGetCommand(bp.CurveCommandName, out cd))
			{
				_curveDefinition = cd as DipCurveCommandDefinition;
				IsDipCurve = true;
			}
			if (_curveDefinition == null)
			{
				throw new RuntimeException("Missing definition for curve command: " + bp.CurveCommandName);
			}

			// A -1 in the packet keeps the -1 default from this(). A 0 is copied, but the name
			// builder still ignores it because it requires values above zero.
			if (bp.FlowCell != -1)
			{
				FlowCell = bp.FlowCell;
			}
			if (bp.FlowChannel != -1)
			{
				Channel = bp.FlowChannel;
			}

			// ListDictionary.Add throws on a duplicate key, so each naming pass needs a fresh
			// dictionary.
			Name = CreateBestCurveName(new ListDictionary(StringComparer.OrdinalIgnoreCase));
		}

		public CurveProperties(ICommandManagerInternals cm, ReferenceSubtractedCurve referenceSubtractedCurve)
			: this()
		{
			Channel = referenceSubtractedCurve.FlowChannel;
			FlowCell = referenceSubtractedCurve.Flowcell;
			DiodeRow = referenceSubtractedCurve.DiodeRow;

			if (!cm.TryGetCurveCommand("ReferenceSubtraction", out _curveDefinition))
			{
				throw new RuntimeException("Missing definition for curve command: ReferenceSubtraction");
			}

			Name = CreateBestReferenceSubtractedCurveName(referenceSubtractedCurve.SubtractCurve.FlowChannel, referenceSubtractedCurve.SubtractCurve.Flowcell, referenceSubtractedCurve.SubtractCurve.DiodeRow);
		}

		public int Channel { get; protected set; }
		public int FlowCell { get; protected set; }
		public int DiodeRow { get; protected set; }

		public CurveAxisType XAxis => _curveDefinition.XAxis;

		public CurveAxisType YAxis => _curveDefinition.YAxis;

		public CurveType CurveType => _curveDefinition.CurveType;

		public bool IsDipCurve { get; protected set; }

		/// <summary>
		/// The name of the curve, built from the best matching curve name template
		/// of the curve command.
		/// </summary>
		public string Name { get; protected set; }

		/// <summary>
		/// Known names are replaced by their value, and unknown names are put back unchanged with
		/// the flag set. For example, "Fc%Fc%" with Fc = "2" gives "Fc2", and "%Tag%" with no Tag
		/// stays "%Tag%" and reports unknowns.
		/// </summary>
		private static string ReplaceQuotedVariables(string source, ListDictionary variables, out bool containsUnknowns)
		{
			bool internalHasUnknownVariables = false;
			string result = QuotedVariablesRegex.Replace(source, (m) =>
			{
				string name = m.Groups[1].Value;
				if (variables.Contains(name))
				{
					return (string) variables[name];
				}
				// A variable was found with no value...
				internalHasUnknownVariables = true;
				return $"%{name}%";
			});
			containsUnknowns = internalHasUnknownVariables;

			return result;
		}

		/// <summary>
		/// The caller's dictionary must not already hold any key added here, including "", or
		/// ListDictionary.Add throws ArgumentException.
		/// </summary>
		internal string CreateBestCurveName(ListDictionary variables)
		{
			string value;
			// add Channel, FlowCell and DiodeRow to the dictionary when they are set
			if (Channel > 0)
			{
				value = Channel.ToString(NumberFormatInfo.InvariantInfo);
				variables.Add("Channel", value);
				variables.Add("Ch", value);
			}
			if (FlowCell > 0)
			{
				value = FlowCell.ToString(NumberFormatInfo.InvariantInfo);
				variables.Add("FlowCell", value);
				variables.Add("Fc", value);
			}
			if (DiodeRow > 0)
			{
				value = DiodeRow.ToString(NumberFormatInfo.InvariantInfo);
				variables.Add("DiodeRow", value);
				variables.Add("dr", value);
			}
			if (!string.IsNullOrWhiteSpace(_tag))
			{
				variables.Add("Tag", _tag);
			}
			if (_timeWhen != null)
			{
				// Formats to at most two decimals: 12.345 becomes "12.35" and 5 becomes "5".
				string timeValue = _timeWhen?.ToString("0.##", NumberFormatInfo.InvariantInfo);
				variables.Add("Time", timeValue);
				variables.Add("When", timeValue);
			}
			if (_pixelNumber != -1)
			{
				variables.Add("Pixel", _pixelNumber.ToString(NumberFormatInfo.InvariantInfo));
			}
			// The last "special case" variable is '%%' (escaped %) to allow the user
			// to write a literal percent sign...
			variables.Add("", "%");

			// Example: with templates ["%Tag% Fc%Fc%", "Fc%Fc%"], no tag and FlowCell 2, the first
			// template gives "%Tag% Fc2" with unknowns and the second gives "Fc2", which is
			// returned. With no templates the result is null.
			string bestTemplateMatch = null;
			foreach (string template in _curveDefinition.CurveNameTemplates)
			{
				bool hasUnknowns;
				string fixedCurveName = ReplaceQuotedVariables(template, variables, out hasUnknowns);
				if (bestTemplateMatch == null)
				{
					bestTemplateMatch = fixedCurveName;
				}
				if (!hasUnknowns)
				{
					return fixedCurveName;
				}
			}
			return bestTemplateMatch;
		}

		internal string CreateBestReferenceSubtractedCurveName(int subtractChannel, int subtractFlowCell, int subtractDiodeRow)
		{
			var variables = new ListDictionary(StringComparer.OrdinalIgnoreCase);

			string value = subtractChannel.ToString(NumberFormatInfo.InvariantInfo);
			variables.Add("SubtractChannel", value);
			variables.Add("SubCh", value);

			string subFcValue = subtractFlowCell.ToString(NumberFormatInfo.InvariantInfo);
			variables.Add("SubtractFlowCell", subFcValue);
			variables.Add("SubFc", subFcValue);

			string subDrValue = subtractDiodeRow.ToString(NumberFormatInfo.InvariantInfo);
			// A subtracted diode row of -1 means none, so SubDr is left undefined and stays as
			// literal text in templates.
			if (subtractDiodeRow != -1)
			{
				variables.Add("SubDr", subDrValue);
			}


			string chValue = Channel.ToString(NumberFormatInfo.InvariantInfo);
			// A range is shown only when the channels differ: Channel 2 against subtract channel 1
			// gives "2-1", and equal channels give "2".
			if (Channel != subtractChannel)
			{
				chValue += "-" + value;
			}
			variables.Add("ReferenceChannel", chValue);
			variables.Add("RefCh", chValue);

			string fcValue = FlowCell.ToString(NumberFormatInfo.InvariantInfo);
			if (FlowCell != subtractFlowCell)
			{
				fcValue += "-" + subFcValue;
			}
			variables.Add("ReferenceFlowCell", fcValue);
			variables.Add("RefFc", fcValue);

			if (DiodeRow != -1)
			{
				string drValue = DiodeRow.ToString(NumberFormatInfo.InvariantInfo);
				// The diode row range needs both rows set and different: DiodeRow 3 against 1
				// gives "3-1", and against -1 gives "3".
				if (DiodeRow != subtractDiodeRow && subtractDiodeRow != -1)
				{
					drValue += "-" + subDrValue;
				}
				variables.Add("RefDr", drValue);
			}

			// CreateBestCurveName also adds this curve's own Channel, FlowCell and DiodeRow
			// variables when they are above zero.
			return CreateBestCurveName(variables);
		}
	}
}
