/*
 * Presents one machine-learning result of a series as a result-table column, with the ColumnType
 * chosen at construction deciding which result is shown. GetValue reads or derives the cell value
 * from a SeriesModel, and ContentType returns the matching display format. Both switch over the
 * same five column kinds and throw InvalidOperationException for any other value. Equality and
 * hashing depend only on ColumnType, so two instances for the same kind compare equal.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Extensions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class MachineLearningResultColumn : IResultTableColumn
    {
        public MachineLearningColumn ColumnType { get; }

        /// <summary>
        /// Only the Classification kind yields text (a joined string), so every other kind counts
        /// as numeric.
        /// </summary>
        public bool IsNumeric => ColumnType != MachineLearningColumn.Classification;

        public MachineLearningResultColumn(MachineLearningColumn columnType)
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
                case MachineLearningColumn.Classification:
                    // Joins the display names of all assigned classification types with ", ". An
                    // empty set gives an empty string.
                    return string.Join(", ", row.MachineLearning.Classifications.AllAssignedTypes.Select(c => ClassificationTypeDisplayNames.ToDisplayName(c)));
                case MachineLearningColumn.AcceptanceCertainty:
                    // Scales a fraction to a percentage, e.g. 0.873 becomes 87.3, which is then
                    // formatted with no decimals.
                    return 100d * row.MachineLearning.AcceptanceCertainty;
                case MachineLearningColumn.BaselineDifference:
                    return row.MachineLearning.BaselineDifference;
                case MachineLearningColumn.RmaxDividedByExpectedRmax:
                    // Yields null unless the affinity fit is valid and ExpectedRmax is present and
                    // non-zero; a null ExpectedRmax becomes 0 through ?? and so also gives null.
                    // Example: Rmax 50 and expected 40 give 1.25.
                    double? rmaxDividedByEeppectedRmax = (row.CurrentFitModelAffinity.Results.IsValid && Math.Abs(row.MachineLearning.ExpectedRmax ?? 0) >= double.Epsilon) ? row.Rmax()/row.MachineLearning.ExpectedRmax : null;
                    return rmaxDividedByEeppectedRmax;
                case MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax:
                    return row.MachineLearning.KdFittedRmaxDividedByKdConstantRmax;
                default:
                    throw new InvalidOperationException("unknown column type " + ColumnType.ToString());
            }
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            switch (ColumnType)
            {
                case MachineLearningColumn.Classification:
                    return ValueFormatType.Text;
                case MachineLearningColumn.AcceptanceCertainty:
                    return ValueFormatType.NoDecimals;
                case MachineLearningColumn.BaselineDifference:
                    return ValueFormatType.OneDecimal;
                case MachineLearningColumn.RmaxDividedByExpectedRmax:
                    return ValueFormatType.FourDigitsFixedPointOrScientific;
                case MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax:
                    return ValueFormatType.FourDigitsFixedPointOrScientific;
                default:
                    throw new InvalidOperationException("unknown column type " + ColumnType.ToString());
            }
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base instance, even with the same ColumnType.
            return !ReferenceEquals(null, obj) && !(GetType() != obj.GetType()) && ColumnType.Equals(((MachineLearningResultColumn) obj).ColumnType);
        }

        public override int GetHashCode()
        {
            return ColumnType.GetHashCode();
        }
    }
}
