/*
 * Stores one constant-Rmax record per fitting model identifier in the list passed to the
 * constructor, which it changes in place, and reads or updates records by that identifier, matched
 * ordinally and case-sensitively with the first match winning. CheckIsConstantRmaxFitModel stands
 * apart: it compares the identifier against two fixed names ignoring case and does not touch the
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public static class ConstantRmaxModel
    {
        public static ConstantRmaxEntity CreateDefaultEntity(string fittingModelIdentifier)
        {
            // New records start at 100 for both the response-unit and Dalton values and stay not
            // applied until SetValues runs on them.
            return new ConstantRmaxEntity
            {
                FittingModelIdentifier = fittingModelIdentifier,
                ConstantRmaxResponseUnit = 100d,
                ConstantRmaxDalton = 100d,
                IsApplied = false
            };
        }
    }

    public class ConstantRmaxModelHandler
    {
        private List<ConstantRmaxEntity> Entity { get; }

        public ConstantRmaxModelHandler(List<ConstantRmaxEntity> entity)
        {
            Entity = entity ?? throw new System.ArgumentNullException(nameof(entity));
        }

        /// <summary>
        /// Reading this value adds a default record when none exists, so a plain query can grow the
        /// list.
        /// </summary>
        public double GetConstantRmaxResponseUnit(string fittingModelIdentifier)
        {
            return GetOrCreateConstantRmax(fittingModelIdentifier).ConstantRmaxResponseUnit;
        }

        public double GetConstantRmaxDalton(string fittingModelIdentifier)
        {
            return GetOrCreateConstantRmax(fittingModelIdentifier).ConstantRmaxDalton;
        }

        public bool GetConstantRmaxIsApplied(string fittingModelIdentifier)
        {
            // Unlike the value getters, this does not create a record; a missing one reports
            // false.
            return GetConstantRmax(fittingModelIdentifier)?.IsApplied ?? false;
        }

        public void SetValues(string fittingModelIdentifier, double constantRmaxResponseUnit, double constantRmaxDalton)
        {
            var constantRmax = GetOrCreateConstantRmax(fittingModelIdentifier);
            constantRmax.ConstantRmaxResponseUnit = constantRmaxResponseUnit;
            constantRmax.ConstantRmaxDalton = constantRmaxDalton;
            // Storing values always marks the record applied, even when they equal the defaults.
            constantRmax.IsApplied = true;
        }

        private ConstantRmaxEntity GetConstantRmax(string fittingModelIdentifier)
        {
            return Entity.FirstOrDefault(c => string.Equals(c.FittingModelIdentifier, fittingModelIdentifier, System.StringComparison.Ordinal));
        }

        private ConstantRmaxEntity GetOrCreateConstantRmax(string fittingModelIdentifier)
        {
            var constantRmax = GetConstantRmax(fittingModelIdentifier);
            if (constantRmax != null)
            {
                return constantRmax;
            }

            var newConstantRmax = ConstantRmaxModel.CreateDefaultEntity(fittingModelIdentifier);
            Entity.Add(newConstantRmax);
            return newConstantRmax;
        }

        public static bool CheckIsConstantRmaxFitModel(string identifier)
        {
            return (string.Equals(identifier, "SteadyStateFixedRmax", System.StringComparison.OrdinalIgnoreCase) ||
                string.Equals(identifier, "SteadyStateFixedRmaxMulti", System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
