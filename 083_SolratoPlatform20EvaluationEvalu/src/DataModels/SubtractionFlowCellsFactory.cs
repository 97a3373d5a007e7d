/*
 * Lists flow cells for reference subtraction: single active and reference cells, plus pairs that
 * subtract a lower-numbered reference cell from an active cell. Two strategies decide which lower
 * reference cells get paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModelsModels = Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class SubtractionFlowCellsFactory
    {
        /// <summary>
        /// Creates a list of all flow cells containing active and reference flow cells and subtracted flow cells based on the sent <paramref name="referenceSubtractionStrategy"/>.
        /// </summary>
        public static IEnumerable<FlowCellModel> CreateAllFlowCells(
            ReferenceSubtractionStrategy referenceSubtractionStrategy, 
            IReadOnlyCollection<short> activeFlowCells,
            IReadOnlyCollection<short> referenceFlowCells)
            => referenceFlowCells
                .Concat(activeFlowCells)
                .Select(FlowCellModel.CreateSingle)
                .Concat(CreateSubtractedFlowCells(referenceSubtractionStrategy, activeFlowCells, referenceFlowCells))
                .Distinct()
                .OrderBy(f => f)
                .ToList();

        /// <summary>
        /// Creates a list of flow cells being computed from reference subtraction based on the sent <paramref name="referenceSubtractionStrategy"/>.
        /// </summary>
        public static IEnumerable<FlowCellModel> CreateSubtractedFlowCells(
            ReferenceSubtractionStrategy referenceSubtractionStrategy,
            IReadOnlyCollection<short> activeFlowCells, 
            IReadOnlyCollection<short> referenceFlowCells)
        {
            // NearestConsecutivePreceding pairs only the unbroken run of reference cells directly
            // below each active cell. Any other strategy pairs every lower reference cell.
            var isNearestStrategy = referenceSubtractionStrategy == ReferenceSubtractionStrategy.NearestConsecutivePreceding;

            // Active cells are deduplicated and taken in ascending order. Their pairs then come
            // out in descending order of reference cell.
            foreach (var activeFlowCell in activeFlowCells.Distinct().OrderBy(f => f))
            {
                short? nearestReferenceFlowCell = null;
                // The scan walks downward from the cell just below the active one and stops before
                // 0.
                for (short flowCell = (short) (activeFlowCell - 1); flowCell > 0; flowCell--)
                {
                    // Other active cells are skipped under both strategies.
                    if (activeFlowCells.Contains(flowCell)) continue;

                    // A cell that is neither active nor a reference ends the scan for the nearest
                    // strategy and is skipped otherwise. For example, with active {4} and
                    // reference {1,2}, cell 3 stops the nearest strategy, which yields nothing,
                    // while the other strategy yields 4-2 and 4-1.
                    if (!referenceFlowCells.Contains(flowCell))
                    {
                        if (isNearestStrategy)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    
                    // This stops the chain when a skipped active cell sits between references.
                    // With active {2,4} and reference {1,3}, active cell 4 pairs with 3, then cell
                    // 1 is 2 below the last match, so it is not paired.
                    if (isNearestStrategy && nearestReferenceFlowCell is short nearest && nearest - flowCell > 1)
                    {
                        break;
                    }

                    yield return FlowCellModel.CreateSubtracted(activeFlowCell, flowCell);

                    // The last yielded reference cell is remembered so the gap check can compare
                    // the next candidate against it.
                    nearestReferenceFlowCell = flowCell;
                }
            }
        }
    }
}
