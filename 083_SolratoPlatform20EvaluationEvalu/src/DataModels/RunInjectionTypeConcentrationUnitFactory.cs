/*
 * Turns the injection data of each cycle's curves into per-run records that pair an injection type
 * with a concentration unit, and merges older and newer lists of such records. Injections whose
 * type is in the supported list are grouped by Index within each curve and sorted by start time.
 * Each group then yields at most one unit through CreateUnits, which converts the enums to their
 * data-model forms in CreateUnit. Concat collapses records that share a run and injection type,
 * and sorts the result by run number and then by position in the supported list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class RunInjectionTypeConcentrationUnitFactory
    {
        /// <summary>
        /// Serves two purposes: it filters which injection types produce a unit, and its order sets
        /// the sort order of the types within a run in Concat.
        /// </summary>
        private static readonly List<InjectionType> InjectionTypesWithConcentrationUnit = new List<InjectionType>
        {
            InjectionType.Flow,
            InjectionType.SpotConcentrations,
            InjectionType.MultiCycle,
            InjectionType.SaltConcentrationCycle,
            InjectionType.LocalSpot,
            InjectionType.WholeSpot,
            InjectionType.ExponentialConcentrations,
            InjectionType.Dilution,
        };

        /// <summary>
        /// Every unit carries the given runId and runNumber. The same type can come out many times,
        /// once per curve and index group, because no deduplication happens here.
        /// </summary>
        public static IEnumerable<RunInjectionTypeConcentrationUnit> CreateRunInjectionTypeConcentrationUnits(
            Guid runId,
            int runNumber,
            IEnumerable<Cycle> cycles)
            => cycles
                .SelectMany(cycle => cycle.Curves, (cycle, curve) => new { cycle, curve })
                .SelectMany(a => a.curve.InjectDataCollection
                    .Where(inj => InjectionTypesWithConcentrationUnit.Contains(inj.InjectType))
                    .GroupBy(inj => inj.Index),
                    (a, injectDataGroup) => new
                    {
                        a,
                        injectDataGroup
                    })
                .SelectMany(a =>
                {
                    // Sorting by start time means the earliest injection decides the group's type.
                    // For the cycle types, it also means index 1 is the second injection in time.
                    List<InjectData> injectDataList = a.injectDataGroup.OrderBy(i => i.StartTime).ToList();
                    return CreateUnits(
                        runId,
                        runNumber,
                        injectDataList);
                },
                    (a, unit) => unit);

        /// <summary>
        /// Yields zero or one unit. Groups from GroupBy are never empty, so reading index 0 is
        /// safe.
        /// </summary>
        private static IEnumerable<RunInjectionTypeConcentrationUnit> CreateUnits(
            Guid runId,
            int runNumber,
            IReadOnlyList<InjectData> injectDataList)
        {
            InjectData first = injectDataList[0];
            switch (first.InjectType)
            {
                // For MultiCycle and SaltConcentrationCycle, the unit comes from the second
                // injection. A group with a single injection yields nothing, while a group of
                // three uses the unit of the middle-by-time entry.
                case InjectionType.MultiCycle:
                    if (injectDataList.Count > 1)
                    {
                        yield return CreateUnit(runId, runNumber, InjectionType.MultiCycle, injectDataList[1].ConcentrationUnit);
                    }
                    break;
                case InjectionType.SaltConcentrationCycle:
                    if (injectDataList.Count > 1)
                    {
                        yield return CreateUnit(runId, runNumber, InjectionType.SaltConcentrationCycle, injectDataList[1].ConcentrationUnit);
                    }
                    break;
                // Every other supported type takes the unit of its earliest injection.
                default:
                    yield return CreateUnit(runId, runNumber, first.InjectType, first.ConcentrationUnit);
                    break;
            }
        }

        /// <summary>
        /// Both enums are mapped to their data-model counterparts by member name.
        /// </summary>
        private static RunInjectionTypeConcentrationUnit CreateUnit(
            Guid runId,
            int runNumber,
            InjectionType injectionType,
            ConcentrationUnitType concentrationUnit)
            => new RunInjectionTypeConcentrationUnit(
                    runId,
                    runNumber,
                    EnumConverter.MapByNameFast<InjectionDataModelType>(injectionType),
                    EnumConverter.MapByNameFast<ConcentrationUnitDataModelType>(concentrationUnit));

        /// <summary>
        /// Concatenate and deduplicate old and new units.
        /// Group by RunID and InjectionDataModelType and take the first item.
        /// When the concentrationUnit's within a pair are different, take None as concentrationUnit.
        /// </summary>
        public static IEnumerable<RunInjectionTypeConcentrationUnit> Concat(
            IEnumerable<RunInjectionTypeConcentrationUnit> oldUnits,
            IEnumerable<RunInjectionTypeConcentrationUnit> newUnits)
            => oldUnits
                .Concat(newUnits)
                .Distinct()
                .GroupBy(u => new { u.RunId, u.InjectionType })
                .Select(g => g.ToList())
                .Select(l => l.Count == 1
                    ? l[0]
                    : l[0].WithConcentrationUnit(ConcentrationUnitDataModelType.None))
                .OrderBy(l => l.RunNumber)
                .ThenBy(l => InjectionTypesWithConcentrationUnit.IndexOf(EnumConverter.MapByNameFast<InjectionType>(l.InjectionType)))
                .ToList();
    }
}
