/*
 * Treats two report points as equal when their unadjusted response and X position match;
 * double.Equals counts NaN as equal to NaN, and the constant hash code leaves every decision to
 * Equals.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    public class ReportPointModelEqualityComparer : IEqualityComparer<ReportPointModel>
    {
        public bool Equals(ReportPointModel x, ReportPointModel y)
        {
            return x.AdjustedResponseIn.Equals(y.AdjustedResponseIn) && x.XPosition.Equals(y.XPosition);
        }

        public int GetHashCode(ReportPointModel obj)
        {
            return 0;
        }
    }
}
