/*
 * Maps result table columns to the text shown for their group and their header. Description and
 * ColumnName each test the column's runtime type in a fixed order and return on the first match.
 * General, quality and quality-prediction headers come from static enum-to-text dictionaries,
 * while parameter, injection, user-defined and formula headers are built from the column's own
 * properties. Both methods throw InvalidOperationException for a column type they do not test for,
 * so each new IResultTableColumn type needs a branch in both.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public static class ResultTableColumnDisplayStrings
    {
        public const string GeneralGroupName = "General";
        internal const string QualityGroupName = "Quality";
        public const string QualityPredictionGroupName = "Quality prediction";
        internal const string InjectVariableGroupName = "Injection variables";

        internal const string UValueColumnName = "U-value";
        internal const string FormulaColumnName = "Calculated columns";

        /// <summary>
        /// These read straight from the dictionary, so they return exactly the header ColumnName
        /// produces for those two machine-learning columns.
        /// </summary>
        public static string RmaxDividedByExpectedRmaxName => MachineLearningColumnNames[MachineLearningColumn.RmaxDividedByExpectedRmax];
        public static string KdFittedRmaxDividedByKdConstantRmaxName => MachineLearningColumnNames[MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax];

        /// <summary>
        /// Checks run top to bottom, so a column matching more than one type test gets the group of
        /// the first one.
        /// </summary>
        public static string Description(IResultTableColumn column)
        {
            if (column is GeneralResultColumn)
            {
                return GeneralGroupName;
            }
            if (column is QualityResultColumn)
            {
                return QualityGroupName;
            }
            if (column is MachineLearningResultColumn)
            {
                return QualityPredictionGroupName;
            }
            // Fitted parameters and U-values are grouped under their fit model's name rather than
            // a fixed label, so columns from different models land in separate groups.
            if (column is FitModelParameterColumn fitModelParameterColumn)
            {
                return fitModelParameterColumn.ModelName;
            }
            if (column is UValueColumn uValueColumn)
            {
                return uValueColumn.ModelName;
            }
            if (column is InjectColumn)
            {
                return InjectVariableGroupName;
            }
            // User-defined variables share the injection variables group with inject columns.
            if (column is UserDefinedVariableColumn)
            {
                return InjectVariableGroupName;
            }
            // Each formula column's group is its formula text, so columns with identical formulas
            // share a group.
            if (column is FormulaColumn formulaColumn)
            {
                return formulaColumn.Formula;
            }
            throw new InvalidOperationException($"unknown column type {column.GetType()}");
        }

        /// <summary>
        /// Lookups in these dictionaries use the indexer, so an enum value without an entry throws
        /// KeyNotFoundException instead of yielding a blank header.
        /// </summary>
        private static readonly Dictionary<GeneralColumn, string> GeneralColumnNames =
            new Dictionary<GeneralColumn, string>
            {
                {GeneralColumn.Run, "Run"},
                {GeneralColumn.SeriesName, "Name"},
                {GeneralColumn.Channel, "Channel"},
                {GeneralColumn.KineticsModelName, "Kinetics model"},
                {GeneralColumn.AffinityModelName, "Affinity model"},
                {GeneralColumn.CurveMarkers, "Curve markers"},
                {GeneralColumn.ImmobilizedLigand, "Immobilized ligand"},
                {GeneralColumn.ImmobilizedLigandLevel, "Immobilized ligand level (RU)"},
                {GeneralColumn.Temperature, "Temperature"},
                {GeneralColumn.CyclePurpose, "Analysis step purpose"},
                {GeneralColumn.AcceptState, "Acceptance state"},
                {GeneralColumn.ControlRmax, "Control Rmax"},
                {GeneralColumn.ControlMolecularWeight, "Control molecular weight"},
                {GeneralColumn.FlowCell, "Flow cell"},
                {GeneralColumn.ImmobilizedLigandMolecularWeight, "Immobilized ligand MW (Da)"},
            };

        private static readonly Dictionary<QualityColumn, string> QualityColumnNames =
            new Dictionary<QualityColumn, string>
            {
                {QualityColumn.KineticsChi2, "Kinetics Chi² (RU²)"},
                {QualityColumn.AffinityChi2, "Affinity Chi² (RU²)"},
            };

        private static readonly Dictionary<MachineLearningColumn, string> MachineLearningColumnNames =
            new Dictionary<MachineLearningColumn, string>
            {
                {MachineLearningColumn.Classification, "Classification"},
                {MachineLearningColumn.AcceptanceCertainty, "Acceptance certainty (%)"},
                {MachineLearningColumn.BaselineDifference, "Baseline difference (RU)"},
                {MachineLearningColumn.RmaxDividedByExpectedRmax, "Rmax/Expected Rmax"},
                {MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax, "KD (fitted Rmax)/KD (constant Rmax)"},
            };

        public static string ColumnName(IResultTableColumn column)
        {
            if (column is GeneralResultColumn general)
            {
                return GeneralColumnNames[general.ColumnType];
            }
            if (column is QualityResultColumn quality)
            {
                return QualityColumnNames[quality.ColumnType];
            }
            if (column is FitModelParameterColumn fitModelParameterColumn)
            {
                switch (fitModelParameterColumn.ColumnType)
                {
                    case FittedParameterType.Value:
                        // The plain value header is the parameter with its unit already attached.
                        return fitModelParameterColumn.ParameterAndUnit;
                    case FittedParameterType.Tvalue:
                        return $"T({fitModelParameterColumn.Parameter})";
                    case FittedParameterType.StandardError:
                        // For example, Parameter "ka" with Unit "1/Ms" gives "SE(ka) (1/Ms)", and
                        // with an empty or null unit just "SE(ka)". T-values never carry a unit.
                        return $"SE({fitModelParameterColumn.Parameter})"
                               + (!String.IsNullOrEmpty(fitModelParameterColumn.Unit)
                                   ? $" ({fitModelParameterColumn.Unit})"
                                   : string.Empty);
                    // Any other parameter type gets an empty header instead of throwing.
                    default:
                        return string.Empty;
                }
            }
            if (column is UValueColumn)
            {
                return UValueColumnName;
            }
            if (column is InjectColumn injectColumn)
            {
                // If Inject is null, the null-conditional gives null, and string concatenation
                // treats that as empty, so the header starts with the space followed by the
                // variable's display name.
                return injectColumn.InjectVariableSource.Inject?.ToString() + ' '
                    + EnumDisplayNames.ToDisplayName(injectColumn.InjectVariableSource.InjectVariable);
            }
            if (column is UserDefinedVariableColumn userDefinedVariableColumn)
            {
                // When InjectionTypeAndIndexModel is null, the header is the space plus the
                // variable name, in the same way as for inject columns.
                return userDefinedVariableColumn.UserDefinedVariableSource.InjectionTypeAndIndexModel?.ToString() + " " +
                    userDefinedVariableColumn.UserDefinedVariableSource.Name;
            }
            if (column is MachineLearningResultColumn mlColumn)
            {
                return MachineLearningColumnNames[mlColumn.ColumnType];
            }
            if (column is FormulaColumn formulaColumn)
            {
                // For example, Name "Ratio" and Unit "RU" give "Ratio (RU)". The parentheses are
                // added whatever the unit holds.
                return formulaColumn.Name + $" ({formulaColumn.Unit})";
            }
            throw new InvalidOperationException($"unknown column type {column.GetType()}");
        }
    }
}
