/*
 * Turns concentration units into display text for one run or for several runs. The provider class
 * asks the unit provider for one run's unit and formats it. The extensions repeat that over many
 * runs and collapse the results into a single label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public sealed class ConcentrationUnitDisplayNameProvider : IConcentrationUnitDisplayNameProvider
    {
        private readonly IConcentrationUnitProvider _concentrationUnitProvider;

        public ConcentrationUnitDisplayNameProvider(IConcentrationUnitProvider concentrationUnitProvider)
        {
            _concentrationUnitProvider = concentrationUnitProvider;
        }

        public string GetConcentrationUnitDisplayName(Guid runId, InjectionDataModelType injectionType)
        {
            return _concentrationUnitProvider.GetConcentrationUnit(runId, injectionType).ToStringForDisplay();
        }
    }

    public static class ConcentrationUnitDisplayNameProviderExtensions
    {
        /// <summary>
        /// With no runs the result is an empty string. If every run yields the same text, that text
        /// is returned; otherwise the result is "Varying". Example: nM, nM gives nM, while nM, mM
        /// gives Varying.
        /// </summary>
        public static string GetConcentrationUnitDisplayName(this IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider, IEnumerable<Guid> runIds, InjectionDataModelType injectionType)
        {
            var unitNames = runIds
                .Select(r => concentrationUnitDisplayNameProvider.GetConcentrationUnitDisplayName(r, injectionType))
                .ToList();

            if (!unitNames.Any())
            {
                return string.Empty;
            }

            var firstUnit = unitNames[0];
            // The comparison is ordinal and case-sensitive, so "nM" and "NM" count as different
            // units.
            if (!unitNames.All(u => string.Equals(firstUnit, u, StringComparison.Ordinal)))
            {
                return "Varying";
            }

            return firstUnit;
        }

        public static string GetConcentrationUnitDisplayName(this IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider, IEnumerable<ICurveModel> curves, InjectionDataModelType injectionType)
        {
            // Run ids are deduplicated first, so each run is queried only once when several curves
            // share a run.
            return concentrationUnitDisplayNameProvider.GetConcentrationUnitDisplayName(curves.Select(c => c.CurveOrigin.RunId).Distinct().ToList(), injectionType);
        }
    }
}
