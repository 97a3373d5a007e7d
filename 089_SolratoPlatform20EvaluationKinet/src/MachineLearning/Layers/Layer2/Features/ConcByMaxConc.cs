/*
 * Scales a curve's molar concentration by the largest concentration among the series curves. The
 * series curves are the included curves plus those that are globally included but locally
 * excluded. It returns null when that combined set is empty.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class ConcByMaxConc : IFeature
    {
#region constants

        public const string NameConst = "Concentration / Max concentration";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(DataModels.SeriesDataModel seriesData, DataModels.CurveDataModel curveData)
        {
            // Locally excluded curves are added so they still count toward the maximum.
            DataModels.CurveDataModel[] includedCurves = seriesData.IncludedCurves
                .Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .ToArray();

            double[] concentrations = includedCurves.Select(s => s.ConcentrationInMolar).ToArray();

            // Without this guard, Max would throw on an empty array.
            if (!concentrations.Any())
                return null;

            double maxConcentration = concentrations.Max();
            // 1e-6 M over a maximum of 4e-6 M gives 0.25. The curve itself need not be in the set,
            // so the value can exceed 1.
            return curveData.ConcentrationInMolar / maxConcentration;
        }
    }
}
