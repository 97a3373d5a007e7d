/*
 * Turns a serialized method XML document into a RunMethodSummary made of readable text lines.
 * Build parses the XML into a MethodTemplate and loads the Method through PersistHandler. It then
 * visits every assay step id that occurs in a step's total cycle instances, either the step itself
 * or one of its child steps, and emits one AssayStepSummary for each. Each summary gets step-level
 * lines from SetAssayStepValues and per-command lines from BuildSummaryCommands, which picks a
 * FillCommandData overload by the command's runtime type. Those overloads call small
 * Create...Value helpers that each append at most one line, so their call order sets the line
 * order. All members are static and share no state.
 */
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.MethodSummary
{
    /// <summary>
    /// The RunMethodSummaryGenerator
    /// </summary>
    public sealed class RunMethodSummaryGenerator
    {
        /// <summary>
        /// Private constructor, so the type is used only through its static members.
        /// </summary>
        private RunMethodSummaryGenerator()
        {
        }

        /// <summary>
        /// Returns null for null or empty input, for a template whose type is not MethodRun, and
        /// when GetMethod throws InvalidDataException. Other exceptions propagate, such as the
        /// XmlException that XElement.Parse throws on malformed XML.
        /// </summary>
        public static RunMethodSummary Build(string methodAsXml)
        {
            if (string.IsNullOrEmpty(methodAsXml))
            {
                return null;
            }

            MethodTemplate methodTemplate = new MethodTemplate(XElement.Parse(methodAsXml));
            if (methodTemplate.MethodTemplateType != MethodTemplateType.MethodRun)
            {
                return null;
            }

            Method method;
            try
            {
                method = PersistHandler.GetMethod(methodTemplate.Definition);
            }
            catch (InvalidDataException)
            {
                return null;
            }

            // The concentration unit is formatted once from the method and reused for every
            // concentration line in every step.
            string concentrationUnit = EnumFormatter.TypeToString(typeof(ConcentrationUnitType), method.ConcentrationUnit.ToString());

            RunMethodSummary runMethodSummary = new RunMethodSummary();
            foreach (AssayStep assayStep in method.AssaySteps)
            {
                // Distinct step ids that actually ran in this step's total cycle instances. A step
                // with no cycle instances yields no ids and adds no summary. Example: instance ids
                // A, C1, A, C1 under step A with child C1 produce two summaries, one for A and one
                // for C1.
                IEnumerable<string> executedAssaySteps = assayStep.TotalCycleRunCollection.CycleInstanceList
                    .Select(x => x.AssayStepId).Distinct().ToList();

                foreach (string assayStepId in executedAssaySteps)
                {
                    // The id is the parent itself, so it uses the parent's cycle count and command
                    // list. Passing a null child limits the step lines to the temperature line.
                    if (assayStep.Id == assayStepId)
                    {
                        AssayStepSummary runAssayStepSummary = new AssayStepSummary(GetNumberOfCycles(assayStep), assayStep.Name);
                        runAssayStepSummary.Values.AddRange(SetAssayStepValues(assayStep, null));
                        runMethodSummary.AssayStepSummaries.Add(runAssayStepSummary);

                        runAssayStepSummary.Commands.AddRange(BuildSummaryCommands(assayStep.CycleTemplate.CommandList, concentrationUnit));
                    }
                    else
                    {
                        // First throws InvalidOperationException when no child has this id. Every
                        // id found in the cycle instances must therefore be the parent or one of
                        // its direct children.
                        var assayStepChild = assayStep.ChildSteps.First(x => x.Id == assayStepId);
                        AssayStepSummary runAssayStepSummary = new AssayStepSummary(GetNumberOfCycles(assayStepChild), assayStepChild.Name);
                        // Both parent and child are passed because the recurrence text names the
                        // parent, and the total count is taken from the parent's cycle instances.
                        runAssayStepSummary.Values.AddRange(SetAssayStepValues(assayStep, assayStepChild));
                        runMethodSummary.AssayStepSummaries.Add(runAssayStepSummary);

                        runAssayStepSummary.Commands.AddRange(BuildSummaryCommands(assayStepChild.CycleTemplate.CommandList, concentrationUnit));
                    }
                }
            }

            return runMethodSummary;
        }

        /// <summary>
        /// Builds the step-level lines. For a parent step (null child) this is only a temperature
        /// line. For a child step it adds the child's temperature line, one recurrence line and one
        /// total-cycles line.
        /// </summary>
        internal static List<string> SetAssayStepValues(AssayStep assayStep, AssayStep assayStepChild)
        {
            List<string> values = new List<string>();
            if (assayStepChild == null)
            {
                // A temperature of 25 adds no line; any other value is listed. For example, 37
                // gives "Flow cell temperature 37".
                if (assayStep.AnalysisTemperature != 25)
                {
                    values.Add("Flow cell temperature " + assayStep.AnalysisTemperature.ToString(CultureInfo.InvariantCulture));
                }

                return values;
            }

            if (assayStepChild.AnalysisTemperature != 25)
            {
                values.Add("Flow cell temperature " + assayStepChild.AnalysisTemperature.ToString(CultureInfo.InvariantCulture));
            }

            // Example: First, Every with Every = 3 and Last on a parent named "Analysis" give
            // "First/Every 3 cycles within Analysis/Last". With RecurrenceType.None and neither
            // flag set, an empty string is still added.
            string values1 = "";
            if (assayStepChild.First)
            {
                values1 += "First/";
            }
            if (assayStepChild.RecurrenceType == RecurrenceType.Every)
            {
                values1 += "Every " + assayStepChild.Every.ToString(CultureInfo.InvariantCulture) + " cycles within " + assayStep.Name;
            }
            if (assayStepChild.RecurrenceType == RecurrenceType.Distribute)
            {
                values1 += "Distribute " + assayStepChild.Distribute.ToString(CultureInfo.InvariantCulture) + " times within " + assayStep.Name;
            }
            if (assayStepChild.Last)
            {
                values1 += "/Last";
            }
            values.Add(values1);

            // Example: 3 of the parent's cycle instances contain one of the child's commands,
            // giving "3 cycles in total".
            values.Add(GetNumberOfTotalCycles(assayStep, assayStepChild).ToString(CultureInfo.InvariantCulture) + " cycles in total");

            return values;
        }

        /// <summary>
        /// Produces one CommandSummary per command whose runtime type matches a case, keeping the
        /// input order. Commands that match no case get no summary. Cases are tested in order, so a
        /// command matching more than one type pattern takes the first.
        /// </summary>
        internal static List<CommandSummary> BuildSummaryCommands(List<BaseCommand> commands, string concentrationUnit)
        {
            List<CommandSummary> commandSummaries = new List<CommandSummary>();
            foreach (var command in commands)
            {
                CommandSummary commandSummary = new CommandSummary(command.NameWithComment);

                switch (command)
                {
                    case AnalyteCommand analyteCommand:
                        FillCommandData(commandSummary, analyteCommand, concentrationUnit);
                        commandSummaries.Add(commandSummary);
                        break;
                    case SingleCycleKineticsCommand singleCycleKinetics:
                        FillCommandData(commandSummary, singleCycleKinetics);
                        commandSummaries.Add(commandSummary);
                        break;
                    case AbaCommand abaCommand:
                        FillCommandData(commandSummary, abaCommand, concentrationUnit);
                        commandSummaries.Add(commandSummary);
                        break;
                    // A Dual summary lists the lines of every DualPartACommand child first, then
                    // the Dual command's own lines, all in the same CommandSummary.
                    case DualCommand dualCommand:
                        foreach (BaseCommand baseCommand in dualCommand.ChildCommands)
                        {
                            if (baseCommand is DualPartACommand dualPartACommand)
                            {
                                FillCommandData(commandSummary, dualPartACommand, concentrationUnit);
                            }
                        }

                        FillCommandData(commandSummary, dualCommand, concentrationUnit);
                        commandSummaries.Add(commandSummary);
                        break;
                    case CaptureCommand captureCommand:
                        FillCommandData(commandSummary, captureCommand, concentrationUnit);
                        commandSummaries.Add(commandSummary);
                        break;
                    case EnhancementCommand enhancementCommand:
                        FillCommandData(commandSummary, enhancementCommand, concentrationUnit);
                        commandSummaries.Add(commandSummary);
                        break;
                    case RegenerationCommand regenerationCommand:
                        FillCommandData(commandSummary, regenerationCommand);
                        commandSummaries.Add(commandSummary);
                        break;
                    case CarryOverCommand carryOverCommand:
                        // Carry-over commands add only their name line, with no values.
                        commandSummaries.Add(commandSummary);
                        break;
                    case WaitCommand waitCommand:
                        FillCommandData(commandSummary, waitCommand);
                        commandSummaries.Add(commandSummary);
                        break;
                    case WashCommand washCommand:
                        FillCommandData(commandSummary, washCommand);
                        commandSummaries.Add(commandSummary);
                        break;
                }
            }

            return commandSummaries;
        }

        /// <summary>
        /// This is the general line sequence, chosen by overload resolution when the argument's
        /// static type has no more specific overload. The calls run in this fixed order: solution,
        /// contact time, flow rate, concentration, MW, flow cell, predip.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, BaseCommand command, string concentrationUnit)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateConcentrationValue(commandSummary, command, concentrationUnit);
            CreateMolecularWeightValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);
        }

        /// <summary>
        /// Regeneration has no concentration or MW lines. It adds a high-viscosity line only when
        /// that flag is set.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, RegenerationCommand command)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);
            if (command.IsHighViscosity)
            {
                commandSummary.Values.Add("High viscosity solution");
            }
        }

        /// <summary>
        /// When the running buffer is used, that line replaces the solution line.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, WashCommand command)
        {
            if (command.UseRunningBuffer)
            {
                commandSummary.Values.Add("Use running buffer");
            }
            else
            {
                CreateSolutionValue(commandSummary, command);
            }
        }

        /// <summary>
        /// The waiting time line is always added. Example: WaitTime 60 with a custom flow rate of
        /// 20 gives "Waiting time 60 s" and "Custom flow rate 20 µl/min".
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, WaitCommand command)
        {
            commandSummary.Values.Add("Waiting time " + command.WaitTime.ToString(CultureInfo.InvariantCulture) + " s");
            if (command.IsFlowRateEnabled)
            {
                commandSummary.Values.Add("Custom flow rate " + command.FlowRate.ToString(CultureInfo.InvariantCulture) + " µl/min");
            }
        }

        /// <summary>
        /// This overload gives no diss time, flow rate or flow cell lines. The DualCommand overload
        /// adds those right after, into the same summary.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, DualPartACommand command, string concentrationUnit)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateConcentrationValue(commandSummary, command, concentrationUnit);
            CreateMolecularWeightValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);
        }

        /// <summary>
        /// The first five calls match the part A sequence. The diss time, flow rate and flow cell
        /// lines follow them.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, DualCommand command, string concentrationUnit)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateConcentrationValue(commandSummary, command, concentrationUnit);
            CreateMolecularWeightValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);

            CreateDissociationTimeValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
        }

        /// <summary>
        /// The flanking lines and predip come first, then the main solution lines. The post-analyte
        /// line reads the dissociation time fields.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, AbaCommand command, string concentrationUnit)
        {
            CreateFlankingSolutionValue(commandSummary, command);
            CreateFlankingContactTimeValue(commandSummary, command);
            CreatePostAnalyteContactTimeValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);

            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateConcentrationValue(commandSummary, command, concentrationUnit);
            CreateMolecularWeightValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
        }

        /// <summary>
        /// Instead of a concentration line, this overload ends with the number of concentrations
        /// per cycle, for example "5 concentrations per cycle".
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, SingleCycleKineticsCommand command)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateDissociationTimeValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateMolecularWeightValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);
            commandSummary.Values.Add(command.ConcentrationsPerCycle.ToString(CultureInfo.InvariantCulture) + " concentrations per cycle");
        }

        /// <summary>
        /// This is the fullest sequence: the general lines plus mix. It lists the injection type,
        /// formatted by EnumFormatter, only when it is not HighPerformance.
        /// </summary>
        private static void FillCommandData(CommandSummary commandSummary, AnalyteCommand command, string concentrationUnit)
        {
            CreateSolutionValue(commandSummary, command);
            CreateContactTimeValue(commandSummary, command);
            CreateDissociationTimeValue(commandSummary, command);
            CreateFlowRateValue(commandSummary, command);
            CreateConcentrationValue(commandSummary, command, concentrationUnit);
            CreateMolecularWeightValue(commandSummary, command);
            CreateFlowCellSelectionValue(commandSummary, command);
            CreatePredipValue(commandSummary, command);
            CreateMixValue(commandSummary, command);
            if (command.InjectionType != Models.InjectionType.HighPerformance)
            {
                commandSummary.Values.Add(EnumFormatter.TypeToString(typeof(Models.InjectionType), command.InjectionType.ToString()));
            }
        }

        /// <summary>
        /// The variable flag wins over any value. When the value is not variable and is null, no
        /// line is added. Example: 150000 gives "MW 150000 Da".
        /// </summary>
        private static void CreateMolecularWeightValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsMolecularWeightVariable)
            {
                commandSummary.Values.Add("Variable MW");
            }
            else if (command.MolecularWeight != null)
            {
                commandSummary.Values.Add("MW " + command.MolecularWeight.Value.ToString(CultureInfo.InvariantCulture) + " Da");
            }
        }

        /// <summary>
        /// Same rule as MW, with the method's unit string appended. Example: 2.5 gives "Conc 2.5 "
        /// followed by the unit text.
        /// </summary>
        private static void CreateConcentrationValue(CommandSummary commandSummary, BaseCommand command, string concentrationUnit)
        {
            if (command.IsConcentrationVariable)
            {
                commandSummary.Values.Add("Variable conc");
            }
            else if (command.Concentration != null)
            {
                commandSummary.Values.Add("Conc " + command.Concentration.Value.ToString(CultureInfo.InvariantCulture) + " " + concentrationUnit);
            }
        }

        /// <summary>
        /// Reads the same IsDissociationTimeVariable and DissociationTime fields as
        /// CreateDissociationTimeValue, under a different label.
        /// </summary>
        private static void CreatePostAnalyteContactTimeValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsDissociationTimeVariable)
            {
                commandSummary.Values.Add("Variable post-analyte contact time");
            }
            else
            {
                commandSummary.Values.Add("Post-analyte contact time " + command.DissociationTime.ToString(CultureInfo.InvariantCulture) + " s");
            }
        }

        private static void CreateFlankingContactTimeValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsFlankingContactTimeVariable)
            {
                commandSummary.Values.Add("Variable pre-analyte contact time");
            }
            else
            {
                commandSummary.Values.Add("Pre-analyte contact time " + command.FlankingContactTime.ToString(CultureInfo.InvariantCulture) + " s");
            }
        }

        /// <summary>
        /// When the flanking solution is not variable, its name is added as-is.
        /// </summary>
        private static void CreateFlankingSolutionValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsSolutionFlankingVariable)
            {
                commandSummary.Values.Add("Variable flanking solution");
            }
            else
            {
                commandSummary.Values.Add(command.SolutionNameFlanking);
            }
        }

        private static void CreateMixValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsMix)
            {
                commandSummary.Values.Add("Mix used");
            }
        }

        private static void CreatePredipValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.UsePredipPosition)
            {
                commandSummary.Values.Add("Predip used");
            }
        }

        /// <summary>
        /// A line is always added. For None, and for any unlisted value, that line is an empty
        /// string.
        /// </summary>
        private static void CreateFlowCellSelectionValue(CommandSummary commandSummary, BaseCommand command)
        {
            commandSummary.Values.Add(GetFlowCellSelection(command.FlowCellSelection));
        }

        private static string GetFlowCellSelection(FlowCellSelectionType flowCellSelection)
        {
            switch (flowCellSelection)
            {
                case FlowCellSelectionType.Both:
                    return "Both flow cells";
                case FlowCellSelectionType.First:
                    return "Flow cell 1";
                case FlowCellSelectionType.Second:
                    return "Flow cell 2";
                case FlowCellSelectionType.None:
                    return "";
            }

            return "";
        }

        /// <summary>
        /// Either "Variable flow rate" or the fixed rate in µl/min, for example "Flow rate 30
        /// µl/min".
        /// </summary>
        private static void CreateFlowRateValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsFlowRateVariable)
            {
                commandSummary.Values.Add("Variable flow rate");
            }
            else
            {
                commandSummary.Values.Add("Flow rate " + command.FlowRate.ToString(CultureInfo.InvariantCulture) + " µl/min");
            }
        }

        /// <summary>
        /// Either "Variable diss time" or the fixed value in seconds, for example "Diss time 120
        /// s".
        /// </summary>
        private static void CreateDissociationTimeValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsDissociationTimeVariable)
            {
                commandSummary.Values.Add("Variable diss time");
            }
            else
            {
                commandSummary.Values.Add("Diss time " + command.DissociationTime.ToString(CultureInfo.InvariantCulture) + " s");
            }
        }

        /// <summary>
        /// Either "Variable contact time" or the fixed value in seconds, for example "Contact time
        /// 60 s".
        /// </summary>
        private static void CreateContactTimeValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsContactTimeVariable)
            {
                commandSummary.Values.Add("Variable contact time");
            }
            else
            {
                commandSummary.Values.Add("Contact time " + command.ContactTime.ToString(CultureInfo.InvariantCulture) + " s");
            }
        }

        /// <summary>
        /// Either "Variable solution" or the solution name as stored.
        /// </summary>
        private static void CreateSolutionValue(CommandSummary commandSummary, BaseCommand command)
        {
            if (command.IsSolutionVariable)
            {
                commandSummary.Values.Add("Variable solution");
            }
            else
            {
                commandSummary.Values.Add(command.SolutionName);
            }
        }

        /// <summary>
        /// Counts the parent's total cycle instances whose command cycle data refer to any command
        /// in the child's template. List.Contains uses the default equality of the command type.
        /// </summary>
        private static int GetNumberOfTotalCycles(AssayStep assayStepParent, AssayStep assayStepChild)
        {
            return assayStepParent.TotalCycleRunCollection.CycleInstanceList.Count(x => x.CycleDataRow.CommandCycleDataList.Any(y => assayStepChild.CycleTemplate.CommandList.Contains(y.Command)));
        }

        /// <summary>
        /// Reads CycleRunCollection, not the TotalCycleRunCollection that Build and
        /// GetNumberOfTotalCycles use.
        /// </summary>
        private static int GetNumberOfCycles(AssayStep assayStep)
        {
            return assayStep.CycleRunCollection.CycleInstanceList.Count;
        }
    }
}
