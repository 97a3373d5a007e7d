/*
 * Builds a value generator for the position table, preloaded with one generator per standard
 * column and a fallback that gives a null, unlocked value for any column without one. Custom
 * variable columns go through a generator that turns the channel's matching variable into a number
 * or a string by its value type, or into null when no variable matched. Each column generator
 * reads the command, cycle data, row and channel from the parameters and sets both the value and
 * its lock flag. For most columns a value is locked when the parameters are locked or the command
 * does not mark that setting as variable.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable
{
	/// <summary>
	/// Class containing methods that can generate the position table.
	/// This class is implemented generically. All standard generators (used by all commands) are added.
	/// </summary>
	/// <typeparam name="TCommand">Command to generate for.</typeparam>
	public class DefaultDefinePositionsTableGenerator<TCommand> : PositionTableValueGenerator<TCommand> where TCommand : BaseCommand
	{
		/// <summary>
		/// Default custom variable generator that tries to find a value for a custom variable for all custom variables in the data of the command, otherwise null. 
		/// </summary>
		public static CustomVariableGenerator<TCommand> DefaultCustomVariableGenerator => new CustomVariableGenerator<TCommand>((variable, args) =>
			variable != null ? (variable.ValueType != VariableValueType.Numeric ? DefinePositionTableValue.NullableStringValue((string)variable.Value, args.IsGxPLocked) : new DefinePositionTableValue((double?)variable.Value, args.IsGxPLocked)) : DefinePositionTableValue.NullValue(args.IsGxPLocked));

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultDefinePositionsTableGenerator{TCommand}" /> class.
		/// </summary>
		public DefaultDefinePositionsTableGenerator()
			: this(DefaultCustomVariableGenerator)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultDefinePositionsTableGenerator{TCommand}" /> class.
		/// </summary>
		/// <param name="customGenerator">The custom generator.</param>
		/// <exception cref="System.ArgumentNullException">customGenerator</exception>
		public DefaultDefinePositionsTableGenerator(CustomVariableGenerator<TCommand> customGenerator)
			: base(new DefaultStandardGenerator<TCommand>((s, args) => DefinePositionTableValue.NullValue(false)), customGenerator)
		{
			// Local factory shared by three columns: chn reads the per-channel value, cmd reads
			// the command-wide value, and variable decides which one applies.
			ValueGenerator<TCommand> StandardMetadataGenerator(
				Func<ICommandChannelCycleData, double?> chn,
				Func<BaseCommand, double?> cmd,
				Func<BaseCommand, bool> variable)
			{
				// The returned closure runs once for each table cell, that is, once per channel of
				// each included row.
				return args =>
				{
					var isVariable = variable(args.Command);
					// A setting that the command does not mark as variable is locked even when the
					// parameters are not; for example, IsGxPLocked false and
					// IsConcentrationVariable false give gxpLock true.
					var gxpLock = args.IsGxPLocked || !isVariable;
					// Unused channels get a null value but keep the same lock flag.
					return args.Channel.IsChannelUsed
						? new DefinePositionTableValue(isVariable ? chn(args.Channel) : cmd(args.Command), gxpLock)
						: DefinePositionTableValue.NullValue(gxpLock);
				};
			}

			// AddGenerator overwrites any earlier generator with the same header, so registering a
			// header again replaces this one.
			AddGenerator("Conc", StandardMetadataGenerator(c => c.Concentration, c => c.Concentration, c => c.IsConcentrationVariable));
			AddGenerator("MW", StandardMetadataGenerator(c => c.MolecularWeight, c => c.MolecularWeight, c => c.IsMolecularWeightVariable));
			AddGenerator("Dilution", StandardMetadataGenerator(c => c.Dilution, c => c.Dilution, c => c.IsDilutionVariable));
			
			// Reads the first Desalt row when the mix fraction is variable, otherwise the command
			// value; the lock flag here is false whatever the parameters say.
			AddGenerator("MixFraction", args => new DefinePositionTableValue(args.Command.IsMixFractionVariable ? (int?)args.CycleData.GetFirstRowOfType(PositionRowType.Desalt).MixFraction : args.Command.MixFraction, false));
			// Takes the solution of the channel with the same number from the first Mix row; First
			// throws if that row has no such channel.
			AddGenerator("MixSolution", args => DefinePositionTableValue.NullableStringValue((args.Command.IsMixSolutionVariable ? args.CycleData.GetFirstRowOfType(PositionRowType.Mix).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionName : args.Command.MixSolution), args.IsGxPLocked || !args.Command.IsMixSolutionVariable));
			// The lock follows the command's solution variable flag, like the Solution and
			// Position columns.
			AddGenerator("ControlType", args => new DefinePositionTableValue(args.Control.ControlType(args.Channel, args.Row.PositionRowType).ToString(), args.IsGxPLocked || !args.Command.IsSolutionVariable));
			// Unused channels show the used buffer instead of a solution name.
			AddGenerator("Solution", args => DefinePositionTableValue.NullableStringValue(args.Channel.IsChannelUsed ? args.Channel.SolutionName : args.UsedBuffer, args.IsGxPLocked || !args.Command.IsSolutionVariable));
			// Mix commands take the position from the matching channel of the first MixPreparation
			// row; other commands use this channel's own position.
			AddGenerator("Position", args => new DefinePositionTableValue(args.Command.IsMix ? MdlName(args.CycleData.GetFirstRowOfType(PositionRowType.MixPreparation).Channels.First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionPosition) : MdlName(args.Channel.SolutionPosition), args.IsGxPLocked || !args.Command.IsSolutionVariable));
		}

		/// <summary>
		/// Turns an inject position into the text written to the table.
		/// </summary>
		private static string MdlName(InjectPosition position)
		{
			if (position == null)
			{
				throw new ArgumentNullException(nameof(position));
			}

			// Bottle positions map to fixed names in reverse order: P1 gives S3 and P3 gives S1.
			if (position.IsBottle)
			{
				switch (position.Bottle)
				{
				case Bottle.P1: return "S3";
				case Bottle.P2: return "S2";
				case Bottle.P3: return "S1";
				// Any other bottle value throws rather than writing an unknown name.
				default: throw new ArgumentException("Unknown bottle type " + position.Bottle.ToString());
				}
			}
			// Non-bottle positions are written as the hotel position's string form.
			return position.HotelPosition.ToString();
		}
	}
}
