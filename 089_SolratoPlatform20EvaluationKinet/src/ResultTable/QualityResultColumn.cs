/*
 * Supplies chi-squared goodness-of-fit values for the kinetics or affinity fit of a series, chosen
 * by the QualityColumn given at construction. GetValue picks the fit model and Chi2 turns an
 * invalid or NaN result into null, so such cells are empty. Every value is treated as numeric and
 * formatted as three digits fixed point or scientific. Equality and hash code depend only on the
 * runtime type and ColumnType.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class QualityResultColumn : IResultTableColumn
    {
        public QualityColumn ColumnType { get; set; }

        public bool IsNumeric => true;

        public QualityResultColumn(QualityColumn columnType)
        {
            ColumnType = columnType;
        }

        public IComparable GetValue(SeriesModel row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            // Any kind other than the two chi-squared ones is rejected with an exception.
            switch (ColumnType)
            {
                case QualityColumn.KineticsChi2:
                    return Chi2(row.CurrentFitModelKinetics);

                case QualityColumn.AffinityChi2:
                    return Chi2(row.CurrentFitModelAffinity);

                default:
                    throw new InvalidOperationException("unknown column type " + ColumnType);
            }
        }

        /// <summary>
        /// The validity check comes first, so an invalid fit never exposes its Chi2 value even when
        /// that value is a number.
        /// </summary>
        private static IComparable Chi2(FitModel fitModel)
        {
            if (!fitModel.Results.IsValid)
            {
                return null;
            }
            var chi2 = fitModel.Results.Chi2;
            if (double.IsNaN(chi2))
            {
                return null;
            }

            return chi2;
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            return ValueFormatType.ThreeDigitsFixedPointOrScientific;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var resultColumn = (QualityResultColumn)obj;
            return ColumnType.Equals(resultColumn.ColumnType);
        }

        public override int GetHashCode()
        {
            return ColumnType.GetHashCode();
        }
    }
}
