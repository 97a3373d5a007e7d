/*
 * Produces every MDL part of an inject-and-elute command: its parameter list, the parameter
 * values, five define-position tables and the APROG rows. The constructor builds every generator
 * once, and each call reuses them. A single solution-position value generator serves the elution,
 * deposition, wash and recovery tables, each limited to its own row type, while the sample table
 * uses the default generator on injection rows. Parameter values come from the default generators
 * plus expressions that read the first cycle row of a given type. GetParameterValues asks for
 * exactly the names that GetParameterList returns, so both follow the same variable flags.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
	/// <summary>
	/// Generate MDL definitions for inject and elute command
	/// </summary>
	public class InjectAndEluteCommandMdlGenerator : ICommandMdlGenerator<InjectAndEluteCommand>
	{
        /// <summary>
        /// Constructor for InjectAndEluteCommandMdlGenerator
        /// </summary>
        /// <param name="configuration">the method builder configuration</param>
        public InjectAndEluteCommandMdlGenerator(ICommandVolumeCalculator<InjectAndEluteCommand> configuration)
        {
           	// Columns without a registered generator fall back to a null value, passing the GxP
           	// lock flag; custom variables use the default custom generator.
           	var solutionPositionTable = new PositionTableValueGenerator<InjectAndEluteCommand>(
				new DefaultStandardGenerator<InjectAndEluteCommand>(
					(header, args) => DefinePositionTableValue.NullValue(args.IsGxPLocked)),
				DefaultDefinePositionsTableGenerator<InjectAndEluteCommand>.DefaultCustomVariableGenerator);

			// The control type depends on both the channel and the row type, so one channel can
			// show different types on elution, wash and other rows.
			solutionPositionTable.AddGenerator("ControlType",
				args =>
				{
					// The second argument is true when the method is GxP locked or the solution is
					// not variable.
					return new DefinePositionTableValue(args.Control.ControlType(
							args.Channel, args.Row.PositionRowType).ToString(),
						args.IsGxPLocked || !args.Command.IsSolutionVariable);
				});

			// Uses the same flag rule as ControlType, so both columns follow the same conditions.
			solutionPositionTable.AddGenerator("Solution",
				args =>
				{
					return DefinePositionTableValue.NullableStringValue(GetChannelSolutionName(args),
						args.IsGxPLocked || !args.Command.IsSolutionVariable);
				});

			solutionPositionTable.AddGenerator("Position",
				args =>
				{
					// The Position column always passes false for the flag that the other columns
					// derive from GxP lock and solution variability.
					return new DefinePositionTableValue(
						CommandMdlGenerator.MdlName(args.Channel.SolutionPosition), false);
				});

			// The sample table uses the default column generator and keeps only injection rows.
			SampleTableGenerator = new CommandPositionTableGenerator<InjectAndEluteCommand>(
				new DefaultDefinePositionsTableGenerator<InjectAndEluteCommand>(),
				r => r.PositionRowType == PositionRowType.Injection);

			// This generator and the next three share solutionPositionTable and differ only in the
			// row type they keep; recovery keeps ReturnPosition rows.
			ElutionTableGenerator = new CommandPositionTableGenerator<InjectAndEluteCommand>(
				solutionPositionTable, r => r.PositionRowType == PositionRowType.Elution);

			DepositionTableGenerator = new CommandPositionTableGenerator<InjectAndEluteCommand>(
				solutionPositionTable, r => r.PositionRowType == PositionRowType.Deposition);
			WashTableGenerator = new CommandPositionTableGenerator<InjectAndEluteCommand>(
				solutionPositionTable, r => r.PositionRowType == PositionRowType.Wash);
			RecoveryTableGenerator = new CommandPositionTableGenerator<InjectAndEluteCommand>(
				solutionPositionTable, r => r.PositionRowType == PositionRowType.ReturnPosition);

			ParameterValueProgenitor = new DefaultParameterValueGenerators<InjectAndEluteCommand>(configuration);
			// Each position expression takes the position of the first row of its type, so a cycle
			// with several such rows still yields one value.
			ParameterValueProgenitor.AddExpression("%depositionSolPos$id%",
				args => args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Deposition));
			ParameterValueProgenitor.AddExpression("%depositionVol$id%",
				args => GetDepositionVolume(args.Command, args.CycleData));
			ParameterValueProgenitor.AddExpression("%elutionSolPos$id%",
				args => args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Elution));
			ParameterValueProgenitor.AddExpression("%incubationTime$id%",
				args => GetIncubationTime(args.Command, args.CycleData));
			ParameterValueProgenitor.AddExpression("%recoveryPos$id%",
				args => args.CycleData.GetPositionForFirstRowOfType(PositionRowType.ReturnPosition));
			ParameterValueProgenitor.AddExpression("%repetitions$id%",
				args => GetRepetitions(args.Command, args.CycleData));
			ParameterValueProgenitor.AddExpression("%washSolPos$id%",
				args => args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Wash));
		}
		
		/// <summary>
		/// Unused channels show the buffer in use instead of a solution name.
		/// </summary>
		private static string GetChannelSolutionName(PositionTableValueGenerationParameters<InjectAndEluteCommand> args)
		{
			if (args.Channel.IsChannelUsed)
			{
				// On recovery rows of a mapped channel, the name is shown without the mapped suffix.
				if (args.Row.PositionRowType == PositionRowType.ReturnPosition && args.Channel is
					    CommandChannelCycleDataMapped mapped)
				{
					return mapped.CommandChannelCycleDataBackingObject.SolutionName;
				}

				return args.Channel.SolutionName;
			}
			return args.UsedBuffer;
		}

        /// <summary>
        /// A variable deposition volume is read from the first deposition row of the cycle;
        /// otherwise the command's fixed value is used, written in invariant culture.
        /// </summary>
        private static string GetDepositionVolume(InjectAndEluteCommand command, CommandCycleData commandCycleData)
        {
            if (command.IsDepositionVolumeVariable)
            {
                return commandCycleData.GetFirstRowOfType(PositionRowType.Deposition).DepositionVolume
                    .ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return command.DepositionVolume.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A variable incubation time is read from the first elution row, not from a row of its own
        /// type.
        /// </summary>
        private static string GetIncubationTime(InjectAndEluteCommand command, CommandCycleData commandCycleData)
        {
            if (command.IsIncubationTimeVariable)
            {
                return commandCycleData.GetFirstRowOfType(PositionRowType.Elution).IncubationTime
                    .ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return command.IncubationTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A variable repetition count is taken from the command of the first channel in the first
        /// injection row; if that channel's command is not an InjectAndEluteCommand, this command's
        /// own count is used.
        /// </summary>
        private static string GetRepetitions(InjectAndEluteCommand command, CommandCycleData commandCycleData)
        {
            if (command.IsRepetitionsVariable)
            {
                var firstInjectionRow = commandCycleData.GetFirstRowOfType(PositionRowType.Injection);
                var first = firstInjectionRow.Channels[0];
                if (first.Command is InjectAndEluteCommand injectAndEluteCommand)
                    return injectAndEluteCommand.Repetitions.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return command.Repetitions.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// These generators are set once in the constructor and shared by every later call to
        /// GenerateDefinePositionsTable.
        /// </summary>
        private CommandPositionTableGenerator<InjectAndEluteCommand> SampleTableGenerator { get; }

        private CommandPositionTableGenerator<InjectAndEluteCommand> ElutionTableGenerator { get; }

        private CommandPositionTableGenerator<InjectAndEluteCommand> DepositionTableGenerator { get; }

        private CommandPositionTableGenerator<InjectAndEluteCommand> WashTableGenerator { get; }

        private CommandPositionTableGenerator<InjectAndEluteCommand> RecoveryTableGenerator { get; }

		private ParameterValueGenerators<InjectAndEluteCommand> ParameterValueProgenitor { get; }

		#region IMdlGenerator members

		/// <summary>
		/// Gets the list of potential variables for the inject and elute command
		/// </summary>
		/// <param name="command">the command for which the variables are required</param>
		/// <returns>the MDL parameter list</returns>
		public MdlParameterList GetParameterList(InjectAndEluteCommand command)
		{
			// Sample position, volume and all solution and recovery positions are always listed;
			// flow, repetitions, deposition volume, incubation time and contact time are listed
			// only when variable.
			var commandParameterList = new MdlParameterList(command)
				.Add("%samplepos$id%").Add("%vol$id%");
			
			if (command.IsFlowRateVariable) {
				commandParameterList.Add("%flow$id%");
			}
			
			commandParameterList.Add("%elutionSolPos$id%");
			if (command.IsRepetitionsVariable) {
				commandParameterList.Add("%repetitions$id%");
			}
			
			commandParameterList.Add("%depositionSolPos$id%");
			if (command.IsDepositionVolumeVariable) {
				commandParameterList.Add("%depositionVol$id%");
			}
			
			commandParameterList.Add("%recoveryPos$id%");
			commandParameterList.Add("%washSolPos$id%");
			if (command.IsIncubationTimeVariable) {
				commandParameterList.Add("%incubationTime$id%");
			}
			if (command.IsContactTimeVariable) {
				commandParameterList.Add("%contactTime$id%");
			}
			return commandParameterList;
		}

		public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<InjectAndEluteCommand> args)
		{
			// The list is rebuilt from the command, so values are produced only for parameters
			// that are currently variable.
			return ParameterValueProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
		}

		public List<DefinePositionsTableHeader> GetPositionTableHeaders(InjectAndEluteCommand command)
		{
			return CommandMdlGenerator.GenericPositionTableHeaderList(command);
		}

		/// <summary>
		/// Function generates the define position tag and table;
		/// </summary>
		public void GenerateDefinePositionsTable(PositionTableGenerationParameters<InjectAndEluteCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
            // The tables are written in a fixed order: sample, elution, deposition, wash,
            // recovery; each table gets a new header list.
            var sampleHeaders = GetPositionTableHeaders(args.Command);
            SampleTableGenerator.Generate(args, positionsBuilder, sampleHeaders);

            var elutionHeaders = GetSolutionPositionTableHeaders();
            ElutionTableGenerator.Generate(args, positionsBuilder, elutionHeaders);

            var depositionHeaders = GetSolutionPositionTableHeaders();
            DepositionTableGenerator.Generate(args, positionsBuilder, depositionHeaders);

            var washHeaders = GetSolutionPositionTableHeaders();
            WashTableGenerator.Generate(args, positionsBuilder, washHeaders);

            var recoveryHeaders = GetRecoveryPositionTableHeaders();
            RecoveryTableGenerator.Generate(args, positionsBuilder, recoveryHeaders);
        }

		/// <summary>
		/// These headers match the Position, Solution and ControlType generators registered in the
		/// constructor.
		/// </summary>
		public static List<DefinePositionsTableHeader> GetSolutionPositionTableHeaders()
		{
			return new List<DefinePositionsTableHeader>
			{
				new DefinePositionsTableHeader("Position"),
				new DefinePositionsTableHeader("Solution"),
				new DefinePositionsTableHeader("ControlType")
			};
		}

		/// <summary>
		/// Recovery tables have no ControlType column, so the ControlType generator is not used for
		/// ReturnPosition rows.
		/// </summary>
		public static List<DefinePositionsTableHeader> GetRecoveryPositionTableHeaders()
		{
			return new List<DefinePositionsTableHeader>
			{
				new DefinePositionsTableHeader("Position"),
				new DefinePositionsTableHeader("Solution")
			};
		}

		/// <summary>
		/// Method generates the APROG instruction tags
		/// </summary>
		/// <param name="args">the command to generate data for</param>
		public void GenerateAprog(AprogGenerationParameters<InjectAndEluteCommand> args)
		{
			var aprogBuilder = args.AprogBuilder;
			var command = args.Command;

			aprogBuilder
				.NewRow("!Inject and elute command: " + command.Id);
			aprogBuilder
				.NewRow("FLOW").Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable);
			aprogBuilder
				.NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString);
			aprogBuilder
				.NewRow("SHOWCOMMANDNAME").Data(command.Id);
			// The deposition volume row carries the index -i1; the contact and incubation rows
			// below continue from -i2.
			aprogBuilder
				.NewRow("INJECTIONDATA")
				.Data("DepositionVolume")
				.Data(command.DepositionVolume, new MdlParameter("%depositionVol$id%"), command.IsDepositionVolumeVariable)
				.Data("-i1");

			// Each repetition writes two rows with indices 4i+2 and 4i+4, so 2 repetitions give
			// -i2, -i4, -i6 and -i8; a count of zero or less writes no rows.
			for (int i = 0; i < command.Repetitions; i++) {
				aprogBuilder
					.NewRow("INJECTIONDATA")
					.Data("ContactTime")
					.Data(command.ContactTime, new MdlParameter("%contactTime$id%"), command.IsContactTimeVariable)
					.Data("-i" + (4 * i + 2));
				aprogBuilder
					.NewRow("INJECTIONDATA")
					.Data("ContactTime")
					.Data(command.IncubationTime, new MdlParameter("%incubationTime$id%"), command.IsIncubationTimeVariable)
					.Data("-i" + (4 * i + 4));
			}

			// Only the first concentration unit in the collection is written.
			if (args.ConcentrationUnits != null)
			{
				aprogBuilder
					.NewRow("INJECTIONDATA").Data("ConcUnit").Data(args.ConcentrationUnits[0]);
			}
			// The repetition count goes after the -r switch, either as the fixed value or as the
			// variable parameter.
			aprogBuilder
				.NewRow("INJECTTYPE")
				.Data(new MdlParameter("InjectAndElute"))
				.Data("-r", command.Repetitions, new MdlParameter("%repetitions$id%"), command.IsRepetitionsVariable);
			// The argument order is sample position, volume, flow, elution position, repetitions,
			// deposition position, deposition volume, recovery position, wash position and
			// incubation time.
			aprogBuilder
				.NewRow("InjectAndElute")
				.Data(new MdlParameter("%samplepos$id%"))
				.Data(new MdlParameter("%vol$id%"))
				.Data(command.FlowRate, new MdlParameter("%flow$id%"), command.IsFlowRateVariable)
				.Data(new MdlParameter("%elutionSolPos$id%"))
				.Data(command.Repetitions, new MdlParameter("%repetitions$id%"), command.IsRepetitionsVariable)
				.Data(new MdlParameter("%depositionSolPos$id%"))
				.Data(command.DepositionVolume, new MdlParameter("%depositionVol$id%"), command.IsDepositionVolumeVariable)
				.Data(new MdlParameter("%recoveryPos$id%"))
				.Data(new MdlParameter("%washSolPos$id%"))
				.Data(command.IncubationTime, new MdlParameter("%incubationTime$id%"), command.IsIncubationTimeVariable);
			// Written last, after the instruction row, to match the SHOWCOMMANDNAME row near the
			// top.
			aprogBuilder.NewRow("HIDECOMMANDNAME");

		}

		#endregion
        
	}
}
