/*
 * Registers, in its constructor, how each standard parameter placeholder is filled in for a
 * command. Each AddExpression pairs a "$id" template with a function of the generation arguments.
 * The function either reads the cycle data's first row or position of a given row type, or hands
 * off to CommandMdlGenerator helpers. The volume calculator is captured and used only by the
 * mix-volume expression.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MdlGeneration.Commands;


namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    internal sealed class DefaultParameterValueGenerators<TCommand> : ParameterValueGenerators<TCommand> where TCommand : BaseCommand
    {
        public DefaultParameterValueGenerators(ICommandVolumeCalculator<TCommand> configuration)
        {
            // These expressions read only the first injection row, so other injection rows in the
            // cycle do not change these values.
            AddExpression("%flow$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Injection).FlowRate);
            AddExpression("%contactTime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Injection).ContactTime);
            AddExpression("%disstime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.Injection).DissociationTime);
            AddExpression("%flankingcontacttime$id%", args => args.CycleData.GetFirstRowOfType(PositionRowType.FlankingInjection).ContactTime);
            AddExpression("%vol$id%", args => CommandMdlGenerator.VolumeValue(args.Command, args.CycleData));
            AddExpression("%volA$id%", args => CommandMdlGenerator.DualAVolumeValue(args.Command, args.CycleData));
            AddExpression("%samplepos$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.Injection)));
            AddExpression("%sampleposflanking$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.FlankingInjection)));
            AddExpression("%predippos$id%", args => CommandMdlGenerator.PredipPositionValue(args.Command, args.CycleData));

            // Rounds up the mix vial's minimum volume plus the volume this command uses from the
            // mix row; for example, 20 plus 12.3 gives 33.
            AddExpression("%volmix$id%", args =>
            {
                Vial mixing = args.Hotel.GetVial(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixPosition).HotelPosition);
                CommandVolumeCalculationParameters<TCommand> commandVolumeCalculationParameters = new CommandVolumeCalculationParameters<TCommand>(args.Command, args.CycleData, args.CycleData.GetFirstRowOfType(PositionRowType.MixPosition));
                return (int)Math.Ceiling(mixing.MinVolume + configuration.UsedVolume(commandVolumeCalculationParameters));
            });

            AddExpression("%posmixwith$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixSolution)));
            AddExpression("%posmix$id%", args => CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixPosition)));
            // Writes what remains of 100 after the injection row's mix fraction, so a fraction of
            // 30 gives 70.
            AddExpression("%mixfraction$id%", args => 100 - args.CycleData.GetFirstRowOfType(PositionRowType.Injection).MixFraction);

            // The predip mix-solution position is used only when the command both asks for it and
            // is a mix; otherwise the ordinary mix-solution position is written.
            AddExpression("%predipmixwithpos$id%", delegate (ParameterValueGenerationParameters<TCommand> args)
            {
                return args.Command.UsePredipMixSolutionPosition && args.Command.IsMix
                    ? CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.PredipMixSolution))
                    : CommandMdlGenerator.MdlName(args.CycleData.GetPositionForFirstRowOfType(PositionRowType.MixSolution));
            });
        }
    }
}
