/*
 * Provides the shared base for immobilization commands: XML key names, lenient readers, a parser
 * for the flow-path map, and vial construction for positioning. The readers turn missing or
 * unparsable values into an empty string, zero or false. Subclasses either fill
 * FlowPathCommandPathMap by hand or parse it from XML. FlowPathSelectionToCommandFlowPath looks
 * values up in that map, so the map must be set before it is called. CreatePositioningVial
 * combines the method's running buffer with per-channel cycle data to describe one vial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Resources.Attributes;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
	[DataContract(Name = "BaseImmobilizationCommand")]
	public abstract class BaseImmobilizationCommand : BaseCommand
	{
		public const string KeyName = "name";
		public const string KeySolution = "solution";
		public const string KeyDilute = "dilute";
		public const string KeyContactTime = "contactTime";
		public const string KeyFlowRate = "flowRate";
		public const string KeyBaselineReportPoint = "baseLineReportPoint";
		public const string KeyMixPercent = "mixPercent";
		public const string KeyMixWithSolution = "mixWithSolution";
		public const string KeyFlowPathSelections = "flowPathSelections";
		
		private const string KeyFlowpathselection = "flowPathSelection";
		private const string KeySelection = "selection";
		private const string KeyPath = "path";

		protected BaseImmobilizationCommand(CommandType commandType, string name, int nameIdentifier) 
			: base(commandType, name, nameIdentifier)
		{
		}

		public static string ValueAsString(XElement self)
		{
			return self != null ? self.Value : string.Empty;
		}

		/// <summary>
		/// A missing element and text that is not an integer both give 0, e.g. "12" gives 12 and
		/// "abc" gives 0.
		/// </summary>
		public static int ValueAsInteger(XElement self)
		{
			if (self == null)
			{
				return 0;
			}

			if (int.TryParse(self.Value, out var value))
			{
				return value;
			}

			return 0;
		}

		/// <summary>
		/// Unlike the other readers, this throws on present text that bool.Parse rejects, such as
		/// "1" or "yes"; only a missing element gives false.
		/// </summary>
		public static bool ValueAsBool(XElement self)
		{
			return self != null && bool.Parse(self.Value);
		}

		/// <summary>
		/// Returns 0 when the element or the attribute is missing, or when the attribute value is
		/// not an integer.
		/// </summary>
		public static int GetAttributeAsInteger(XElement self, string attribute)
		{
			if (self == null)
			{
				return 0;
			}

			if (self.Attribute(attribute) == null)
			{
				return 0;
			}

			if (int.TryParse(self.Attribute(attribute).Value, out var value))
			{
				return value;
			}

			return 0;
		}

		/// <summary>
		/// Each flowPathSelection descendant adds one entry, keyed by its selection attribute and
		/// valued by its path attribute. A missing attribute maps to enum value 0. A repeated
		/// selection makes Dictionary.Add throw ArgumentException.
		/// </summary>
		public static Dictionary<FlowPathSelection, FlowCellSelectionType> ParseFlowPathSelections(XContainer flowPathSelections)
		{
			if (flowPathSelections == null)
			{
				throw new ArgumentNullException(KeyFlowPathSelections);
			}

			var flowPathCommandPathMap = new Dictionary<FlowPathSelection, FlowCellSelectionType>();
			foreach (var flowpathselection in flowPathSelections.Descendants(KeyFlowpathselection))
			{
				flowPathCommandPathMap.Add((FlowPathSelection)GetAttributeAsInteger(flowpathselection, KeySelection), (FlowCellSelectionType)GetAttributeAsInteger(flowpathselection, KeyPath));
			}

			return flowPathCommandPathMap;
		}

        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        public bool SupportsAlternativePath { get; set; }

		public virtual string ReportPointDefinition { get; set; }

		public Dictionary<FlowPathSelection, FlowCellSelectionType> FlowPathCommandPathMap { get; internal set; }


		public FlowCellSelectionType FlowPathSelectionToCommandFlowPath(FlowPathSelection flowPathSelection)
		{
			// Throws KeyNotFoundException when the selection is not in the map.
			return FlowPathCommandPathMap[flowPathSelection];
		}

		[CompareIgnoreMergeAssayStep]
		public override string Id
		{
			// Joins the immobilization type and the name identifier, e.g. LigandInject with
			// identifier 3 gives "LigandInject_3".
			get { return CommandImmobilizationType + "_" + NameIdentifier; }
		}

		protected BaseImmobilizationCommand()
		{
		}

		public override PositioningVial CreatePositioningVial(Method method, ICommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
		{
			// Validate parameters
			//
			if (null == method)
				throw new ArgumentNullException("method");

			if (null == commandChannelCycleData)
				throw new ArgumentNullException("commandChannelCycleData");



			// Create a positioning vial, specifying the name of the vial and its solution.
			// 
			var variables = from v in commandChannelCycleData.CustomVariableValues
							select new PositioningVialVariable(v.Name, v.Value, (int)v.ValueType);
			string solutionName = method.RunningBuffer;

			// Unused channels get the method's running buffer, except mix position rows, which always
			// keep the channel's own solution.
			if (commandChannelCycleData.IsChannelUsed || positionRowType == PositionRowType.MixPosition)
			{
				solutionName = commandChannelCycleData.SolutionName;
			}

			var importedVialsPosition = new PositioningVial(solutionName, positionRowType, variables, commandChannelCycleData.IsChannelUsed);


			//
			// Add the concentration, molecularweight, or dilution to the vial if they 
			// need to support it
			//
			if (IsConcentrationVariable)
			{
				// Unused channels get a null concentration, so only used channels carry a value.
				double? concentration = null;
				if (commandChannelCycleData.IsChannelUsed)
					concentration = commandChannelCycleData.Concentration;

				// Each With call's result is reassigned, so every enabled variable builds on the
				// vial produced by the previous step.
				importedVialsPosition = importedVialsPosition.WithConcentration(concentration);
			}
			if (IsMolecularWeightVariable)
			{
				importedVialsPosition = importedVialsPosition.WithMolecularWeight(commandChannelCycleData.MolecularWeight);
			}
			if (IsDilutionVariable)
			{
				importedVialsPosition = importedVialsPosition.WithDilution(commandChannelCycleData.Dilution);
			}
			return importedVialsPosition;
		}
    }
}
