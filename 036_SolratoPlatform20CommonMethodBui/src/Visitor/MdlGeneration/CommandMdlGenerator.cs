/*
 * Static helpers that turn a command and its cycle data into pieces of mdl text: a volume string,
 * position names, the column headers of a position table and the list of placeholder tokens a
 * command needs. MdlName is the single place where positions become names; PredipPositionValue and
 * the default parameter expressions both go through it. Each token that GetGenericParameterList
 * emits, such as %vol$id% or %samplepos$id%, has an expression of the same name in
 * DefaultParameterValueGenerators that fills it in. The methods keep no state and can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    /// <summary>
    /// Common CommandMdlGenerator functions.
    /// </summary>

    public static class CommandMdlGenerator
    {
        /// <summary>
        /// Contact time and flow rate are chosen separately. A variable one is read from the first
        /// Analyte row of the cycle, and a fixed one comes from the command. A command with
        /// variable flow but fixed contact time therefore mixes the two sources.
        /// </summary>
        public static string VolumeValue(BaseCommand command, CommandCycleData commandCycleData)
        {
            var contactTime = command.IsContactTimeVariable ?
                commandCycleData.GetFirstRowOfType(PositionRowType.Analyte).ContactTime : command.ContactTime;

            var flowRate = command.IsFlowRateVariable ?
                commandCycleData.GetFirstRowOfType(PositionRowType.Analyte).FlowRate : command.FlowRate;

            return BaseCommand.CalculateVolumeAsInvariantString(contactTime, flowRate);
        }


        public static string MdlName(InjectPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            if (position.IsBottle)
            {
                var bottle = position.Bottle;

                // Bottle values outside the three cases throw an ArgumentException that names the
                // value; only non-bottle positions fall through to the hotel position text.
                switch (bottle)
                {
                    case Bottle.North:
                        return "S3";
                    case Bottle.South:
                        return "S2";
                    case Bottle.West:
                        return "S1";
                    default:
                        throw new ArgumentException("Unknown bottle type " + position.Bottle.ToString());
                }
            }

            return position.HotelPosition.ToString();
        }

        /// <summary>
        /// The Predip row's position is used only when the command sets UsePredipPosition;
        /// otherwise the predip reuses the first Analyte row's position.
        /// </summary>
        public static string PredipPositionValue(BaseCommand command, CommandCycleData commandCycleData)
        {
            return !command.UsePredipPosition ?
                MdlName(commandCycleData.GetPositionForFirstRowOfType(PositionRowType.Analyte))
                : MdlName(commandCycleData.GetPositionForFirstRowOfType(PositionRowType.Predip));
        }

        /// <summary>
        /// Columns always start with Position, Solution and ControlType, and the rest follow in a
        /// fixed order. Example: a mix command with a fixed concentration and one custom variable
        /// yields Position, Solution, ControlType, MixSolution, MixFraction, Conc and then the
        /// variable's suffixed name.
        /// </summary>
        public static List<DefinePositionsTableHeader> GenericPositionTableHeaderList(BaseCommand command)
        {
            var definePositionsTableHeaders = new List<DefinePositionsTableHeader>();

            definePositionsTableHeaders.Add(new DefinePositionsTableHeader("Position"));
            definePositionsTableHeaders.Add(new DefinePositionsTableHeader("Solution"));
            definePositionsTableHeaders.Add(new DefinePositionsTableHeader("ControlType"));

            if (command.IsMix)
            {
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader("MixSolution"));
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader("MixFraction"));
            }

            // A column is added when the value is variable or a fixed value is present, so a
            // non-variable command with a null value gets no column.
            if (command.IsConcentrationVariable || command.Concentration != null)
            {
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader("Conc"));
            }

            if (command.IsMolecularWeightVariable || command.MolecularWeight != null)
            {
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader("MW"));
            }

            if (command.IsDilutionVariable || command.Dilution != null)
            {
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader("Dilution"));
            }

            // Custom variables keep their list order and pass their value type into the header.
            foreach (var customVariable in command.CustomVariables)
            {
                definePositionsTableHeaders.Add(new DefinePositionsTableHeader(customVariable.NameWithTypeSuffix, customVariable.ValueType));
            }

            return definePositionsTableHeaders;
        }

        /// <summary>
        /// The predip, sample position and volume tokens are always added first; the others depend
        /// on the command type and its variable flags, in this order.
        /// </summary>
        public static MdlParameterList GetGenericParameterList(BaseCommand command)
        {
            var parameters = new MdlParameterList(command);
            parameters.Add("%predippos$id%");

            parameters.Add("%samplepos$id%");
            parameters.Add("%vol$id%");

            if (command is AbaCommand)
            {
                parameters.Add("%sampleposflanking$id%");
            }

            if (command.IsFlankingContactTimeVariable)
            {
                parameters.Add("%flankingcontacttime$id%");
            }

            // A DualPartACommand never gets %flow$id%, even when its flow rate is variable.
            if (command.IsFlowRateVariable && !(command is DualPartACommand))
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

            // The four mix tokens are added together. %mixfraction$id% is checked only inside this
            // block, so a variable mix fraction on a non-mix command adds nothing.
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
        /// The text is wrapped as given, e.g. abc becomes "abc".
        /// </summary>
        public static string AsMdlString(string str)
        {
            return "\"" + str + "\"";
        }
        /// <summary>
        /// Unset and any value not listed both give an empty string.
        /// </summary>
        public static string GetConcentrationUnitAsString(DAL.Entity.Models.ConcentrationUnitType concentrationUnitType)
        {
            switch (concentrationUnitType)
            {
                case DAL.Entity.Models.ConcentrationUnitType.Unset: return "";
                case DAL.Entity.Models.ConcentrationUnitType.M: return "M";
                case DAL.Entity.Models.ConcentrationUnitType.GramPerLiter: return "g/l";
                case DAL.Entity.Models.ConcentrationUnitType.Millimol: return "mM";
                case DAL.Entity.Models.ConcentrationUnitType.Milligram: return "mg/ml";
                case DAL.Entity.Models.ConcentrationUnitType.Nanomol: return "nM";
                case DAL.Entity.Models.ConcentrationUnitType.Nanogram: return "ng/ml";
                case DAL.Entity.Models.ConcentrationUnitType.Micromol: return "uM";
                case DAL.Entity.Models.ConcentrationUnitType.Microgram: return "ug/ml";
                case DAL.Entity.Models.ConcentrationUnitType.Picomol: return "pM";
                case DAL.Entity.Models.ConcentrationUnitType.Picogram: return "pg/ml";
                case DAL.Entity.Models.ConcentrationUnitType.Units: return "Unit";
                case DAL.Entity.Models.ConcentrationUnitType.Percent: return "Percent";
                default: return "";
            }
        }
    }
}
