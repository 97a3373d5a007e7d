using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Converts concentrations to molar. Mass units (per volume) need the molecular weight in g/mol;
    /// without a positive weight, or for units that are no concentration, there is no molar value.
    /// </summary>
    public static class ConcentrationUnitConverter
    {
        public static double? ConvertToMolar(double? concentration, ConcentrationUnitDataModelType unit, double? molecularWeight)
        {
            if (!concentration.HasValue)
            {
                return null;
            }

            switch (unit)
            {
                case ConcentrationUnitDataModelType.M: return concentration;
                case ConcentrationUnitDataModelType.mM: return concentration * 1e-3;
                case ConcentrationUnitDataModelType.uM: return concentration * 1e-6;
                case ConcentrationUnitDataModelType.nM: return concentration * 1e-9;
                case ConcentrationUnitDataModelType.pM: return concentration * 1e-12;
            }

            var gramsPerLiter = GramsPerLiter(unit);
            if (!gramsPerLiter.HasValue || !(molecularWeight > 0))
            {
                return null;
            }

            return concentration * gramsPerLiter / molecularWeight;
        }

        /// <summary>
        /// One value per concentration, NaN where there is no molar value, so indices stay aligned.
        /// </summary>
        public static IEnumerable<double> ConvertToMolar(IEnumerable<float?> concentrations, ConcentrationUnitDataModelType unit, double? molecularWeight)
        {
            return concentrations.Select(c => ConvertToMolar(c, unit, molecularWeight) ?? double.NaN);
        }

        private static double? GramsPerLiter(ConcentrationUnitDataModelType unit)
        {
            switch (unit)
            {
                case ConcentrationUnitDataModelType.g_per_l:
                case ConcentrationUnitDataModelType.mg_per_ml: return 1;
                case ConcentrationUnitDataModelType.ug_per_ml: return 1e-3;
                case ConcentrationUnitDataModelType.ng_per_ml: return 1e-6;
                case ConcentrationUnitDataModelType.pg_per_ml: return 1e-9;
                default: return null;
            }
        }
    }
}
