/*
 * Registers, for each placeholder token, a lambda that computes the token's value from the
 * command, its cycle data and the hotel when the token is filled in. Most values come from the
 * first cycle row of a given position type, and position tokens become names through
 * CommandMdlGenerator.MdlName. The configuration is captured only by the mix volume expression.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    /// <summary>
    /// Default expression parameters
    /// </summary>
    internal class DefaultParameterValueGenerators<TCommand> : ParameterValueGenerators<TCommand> where TCommand : BaseCommand
    {
        /// <summary>
        /// Construct with default values
        /// </summary>
        public DefaultParameterValueGenerators(ICommandConfiguration<TCommand> configuration)
        {
            AddExpression("%flow$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Analyte).FlowRate);
            AddExpression("%contactTime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Analyte).ContactTime);
            AddExpression("%disstime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Analyte).DissociationTime);
            AddExpression("%flankingcontacttime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.InterspotOrCapture).ContactTime);
            AddExpression("%vol$id%", args => CommandMdlGenerator.VolumeValue(args.Command, args.CycleData));
            AddExpression("%samplepos$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Analyte)));
            AddExpression("%sampleposflanking$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.InterspotOrCapture)));
            AddExpression("%predippos$id%", args => CommandMdlGenerator.PredipPositionValue(args.Command, args.CycleData));
            // Adds the vial's minimum volume to the volume the configuration says the command uses
            // from the mix row, then rounds up to a whole number. For example, 50 plus 12.3 gives
            // 63.
            AddExpression("%volmix$id%", args => (int)Math.Ceiling(args.Hotel.GetVial(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixSolution).HotelPosition).MinVolume + configuration.UsedVolume(new CommandVolumeCalculationParameters<TCommand>(args.Command, args.CycleData, args.CycleData.GetFirstRowOfType(PositionRowType.MixSolution)))));
            AddExpression("%posmixwith$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.DefaultSolution)));
            AddExpression("%posmix$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixSolution)));
            // The stored mix fraction is written as its complement, so a row with MixFraction 30
            // yields 70.
            AddExpression("%mixfraction$id%", args => 100 - args.CycleData.GetFirstRowOfType(PositionRowType.Analyte).MixFraction);
            // The PredipMix row is used only when the command asks for it and is also a mix
            // command; otherwise the DefaultSolution position is written.
            AddExpression("%predipmixwithpos$id%", args => args.Command.UsePredipMixSolutionPosition && args.Command.IsMix
                ? CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.PredipMix))
                : CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.DefaultSolution)));
        }
    }
}
