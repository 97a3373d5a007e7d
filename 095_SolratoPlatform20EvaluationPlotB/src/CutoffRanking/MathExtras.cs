/*
 * Extension clamp: 150.0.Clamp(0, 100) gives 100; if min exceeds max, min wins.
 */
using System;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public static class MathExtras
    {
        public static double Clamp(this double value, double min, double max)
        {
            return Math.Max(min, Math.Min(value, max));
        }
    }
}
