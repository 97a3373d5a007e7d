/*
 * Supplies one result-table cell per series for a fixed set of general column kinds, chosen by the
 * GeneralColumn passed at construction. GetValue handles per-series and per-curve attributes
 * itself and hands the fit-model, marker and control kinds to GetValueIfAvailable, which throws
 * for any kind neither switch knows. A curve-level attribute collapses to a single value only when
 * every curve of the series agrees on it. ContentType picks the number format for the same kind,
 * and equality depends only on the runtime type and ColumnType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class GeneralResultColumn : IResultTableColumn
    {
        /// <summary>
        /// Kinds listed here report IsNumeric as true, which ResultTableModel uses to offer chosen
        /// columns as formula variables; this list is kept apart from the formats chosen in
        /// ContentType.
        /// </summary>
        private static readonly GeneralColumn[] NumericColumnTypes =
        {
            GeneralColumn.ControlRmax,
            GeneralColumn.ControlMolecularWeight,
            GeneralColumn.Channel,
            GeneralColumn.ImmobilizedLigandLevel,
            GeneralColumn.ImmobilizedLigandMolecularWeight,
            GeneralColumn.Temperature,
        };

        /// <summary>
        /// Empty text returned when a model-name or marker cell does not apply to the series.
        /// </summary>
        public const string NoMarker = "";

        public GeneralColumn ColumnType { get; }

        public bool IsNumeric => NumericColumnTypes.Contains(ColumnType);

        public GeneralResultColumn(GeneralColumn columnType)
        {
            ColumnType = columnType;
        }

        public IComparable GetValue(SeriesModel row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            switch (ColumnType)
            {
                case GeneralColumn.Run:
                    return row.RunNumber;

                case GeneralColumn.SeriesName:
                    return row.GroupKey;

                case GeneralColumn.Channel:
                    return row.Channel;

                case GeneralColumn.ImmobilizedLigand:
                    // Curve attributes go through SameOnAllValue: two curves with the same ligand
                    // name give that name, two different names give null.
                    return SameOnAllValue(row.Curves.Select(c => c.LigandModel.ImmobilizationLigandName));

                case GeneralColumn.ImmobilizedLigandLevel:
                    // Value-type properties are boxed to IComparable so that Distinct compares
                    // them by value.
                    return SameOnAllValue(row.Curves.Select(c => (IComparable)c.LigandModel.ImmobilizationLevel));

                case GeneralColumn.ImmobilizedLigandMolecularWeight:
                    return SameOnAllValue(row.Curves.Select(c => (IComparable)c.LigandModel.ImmobilizationMolecularWeight));

                case GeneralColumn.Temperature:
                    return SameOnAllValue(row.Curves.Select(c => (IComparable)c.CurveOrigin.Temperature));

                case GeneralColumn.CyclePurpose:
                    return SameOnAllValue(row.Curves.Select(c => (IComparable)c.CurveOrigin.AnalysisStepPurpose));

                case GeneralColumn.AcceptState:
                    return AcceptanceStateString(row.AcceptanceState);

                case GeneralColumn.FlowCell:
                    return SameOnAllValue(row.Curves.Select(c => c.CurveOrigin.FlowCell.ToDisplayName()));

                default:
                    return GetValueIfAvailable(row);
            }
        }

        private IComparable GetValueIfAvailable(SeriesModel row)
        {
            double? controlRmax, controlMolecularWeight;
            switch (ColumnType)
            {
                case GeneralColumn.KineticsModelName:
                    // An affinity-only series has no kinetics model name to show, so the cell is
                    // NoMarker; any other purpose reads the current kinetics fit model. The
                    // affinity case below mirrors this.
                    return row.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ? NoMarker : row.CurrentFitModelKinetics.Settings.Name;

                case GeneralColumn.AffinityModelName:
                    return row.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ? NoMarker : row.CurrentFitModelAffinity.Settings.Name;

                case GeneralColumn.CurveMarkers:
                    var markers = string.Join(", ", row.AssignedCurveMarkerNames);
                    // A series with no assigned markers joins to empty text, which is returned as
                    // NoMarker.
                    return string.IsNullOrEmpty(markers) ? NoMarker : markers;

                case GeneralColumn.ControlRmax:
                    // Control values show only when the affinity fit applies control Rmax;
                    // otherwise the nullable is null and is returned as a null IComparable, giving
                    // an empty cell.
                    controlRmax = row.CurrentFitModelAffinityControlRmaxIsApplied ? row.CurrentFitModelAffinityControlRmax : null;
                    return controlRmax;

                case GeneralColumn.ControlMolecularWeight:
                    controlMolecularWeight = row.CurrentFitModelAffinityControlRmaxIsApplied ? row.CurrentFitModelAffinityControlMolecularWeight : null;
                    return controlMolecularWeight;

                default:
                    throw new InvalidOperationException("unknown column type " + ColumnType);
            }
        }

        /// <summary>
        /// Maps the acceptance state to its display word; any other enum value yields empty text.
        /// </summary>
        private static IComparable AcceptanceStateString(AcceptanceState acceptanceState)
        {
            switch(acceptanceState)
            {
                case AcceptanceState.Accepted:
                    return "Accepted";
                case AcceptanceState.Rejected:
                    return "Rejected";
                case AcceptanceState.Uncertain:
                    return "Uncertain";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the one distinct value, or null when the sequence is empty or holds more than
        /// one distinct value; for example [25, 25] gives 25 and [25, 37] gives null.
        /// </summary>
        private static IComparable SameOnAllValue(IEnumerable<IComparable> values)
        {
            var set = values.Distinct().ToList();
            return set.Count != 1 ? null : set.Single();
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            switch (ColumnType)
            {
                case GeneralColumn.Run:
                case GeneralColumn.Channel:
                    return ValueFormatType.NoDecimals;

                case GeneralColumn.ImmobilizedLigandLevel:
                case GeneralColumn.Temperature:
                    return ValueFormatType.TwoDecimals;

                case GeneralColumn.ControlRmax:
                case GeneralColumn.ControlMolecularWeight:
                case GeneralColumn.ImmobilizedLigandMolecularWeight:
                    return ValueFormatType.ThreeDigitsFixedPointOrScientific;

                default:
                    return ValueFormatType.Text;
            }
        }

        /// <summary>
        /// Columns are equal when they have the same runtime type and ColumnType, so separately
        /// built instances for one kind match, and GetHashCode agrees with this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var resultColumn = (GeneralResultColumn)obj;
            return ColumnType.Equals(resultColumn.ColumnType);
        }

        public override int GetHashCode()
        {
            return ColumnType.GetHashCode();
        }
    }
}
