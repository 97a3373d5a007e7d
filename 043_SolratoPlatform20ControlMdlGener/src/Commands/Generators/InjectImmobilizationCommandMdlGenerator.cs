/*
 * Emits the instrument program rows for an immobilization injection and supplies the matching
 * parameter names, values and position table. GenerateAprog writes placeholders such as %vol$id%,
 * GetParameterList declares which placeholders the command uses, and GetParameterValues fills
 * exactly that list through the default value generators built from the volume calculator. Ligand
 * and general injections differ in the inject row, the inject type and where report points go.
 * Mixing adds a TTMix row and four more placeholders.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Common.MethodBuilderModel;

namespace Solrato.Platform20.Control.MdlGeneration.Commands.Generators
{
    // The project's generator from 036 (Visitor/MdlGeneration, out of the build), carried over to
    // 043's generator types.
    /// <summary>
    /// Builds rows, the parameter list and the position table for ligand and general immobilization
    /// injections, with or without mixing.
    /// </summary>
    public class InjectImmobilizationCommandMdlGenerator : ICommandMdlGenerator<InjectImmobilizationCommand>
    {
        public InjectImmobilizationCommandMdlGenerator(ICommandVolumeCalculator<InjectImmobilizationCommand> configuration)
        {
            // Parameter values come from the default generators driven by the volume calculator
            // passed in; no extra expressions are added here.
            ParameterValuesProgenitor = new DefaultParameterValueGenerators<InjectImmobilizationCommand>(configuration);
            // The position table only takes the injection rows.
            PositionTableGenerator = new CommandPositionTableGenerator<InjectImmobilizationCommand>(new DefaultDefinePositionsTableGenerator<InjectImmobilizationCommand>(),
                r => r.PositionRowType == Platform20.Common.Positioning.PositionRowType.Injection);
        }

        private ParameterValueGenerators<InjectImmobilizationCommand> ParameterValuesProgenitor { get; }

        private CommandPositionTableGenerator<InjectImmobilizationCommand> PositionTableGenerator { get; }

        public void GenerateAprog(AprogGenerationParameters<InjectImmobilizationCommand> args)
        {
            var builder = args.AprogBuilder;
            InjectImmobilizationCommand command = args.Command;
            // Every injection begins by setting the flow rate and the flow path selection.
            builder.NewRow("FLOW")
            .Data(command.FlowRate)
            .Complete()
            .NewRow("FLOWPATH")
            .Data(command.CurrentFlowCellSelectionToString)
            .Complete();

            if (command.IsMix)
            {
                // The mix row takes the six mix placeholders and the remaining percentage:
                // MixFraction 30 writes 70.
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

            // In the ligand branch the inject type is LIGAND, and report points are written before
            // and after the ligand contact.
            if (command.CommandImmobilizationType == CommandTypeImmobilization.LigandInject)
            {
                builder.NewRow("INJECTIONDATA")
                    .Data("ContactTime")
                    .Data(command.ContactTime)
                    .Complete()
                    .NewRow("INJECTIONDATA")
                    .Data("DissTime")
                    .Data(command.DissociationTime)
                    .Complete()
                    .NewRow("INJECTTYPE")
                    .Data("LIGAND")
                    .Complete();

                if (command.IsMix)
                {
                    // With mixing the ligand is drawn from the mixed position, otherwise straight
                    // from the sample position.
                    builder.NewRow("*0 Ligand")
                        .Data(new MdlParameter("%posmix$id%"))
                        .Data(new MdlParameter("%vol$id%"))
                        .Data(command.FlowRate)
                        .Complete();
                }
                else
                {
                    builder.NewRow("*0 Ligand")
                        .Data(new MdlParameter("%samplepos$id%"))
                        .Data(new MdlParameter("%vol$id%"))
                        .Data(command.FlowRate)
                        .Complete();
                }

                builder.Row("");

                builder.Row("-10 RPOINT BeforeLigand");

                builder.NewRow("RPOFSVOL")
                    .Data(new MdlParameter("%vol$id%"))
                    .Data(command.FlowRate)
                    .Complete();

                // AfterLigand is written here only when no inject command follows this ligand
                // inject in the cycle. Otherwise the first general inject after it writes it, at
                // -10 instead of 30.
                if (!InjectHelper.AnyInjectCommandAfterLigandCommand(args.Cycle, command))
                {
                    builder.Row("30 RPOINT AfterLigand");
                }
            }
            else
            {
                // The general branch writes the same contact and dissociation rows, with inject
                // type GENERAL.
                builder.NewRow("INJECTIONDATA")
                    .Data("ContactTime")
                    .Data(command.ContactTime)
                    .Complete()
                    .NewRow("INJECTIONDATA")
                    .Data("DissTime")
                    .Data(command.DissociationTime)
                    .Complete()
                    .NewRow("INJECTTYPE")
                    .Data("GENERAL")
                    .Complete();
                if (command.IsMix)
                {
                    // With mixing both position arguments are the mixed position; without mixing
                    // they are the predip and sample positions, matching the parameter list.
                    builder.NewRow("*0 SampleLowConsumption")
                        .Data(new MdlParameter("%posmix$id%"))
                        .Data(new MdlParameter("%posmix$id%"))
                        .Data(new MdlParameter("%vol$id%"))
                        .Data(command.FlowRate)
                        .Data(command.DissociationTime)
                        .Complete();
                }
                else
                {
                    builder.NewRow("*0 SampleLowConsumption")
                        .Data(new MdlParameter("%predippos$id%"))
                        .Data(new MdlParameter("%samplepos$id%"))
                        .Data(new MdlParameter("%vol$id%"))
                        .Data(command.FlowRate)
                        .Data(command.DissociationTime)
                        .Complete();
                }

                builder.Row("");

                if (InjectHelper.IsFirstInjectAfterLigandInject(args.Cycle, command))
                {
                    // Written by the first inject after a ligand inject, which is the case where
                    // the ligand branch left AfterLigand out.
                    builder.Row("-10 RPOINT AfterLigand");
                }

                // An optional baseline report point named from the command's NameIdentifier:
                // identifier 2 writes "10 RPOINT BaselineCustom2 -b".
                if (command.BaselineReportPoint)
                {
                    builder.NewRow("RPOFSVOL")
                        .Data(new MdlParameter("%vol$id%"))
                        .Data(command.FlowRate)
                        .Complete();
                    builder.Row("10 RPOINT BaselineCustom" + command.NameIdentifier + " -b");
                }
            }
        }

        /// <inheritdoc />
        public void GenerateDefinePositionsTable(PositionTableGenerationParameters<InjectImmobilizationCommand> args,
            MethodMdlDefinePositionHandler positionsBuilder)
        {
            // Only injection rows reach the table, through the filter set in the constructor; the
            // headers are the generic ones for the command.
            PositionTableGenerator.Generate(args, positionsBuilder, GetPositionTableHeaders(args.Command));
        }

        public MdlParameterList GetParameterList(InjectImmobilizationCommand command)
        {
            // Matches the placeholders GenerateAprog writes for the same command. Predip position
            // is listed for general injections and for any mixed injection. An unmixed ligand
            // inject lists just samplepos and vol, while a mixed ligand inject lists seven:
            // predippos, samplepos, vol and the four mix names.
            var parameterList = new MdlParameterList(command);
            if (command.CommandImmobilizationType != CommandTypeImmobilization.LigandInject)
            {
                parameterList.Add("%predippos$id%");
            }
            else if (command.IsMix)
            {
                parameterList.Add("%predippos$id%");
            }

            parameterList.Add("%samplepos$id%");
            parameterList.Add("%vol$id%");

            if (command.IsMix)
            {
                parameterList.Add("%predipmixwithpos$id%");
                parameterList.Add("%posmixwith$id%");
                parameterList.Add("%posmix$id%");
                parameterList.Add("%volmix$id%");
            }

            return parameterList;
        }

        public MdlParametersValues GetParameterValues(ParameterValueGenerationParameters<InjectImmobilizationCommand> args)
        {
            // Values are generated for exactly the names from GetParameterList, so a placeholder
            // added to GenerateAprog must be added there too.
            return ParameterValuesProgenitor.GetValuesForParameterList(args, GetParameterList(args.Command));
        }

        public List<DefinePositionsTableHeader> GetPositionTableHeaders(InjectImmobilizationCommand command)
        {
            return CommandMdlGenerator.GenericPositionTableHeaderList(command);
        }
    }
}
