using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Relative reference slope value with maximum slope within series.
    /// Ranking: 3
    /// Layer: 4
    /// </summary>
    internal sealed class RefAssocSlope : Interfaces.IFeature
    {
        public const string NameConst = "Reference assoc slope";

        public string Name => NameConst;

        /// <summary>
        /// Calculates the maximum value of relative reference slope values.
        /// </summary>
        /// <param name="seriesData">Input model.</param>
        public static double? Calculate(SeriesDataModel seriesData)
        {
            var referenceReportPoints = seriesData.IncludedCurves.Select(c => c.ReferenceReportPoints);
            List<double> relativeReferenceSlopes = new();
            foreach(var reportPoints in referenceReportPoints)
            {
                // The variable names are swapped: this holds the response difference, and the next
                // holds the time difference. The quotient is still response over time.
                var time = reportPoints.BindingLate.RelativeResponse - reportPoints.BindingEarly.RelativeResponse;
                var response = reportPoints.BindingLate.Time - reportPoints.BindingEarly.Time;
                // Divide returns null when it cannot divide; one such curve makes the whole
                // feature null rather than being skipped.
                var relativeReferenceSlope = MathProvider.Divide(time, response);
                if (relativeReferenceSlope == null)
                {
                    return null;
                }
                relativeReferenceSlopes.Add(relativeReferenceSlope.Value);
            }

            // Max throws InvalidOperationException on an empty list, so a series with no included
            // curves yields null here.
            return relativeReferenceSlopes.Count == 0 ? (double?)null : relativeReferenceSlopes.Max();
        }
    }
}
