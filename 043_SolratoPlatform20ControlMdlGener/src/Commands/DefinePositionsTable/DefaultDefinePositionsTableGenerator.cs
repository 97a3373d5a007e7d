/*
 * Sets up the value generators for the standard position-table columns of a command, and a default
 * generator for custom variables. The base receives a default standard generator that returns an
 * unlocked null value. Each column name then gets its own generator. Most columns take their value
 * from the channel or the cycle data when the command marks that property as variable, and from
 * the command itself otherwise. A column is locked either when the run is GxP-locked or when the
 * property is not variable.
 */
using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable
{
    public class DefaultDefinePositionsTableGenerator<TCommand>
        : PositionTableValueGenerator<TCommand> where TCommand : BaseCommand
    {
        /// <summary>
        /// A new generator is built on every access. A null variable gives a locked-or-unlocked
        /// null value. A numeric variable is formatted with the invariant culture, so 2.5 becomes
        /// "2.5" whatever the machine's culture is. Any other variable is taken as a nullable
        /// string.
        /// </summary>
        public static CustomVariableGenerator<TCommand> DefaultCustomVariableGenerator =>
           new CustomVariableGenerator<TCommand>((variable, args) =>
               variable is not null
                    ? variable.ValueType == Platform20.Common.MethodBuilderModel.Models.Commands.VariableValueType.Numeric
                        ? new DefinePositionTableValue(((double?)variable.Value)?.ToString(CultureInfo.InvariantCulture), args.IsGxPLocked)
                        : DefinePositionTableValue.NullableStringValue((string)variable.Value, args.IsGxPLocked)
                    : DefinePositionTableValue.NullValue(args.IsGxPLocked));

        public DefaultDefinePositionsTableGenerator() : this(DefaultCustomVariableGenerator)
        {
        }

        public DefaultDefinePositionsTableGenerator(CustomVariableGenerator<TCommand> customGenerator) :
            base(new DefaultStandardGenerator<TCommand>((h, a) => DefinePositionTableValue.NullValue(false)), customGenerator)
        {
            // Shared shape for the numeric Conc, MW and Dilution columns. Each passes selectors
            // for the channel value, the command value and the command's variable flag. For
            // example, with IsConcentrationVariable false and a command concentration of 1.5, the
            // cell reads "1.5" and is locked. A channel that is not used always gets a null value,
            // which keeps the same lock flag.
            ValueGenerator<TCommand> StandardMetadataGenerator(
                Func<ICommandChannelCycleData, double?> chn,
                Func<BaseCommand, double?> cmd,
                Func<BaseCommand, bool> variable) =>
                new ValueGenerator<TCommand>(a =>
                {
                    var isVariable = variable(a.Command);
                    var gxpLocked = a.IsGxPLocked || !isVariable;
                    if (!a.Channel.IsChannelUsed)
                    {
                        return DefinePositionTableValue.NullValue(gxpLocked);
                    }

                    return new DefinePositionTableValue(
                        (isVariable ? chn(a.Channel) : cmd(a.Command))?.ToString(CultureInfo.InvariantCulture),
                        gxpLocked);
                });

            AddGenerator("Conc", StandardMetadataGenerator(
                c => c.Concentration, c => c.Concentration, c => c.IsConcentrationVariable));

            AddGenerator("MW", StandardMetadataGenerator(
                c => c.MolecularWeight, c => c.MolecularWeight, c => c.IsMolecularWeightVariable));

            AddGenerator("Dilution", StandardMetadataGenerator(
                c => c.Dilution, c => c.Dilution, c => c.IsDilutionVariable));

            // When variable, the value is read from the first Injection row of the cycle data and
            // not from the channel. This column is always unlocked, whatever the GxP state.
            AddGenerator("MixFraction",
                new ValueGenerator<TCommand>(args =>
                    new DefinePositionTableValue((args.Command.IsMixFractionVariable
                            ? args.CycleData.GetFirstRowOfType(Platform20.Common.Positioning.PositionRowType.Injection).MixFraction
                            : args.Command.MixFraction).ToString(CultureInfo.InvariantCulture),
                        false)));

            // When variable, the solution comes from the channel with the same number in the first
            // MixSolution row. First throws if that row has no such channel.
            AddGenerator("MixSolution",
                new ValueGenerator<TCommand>(args =>
                    DefinePositionTableValue.NullableStringValue(args.Command.IsMixSolutionVariable
                            ? args.CycleData.GetFirstRowOfType(Platform20.Common.Positioning.PositionRowType.MixSolution).Channels
                                .First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionName
                            : args.Command.MixSolution,
                        args.IsGxPLocked || !args.Command.IsMixSolutionVariable)));

            // The lock here depends on IsSolutionVariable, not on a control-specific flag, so it
            // matches the Solution and Position columns.
            AddGenerator("ControlType",
                new ValueGenerator<TCommand>(args =>
                    new DefinePositionTableValue(
                        args.Control.ControlType(args.Channel, args.Row.PositionRowType).ToString(),
                        args.IsGxPLocked || !args.Command.IsSolutionVariable)));

            // A channel that is not used shows the buffer in use instead of a solution name.
            AddGenerator("Solution",
                new ValueGenerator<TCommand>(args =>
                    DefinePositionTableValue.NullableStringValue(args.Channel.IsChannelUsed
                            ? args.Channel.SolutionName
                            : args.UsedBuffer,
                        args.IsGxPLocked || !args.Command.IsSolutionVariable)));

            // Mix commands take the position from the channel with the matching number in the
            // first MixPosition row. Other commands use the current channel's own position.
            AddGenerator("Position",
                new ValueGenerator<TCommand>(args =>
                    new DefinePositionTableValue(args.Command.IsMix
                            ? MdlName(args.CycleData.GetFirstRowOfType(Platform20.Common.Positioning.PositionRowType.MixPosition).Channels
                                .First(c => c.ChannelNumber == args.Channel.ChannelNumber).SolutionPosition)
                            : MdlName(args.Channel.SolutionPosition),
                        args.IsGxPLocked || !args.Command.IsSolutionVariable)));
        }

        /// <summary>
        /// Converts a position into its MDL text. Bottles map to S1 (Water), S2 (Buffer), S3
        /// (CustomReagent) or "&lt;NoPosition&gt;", and any other position is written as its hotel
        /// position text. A null position or an unknown bottle value throws.
        /// </summary>
        private static string MdlName(InjectPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (position.IsBottle)
            {
                switch (position.Bottle)
                {
                    case Bottle.CustomReagent: return "S3";
                    case Bottle.Buffer: return "S2";
                    case Bottle.Water: return "S1";
                    case Bottle.NoViablePosition: return "<NoPosition>";
                    default: throw new ArgumentException("Unknown bottle type " + position.Bottle);
                }
            }

            return position.HotelPosition.ToString();
        }
    }
}
