/*
 * Reworks an injection map for epitope binning on a copied dictionary and variable list, so the
 * incoming map is left as it is. Capture (ToBind) injections seen only in reference sensorgrams
 * are dropped first, so the next step does not count them. That step compares the flow cells used
 * by each remaining capture injection. If those sets differ, all capture entries are replaced by
 * one constant entry.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal sealed class EpitopeBinningInjectionMapPostProcessor : IInjectionMapPostProcessor
    {
        public static IInjectionMapPostProcessor Default => new EpitopeBinningInjectionMapPostProcessor();

        private EpitopeBinningInjectionMapPostProcessor()
        {
        }

        public InjectionMap PostProcess(IReadOnlyCollection<IVariables> variables, InjectionMap injectionMap)
        {
            var innerMap = injectionMap.InnerMap.ToDictionary(p => p.Key, p => p.Value);
            var innerVariables = variables.ToList();

            RemoveCaptureInjectedOnlyInReferenceFlowCells(innerMap, innerVariables);
            MergeCaptureInMultipleFlowCells(innerMap, innerVariables);

            return new InjectionMap(innerMap);
        }

        private static void RemoveCaptureInjectedOnlyInReferenceFlowCells(
            IDictionary<InjectionKey, ConstantOrVariable> innerMap,
            List<IVariables> innerVariables)
        {
            var captureCyclesToRemove = innerVariables
                .Where(v => v.InjectionKey.VariablesType == VariablesType.ToBind)
                .GroupBy(v => v.InjectionKey.Index)
                .Where(g => g.All(v => v.StepKey.SensorgramType == SensorgramType.Reference))
                .Select(g => g.Key)
                .ToList()
                .Select(index => new InjectionKey(VariablesType.ToBind, index));

            foreach (var injectionKey in captureCyclesToRemove)
            {
                innerMap.Remove(injectionKey);
                innerVariables.RemoveAll(v => Equals(v.InjectionKey, injectionKey));
            }
        }

        private static void MergeCaptureInMultipleFlowCells(
            IDictionary<InjectionKey, ConstantOrVariable> innerMap,
            List<IVariables> innerVariables)
        {
            var flowCellsPerInjectionKey =
                innerVariables
                    .Where(m => m.InjectionKey.VariablesType == VariablesType.ToBind)
                    .GroupBy(v => v.InjectionKey, v => v.StepKey.FlowCell)
                    .Select(g => new HashSet<FlowCellModel>(g))
                    .ToList();

            // Example: capture key 1 on flow cells 1 and 2 and key 2 only on flow cell 1 give
            // unequal sets, so they merge; equal sets, one key or none return early.
            if (AllSetsEqual(flowCellsPerInjectionKey))
            {
                return;
            }
            
            var captureCyclesToRemove =
                innerMap
                    .ToList()
                    .Where(p => p.Key.VariablesType == VariablesType.ToBind)
                    .Select(c => c.Key);

            foreach (var injectionKey in captureCyclesToRemove)
            {
                innerMap.Remove(injectionKey);
                innerVariables.RemoveAll(v => Equals(v.InjectionKey, injectionKey));
            }

            // One ToBind entry with index -1, marked all constant, replaces the removed captures.
            // Add cannot collide here, because every ToBind key was removed just above.
            innerMap.Add(new InjectionKey(VariablesType.ToBind, -1), ConstantOrVariable.AllConstant);
        }

        private static bool AllSetsEqual<T>(IReadOnlyList<HashSet<T>> allSets)
        {
            if (allSets.Count < 2)
            {
                return true;
            }

            var firstSet = allSets[0];
            return allSets.Skip(1).All(s => s.SetEquals(firstSet));
        }
    }
}
