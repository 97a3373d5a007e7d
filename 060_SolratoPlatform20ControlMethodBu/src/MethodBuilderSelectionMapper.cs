/*
 * Translates selections in both directions between hotel positions and the cycle identifiers of
 * the method's assay steps, by scanning each step's cycle runs and the hotel positions held in
 * their command channels. A cycle maps to every non-null hotel position found in its channels. A
 * position maps to every cycle whose channels reference it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// Sync mapping between the two types does not exist.
    /// Two distinct types of hotelpositions can be created in the same well,
    /// while two distinct types of cycleIds can be created for the same hotelposition.
    /// </summary>
    public sealed class MethodBuilderSelectionMapper : ISelectionMapper<HotelPosition, CycleIdentifier>
    {
        public MethodBuilderSelectionMapper(Platform20.Common.MethodBuilderModel.Models.Method method)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
        }

        private Platform20.Common.MethodBuilderModel.Models.Method Method { get; }

        public IEnumerable<CycleIdentifier> Map(IEnumerable<HotelPosition> selection)
        {
            // The set makes each channel lookup cheap; a cycle matches if any of its channel
            // positions is selected, e.g. one position used by cycle 1 of step A and cycle 3 of
            // step B yields (A,1) and (B,3).
            var selectedPositions = selection.ToHashSet();
            // The result is deduplicated and materialized by ToList, so later edits to the method
            // do not change it.
            return Method.AssaySteps.SelectMany(step =>
            {
                return step.CycleRunCollection
                    .Where(ci => ci.CycleDataRow.TotalCommandCycleDataList()
                                    .SelectMany(c => c.PositionRows)
                                    .SelectMany(pr => pr.Channels)
                                    .Select(ch => ch?.SolutionPosition?.HotelPosition)
                                    .Where(pos => pos != null)
                                    .Any(selectedPositions.Contains))
                    .Select(ci => new CycleIdentifier(step.TransientUniqueId, ci.InstanceId));
            }).Distinct().ToList();
        }

        public IEnumerable<HotelPosition> Map(IEnumerable<CycleIdentifier> selection)
        {
            // Groups selected identifiers by step id into sets of cycle ids, e.g.
            // (A,1),(A,2),(B,5) becomes A→{1,2} and B→{5}; grouping first keeps the dictionary
            // keys unique.
            var selectedCycleIds = selection.GroupBy(s => s.AssayStepId).ToDictionary(s => s.Key, s => s.Select(k => k.CycleId).ToHashSet());

            // With nothing selected, the step scan is skipped.
            if (selectedCycleIds.Count == 0)
            {
                return Enumerable.Empty<HotelPosition>();
            }

            // This result is neither deduplicated nor materialized: it is evaluated against the
            // method when enumerated, and a position referenced by several channels appears once
            // per channel.
            return Method.AssaySteps
                .Where(step =>
                {
                    return selectedCycleIds.ContainsKey(step.TransientUniqueId);
                })
                .SelectMany(step =>
                {
                    return step.CycleRunCollection.Where(ci =>
                    {
                        return selectedCycleIds[step.TransientUniqueId].Contains(ci.InstanceId);
                    });
                })
                .SelectMany(ci =>
                {
                    return ci.CycleDataRow.TotalCommandCycleDataList();
                })
                .SelectMany(c => c.PositionRows)
                .SelectMany(pr => pr.Channels)
                .Select(ch => ch?.SolutionPosition?.HotelPosition).Where(ch => ch != null)
                ;
        }
    }
}
