/*
 * Emits the program rows for an aim-for-level ligand injection: flow rows, an optional mix row,
 * then a single CALLBACK row whose arguments are literal command values and placeholders. The
 * constructor registers extra value expressions for the cycle, initial volume and overfill
 * placeholders. GetParameterList names every placeholder the CALLBACK and mix rows use, so
 * GetParameterValues can fill them all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.VolumeCalculations;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    /// <summary>
    /// Writes an aim-for-level ligand injection as the "AimFor" callback the instrument control
    /// answers (AimForCallback): sample position, target level, cycle, channel, flow cell, flow
    /// rate, initial volume and the overfill volumes of the first and of the later pulses.
    /// </summary>
    public class LigandAimForImmobilizationCommandMdlGenerator : ICommandMdlGenerator<LigandAimForImmobilizationCommand>
    {
        public LigandAimForImmobilizationCommandMdlGenerator(LigandAimForImmobilizationCommandConfiguration configuration)
        {
            // Two adapters over different parts of the configuration: the pulse preparation
            // settings give the first pulse's extra volume, and the inject pulse settings give
            // that of the later pulses.
            var firstPulse = new InjectConfigurationAdapter<LigandAimForImmobilizationCommand>(configuration.Configuration.InjectPulsePreparation);
            var pulse = new InjectConfigurationAdapter<LigandAimForImmobilizationCommand>(configuration.Configuration.InjectPulse);
            ParameterValuesProgenitor = new DefaultParameterValueGenerators<LigandAimForImmobilizationCommand>(configuration);
            // The cycle placeholder takes the cycle number, and the initial volume is the
            // configured AimForVolume.
            ParameterValuesProgenitor.AddExpression("%cycle$id%", args => args.CycleNumber);
            ParameterValuesProgenitor.AddExpression("%initialvol$id%", args => configuration.Configuration.AimForVolume);
            // Overfills are computed for the cycle's first injection row and rounded up to whole
            // numbers: an extra volume of 12.2 gives 13, and 12.0 stays 12.
            ParameterValuesProgenitor.AddExpression("%firstpulseoverfill$id%", args => (int)Math.Ceiling(firstPulse.InjectExtraVolume(args.Command, args.CycleData.GetFirstRowOfType(PositionRowType.Injection))));
            ParameterValuesProgenitor.AddExpression("%pulseoverfill$id%", args => (int)Math.Ceiling(pulse.InjectExtraVolume(args.Command, args.CycleData.GetFirstRowOfType(PositionRowType.Injection))));
            // The position table takes only injection rows.
            PositionTableGenerator = new CommandPositionTableGenerator<LigandAimForImmobilizationCommand>(new DefaultDefinePositionsTableGenerator<LigandAimForImmobilizationCommand>(),
                r => r.PositionRowType == PositionRowType.Injection);
        }

        private ParameterValueGenerators<LigandAimForImmobilizationCommand> ParameterValuesProgenitor { get; }

        private CommandPositionTableGenerator<LigandAimForImmobilizationCommand> PositionTableGenerator { get; }

        public void GenerateAprog(AprogGenerationParameters<LigandAimForImmobilizationCommand> args)
        {
            var builder = args.AprogBuilder;
            var command = args.Command;
            // Flow rate and flow path are set before any mixing or callback.
            builder.NewRow("FLOW").Data(command.FlowRate).Complete()
                .NewRow("FLOWPATH").Data(command.CurrentFlowCellSelectionToString).Complete();

            if (command.IsMix)
            {
                builder.NewRow("TTMix")
                    .Data(new MdlParameter("%predippos$id%"))
                    .Data(new MdlParameter("%samplepos$id%"))
                    .Data(new MdlParameter("%predipmixwithpos$id%"))
                    .Data(new MdlParameter("%posmixwith$id%"))
                    .Data(new MdlParameter("%posmix$id%"))
                    .Data(new MdlParameter("%volmix$id%"))
                    .Data(100 - command.MixFraction)
                    .Complete();
            }

            // The callback name is written with its quotes; the position is the mixed one when
            // mixing, otherwise the sample position.
            builder.NewRow("CALLBACK")
                .Data("\"AimFor\"")
                .Data(new MdlParameter(command.IsMix ? "%posmix$id%" : "%samplepos$id%"))
                .Data(command.TargetLevel)
                .Data(new MdlParameter("%cycle$id%"))
                .Data(command.Channel)
                .Data(command.FlowCell)
                .Data(command.FlowRate)
                .Data(new MdlParameter("%initialvol$id%"))
                .Data(new MdlParameter("%firstpulseoverfill$id%"))
                .Data(new MdlParameter("%pulseoverfill$id%"))
                .Complete();
            // An empty row follows the callback, as after the inject rows of the other
            // immobilization generator.
            builder.Row("");
        }

        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<LigandAimForImmobilizationCommand> args, MethodMdlDefinePositionHandler positionsBuilder)
        {
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        public MdlParameterList GetParameterList(LigandAimForImmobilizationCommand command)
        {
            // Five placeholders are always listed and mixing adds five more, each one used by the
            // CALLBACK or TTMix row; the expression keys set in the constructor must use the same
            // names.
            var parameterList = new MdlParameterList(command)
                .Add("%samplepos$id%").Add("%cycle$id%").Add("%initialvol$id%")
                .Add("%firstpulseoverfill$id%").Add("%pulseoverfill$id%");
            if (command.IsMix)
            {
                parameterList.Add("%predippos$id%").Add("%predipmixwithpos$id%").Add("%posmixwith$id%")
                    .Add("%posmix$id%").Add("%volmix$id%");
            }

            return parameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<LigandAimForImmobilizationCommand> args)
        {
            // Values are produced for the names GetParameterList returns for this command, so
            // unmixed commands get no mix values.
            return ParameterValuesProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(LigandAimForImmobilizationCommand command)
        {
            // The headers are the generic list, also used by the other immobilization generator.
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }
    }
}
