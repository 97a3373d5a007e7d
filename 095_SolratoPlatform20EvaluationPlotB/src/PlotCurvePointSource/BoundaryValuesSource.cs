/*
 * Produces one table or plot value per curve for a chosen boundary column. ValueFor switches on
 * the column type: some types are passed straight to the boundary settings, while the cutoff and
 * ranking types are computed from the curve's current left-axis value. The cutoff type compares
 * that value with the settings' cutoff level, and both ranking types look up a table ranking for
 * it. Two instances count as equal when their column types match, whatever settings or data source
 * they hold.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    public class BoundaryValuesSource : ICurvePointSource
    {
        /// <summary>
        /// These are the strings CutOff returns, and a value exactly at the cutoff level yields
        /// Above.
        /// </summary>
        public const string AboveCutOff = "Above";
        public const string BelowCutOff = "Below";

        private const string AbovePrefix = "Above ";

        private const string BelowPrefix = "Below ";
        private readonly BoundariesSettings _model;

        /// <summary>
        /// Only RankingValue yields a number, so it alone gets NoRounding in ValueFormatType and
        /// every other column type is formatted as text.
        /// </summary>
        private static readonly BoundaryColumnType[] NumericColumnTypes = { BoundaryColumnType.RankingValue, };

        private readonly ICurrentLeftAxisValues _dataSource;

        public BoundaryColumnType BoundaryColumnType { get; }

        public ValueFormatType ValueFormatType => IsNumeric ? ValueFormatType.NoRounding : ValueFormatType.Text;

        public bool IsNumeric => NumericColumnTypes.Contains(BoundaryColumnType);

        public BoundaryValuesSource(BoundaryColumnType boundaryColumnType, BoundariesSettings model, ICurrentLeftAxisValues dataSource)
        {
            BoundaryColumnType = boundaryColumnType;
            _model = model;
            _dataSource = dataSource;
        }

        /// <summary>
        /// Any column type without a case here throws NotImplementedException, so a new enum member
        /// needs its own branch.
        /// </summary>
        public object ValueFor(ICurveModel curve)
        {
            switch (BoundaryColumnType)
            {
                case BoundaryColumnType.CutOff:
                    return CutOff(curve);
                case BoundaryColumnType.Ranking:
                    return Ranking(curve);
                case BoundaryColumnType.RankingValue:
                    return RankingValue(curve);
                case BoundaryColumnType.Slope:
                    return _model.Slope(curve);
                case BoundaryColumnType.SlowDissociation:
                    return _model.SlowDissociation(curve);
                case BoundaryColumnType.RLargerThanRmax:
                    return _model.RLargerThanRmax(curve);
                case BoundaryColumnType.BindingBehaviorMarker:
                    return _model.BindingBehaviorMarker(curve);
                default:
                    throw new NotImplementedException("Unknown type " + BoundaryColumnType.ToString());
            }
        }

        /// <summary>
        /// Returns null when either the cutoff level or the source value is NaN. Otherwise a strict
        /// less-than decides: with a cutoff of 5.0, a value of 4.9 gives Below and a value of 5.0
        /// gives Above.
        /// </summary>
        private object CutOff(ICurveModel curve)
        {
            var cutoff = _model.CutOffLevel(curve);
            if (double.IsNaN(cutoff)) return null;

            var value = SourceValue(curve);
            if (double.IsNaN(value)) return null;

            return value < cutoff ? BelowCutOff : AboveCutOff;
        }

        /// <summary>
        /// Returns null when no ranking matches, the ranking's value when the source value lies
        /// above it, and 0 when it lies below.
        /// </summary>
        private object RankingValue(ICurveModel curve)
        {
            var tableRanking = _model.TableRankings(curve, SourceValue(curve));
            return tableRanking.Ranking == null ? null : tableRanking.Above ? tableRanking.Ranking.Value : 0;
        }

        /// <summary>
        /// Returns an empty string rather than null when no ranking matches. Otherwise the ranking
        /// name gets the Above or Below prefix, each of which already ends in a space.
        /// </summary>
        private object Ranking(ICurveModel curve)
        {
            var tableRanking = _model.TableRankings(curve, SourceValue(curve));
            return tableRanking.Ranking == null ? "" : Prefix(tableRanking) + tableRanking.Ranking.Name;
        }

        private double SourceValue(ICurveModel curve)
        {
            return _dataSource.ValueFor(curve);
        }

        private static string Prefix(BoundariesSettings.TableCurveRanking curveRanking)
        {
            return curveRanking.Above ? AbovePrefix : BelowPrefix;
        }

        /// <summary>
        /// Equality ignores the settings and the data source, so sources for the same column type
        /// over different data compare equal. GetHashCode uses the same single field, which keeps
        /// it consistent with Equals.
        /// </summary>
        protected bool Equals(BoundaryValuesSource other)
        {
            return BoundaryColumnType == other.BoundaryColumnType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BoundaryValuesSource)obj);
        }

        public override int GetHashCode()
        {
            return (int)BoundaryColumnType;
        }
    }
}
