/*
 * Static helpers that turn a command and its cycle data into pieces of MDL text: injection
 * volumes, position names, the columns of a positions table, the list of placeholder parameters
 * and concentration unit labels. The volume and position helpers read the first Injection or
 * Predip row from the CommandCycleData, so that data must hold such a row whenever a path asks for
 * it. The header and parameter builders look only at the command's flags and subtype. They place
 * the fixed entries first and then add the optional ones in a fixed order.
 */
namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
    using Platform20.Common.MethodBuilderModel.Models;
    using Platform20.Common.MethodBuilderModel.Models.Commands;
    using Platform20.Common.Positioning;
    using Platform20.Common.Positioning.Positions;
    using Control.VolumeCalculations.Calculators;

    public static class CommandMdlGenerator
    {
        /// <summary>
        /// Contact time and flow rate are chosen independently of each other. Each comes from the
        /// first Injection row when the command marks it variable, and from the command itself
        /// otherwise. For example, a variable contact time with a fixed flow rate combines the
        /// row's contact time with command.FlowRate before both go to the volume calculator.
        /// </summary>
        public static string VolumeValue(BaseCommand command, CommandCycleData commandCycleData)
        {
            var contactTime = command.IsContactTimeVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.Injection).ContactTime //// Use the contact time from the first actual contact time position row
                : command.ContactTime;                                          //// Use the contact time from the simple command

            var flowRate = command.IsFlowRateVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.Injection).FlowRate
                : command.FlowRate;                                             //// Use the flow rate from the simple command

            return BasicVolumeCalculations.CalculateVolumeAsInvariantString(contactTime, flowRate);

        }

        /// <summary>
        /// Works out the volume for the A part from the first child command and the first child
        /// cycle data, so both child lists need at least one entry. Both variability flags are read
        /// from the parent command. Contact time comes from the child's row or from the child
        /// command, but flow rate comes from the parent's own Injection row or from the parent
        /// command.
        /// </summary>
        public static string DualAVolumeValue(BaseCommand command, CommandCycleData commandCycleData)
        {
            var dualACommandCycleData = commandCycleData.ChildCommandCycleDataList[0];
            var dualACommand = command.ChildCommands[0];

            var contactTime = command.IsContactTimeVariable
                ? dualACommandCycleData.GetFirstRowOfType(PositionRowType.Injection).ContactTime //// Use the contact time from the first actual contact time position row
                : dualACommand.ContactTime;                                         //// Use the contact time from the simple command

            var flowRate = command.IsFlowRateVariable
                ? commandCycleData.GetFirstRowOfType(PositionRowType.Injection).FlowRate
                : command.FlowRate;                                                 //// Use the flow rate from the simple command

            var volume = BasicVolumeCalculations.CalculateVolumeAsInvariantString(contactTime, flowRate);

            return volume;

        }

        /// <summary>
        /// Maps a position to the name written in the MDL. Bottles get fixed names, Bottle.None
        /// gets the "&lt;NoPosition&gt;" marker, and a non-bottle position is written as its
        /// HotelPosition text. A null position throws ArgumentNullException, and a bottle value
        /// outside the four cases throws ArgumentException.
        /// </summary>
        public static string MdlName(InjectPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (position.IsBottle)
            {
                switch (position.Bottle)
                {
                    case Bottle.Water:
                        return "S3";
                    case Bottle.Buffer:
                        return "S2";
                    case Bottle.CustomReagent:
                        return "S1";
                    case Bottle.None:
                        return "<NoPosition>";
                    default:
                        throw new ArgumentException("Unknown bottle type " + position.Bottle.ToString());
                }
            }

            return position.HotelPosition.ToString();
        }

        public static string PredipPositionValue(BaseCommand command, CommandCycleData commandCycleData)
        {
            if (!command.UsePredipPosition)
            {
                return MdlName(commandCycleData.GetPositionForFirstRowOfType(PositionRowType.Injection)); // if no specific position is specified for dip then the SamplePos is applied for the dip position
            }

            // This line is reached only when UsePredipPosition is set, so the cycle data must then
            // hold a Predip row.
            return MdlName(commandCycleData.GetPositionForFirstRowOfType(PositionRowType.Predip));
        }

        /// <summary>
        /// Position, Solution and ControlType always come first. The mix pair, Conc, MW and
        /// Dilution follow only when the command treats that value as variable or carries a fixed
        /// value for it. Custom variables come last, in their own order. For example, a mix command
        /// with only a fixed concentration yields Position, Solution, ControlType, MixSolution,
        /// MixFraction, Conc.
        /// </summary>
        public static List<DefinePositionsTableHeader> GenericPositionTableHeaderList(BaseCommand command)
        {
            var headers = new List<DefinePositionsTableHeader>();

            headers.Add(new DefinePositionsTableHeader("Position"));
            headers.Add(new DefinePositionsTableHeader("Solution"));
            headers.Add(new DefinePositionsTableHeader("ControlType"));

            if (command.IsMix)
            {
                headers.Add(new DefinePositionsTableHeader("MixSolution"));
                headers.Add(new DefinePositionsTableHeader("MixFraction"));
            }

            if (command.IsConcentrationVariable || command.Concentration.HasValue)
            {
                headers.Add(new DefinePositionsTableHeader("Conc"));
            }

            if (command.IsMolecularWeightVariable || command.MolecularWeight.HasValue)
            {
                headers.Add(new DefinePositionsTableHeader("MW"));
            }

            if (command.IsDilutionVariable || command.Dilution.HasValue)
            {
                headers.Add(new DefinePositionsTableHeader("Dilution"));
            }

            foreach (CustomVariable customVariable in command.CustomVariables)
            {
                headers.Add(new DefinePositionsTableHeader(customVariable.NameWithTypeSuffix, customVariable.ValueType));
            }

            return headers;
        }

        /// <summary>
        /// The placeholders are kept in the order they are added here. DualPartCommand leaves out
        /// the vol and flow placeholders, AbaCommand adds a flanking sample position, and
        /// DualCommand adds volA. A command of none of these subtypes, with variable contact time
        /// and mixing but a fixed mix fraction, gives predippos, samplepos, vol, contactTime,
        /// predipmixwithpos, posmixwith, posmix, volmix.
        /// </summary>
        public static MdlParameterList GetGenericParameterList(BaseCommand command)
        {
            var parameters = new MdlParameterList(command);

            parameters.Add("%predippos$id%");
            parameters.Add("%samplepos$id%");

            if (!(command is DualPartCommand))
            {
                parameters.Add("%vol$id%");
            }

            if (command is AbaCommand)
            {
                parameters.Add("%sampleposflanking$id%");
            }

            if (command.IsFlankingContactTimeVariable)
            {
                parameters.Add("%flankingcontacttime$id%");
            }

            if (command is DualCommand)
            {
                parameters.Add("%volA$id%");
            }

            if (command.IsFlowRateVariable && !(command is DualPartCommand))
            {
                parameters.Add("%flow$id%");
            }

            if (command.IsContactTimeVariable)
            {
                parameters.Add("%contactTime$id%");
            }

            if (command.IsDissociationTimeVariable)
            {
                parameters.Add("%disstime$id%");
            }

            // The four mix placeholders are added as a group. Mixfraction is only checked inside
            // that group, so a variable mix fraction on a command that is not a mix adds nothing.
            if (command.IsMix)
            {
                parameters.Add("%predipmixwithpos$id%");
                parameters.Add("%posmixwith$id%");
                parameters.Add("%posmix$id%");
                parameters.Add("%volmix$id%");

                if (command.IsMixFractionVariable)
                {
                    parameters.Add("%mixfraction$id%");
                }
            }

            return parameters;
        }

        /// <summary>
        /// ConcentrationUnit.None and any value not listed below both give an empty string rather
        /// than an error.
        /// </summary>
        public static string GetConcentrationUnitAsString(ConcentrationUnit concentrationUnitType)
        {
            switch (concentrationUnitType)
            {
                case ConcentrationUnit.None:
                    return "";
                case ConcentrationUnit.M:
                    return "M";
                case ConcentrationUnit.g_per_l:
                    return "g/l";
                case ConcentrationUnit.mM:
                    return "mM";
                case ConcentrationUnit.mg_per_ml:
                    return "mg/ml";
                case ConcentrationUnit.nM:
                    return "nM";
                case ConcentrationUnit.ng_per_ml:
                    return "ng/ml";
                case ConcentrationUnit.uM:
                    return "uM";
                case ConcentrationUnit.ug_per_ml:
                    return "ug/ml";
                case ConcentrationUnit.pM:
                    return "pM";
                case ConcentrationUnit.pg_per_ml:
                    return "pg/ml";
                case ConcentrationUnit.Unit:
                    return "Unit";
                case ConcentrationUnit.Percent:
                    return "Percent";
                case ConcentrationUnit.vp_per_ml:
                    return "vp/ml";
                case ConcentrationUnit.cells_per_ml:
                    return "cells/ml";
                default:
                    return "";
            }
        }
    }
}
