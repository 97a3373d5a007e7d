using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Counts number of points which have concentration lower than KD divided by the total number of concentrations. Equals ratio of C values below KD.
    /// Ranking: -
    /// Layer: 4
    /// </summary>
    internal sealed class PointsBelowKDByPointsTotal : Interfaces.IFeature
    {
        public const string NameConst = "Points below KD / Points total";

        public string Name => NameConst;

        /// <summary>
        /// Calculates [number of points which have concentration lower than KD] / [total number of concentrations].
        /// </summary>
        /// <param name="seriesData">Series model.</param>
        /// <param name="fitData">Fit model.</param>
        /// <returns></returns>
        public static double? Calculate(SeriesDataModel seriesData, FitDataModel fitData)
        {
            // Without a dissociation constant there is nothing to compare against, so the feature
            // is undefined rather than zero.
            if (fitData.KD == null)
            {
                return null;
            }

            var curves = seriesData.IncludedCurves;
            // Guards the division below; with no included curves pointsTotal would be zero.
            if (!curves.Any())
            {
                return null;
            }

            var concentrations = curves.Select(c => c.ConcentrationInMolar).ToList();
            var pointsAreBelowKD =
                concentrations.Count(c => c < fitData.KD!.GetValueOrDefault() && fitData.KD != null);
            int pointsTotal = concentrations.Count;
            // Cast before dividing to avoid integer division; e.g. 2 of 5 curves below KD gives
            // 0.4.
            return (double)pointsAreBelowKD / pointsTotal;
        }
    }
}
