#nullable enable

using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

/// <summary>
/// Creates the user-defined variables that are the same for all injections of the same injection type and injection type index.
/// </summary>
/// <remarks>
/// <para>
/// By default, only one set of user-defined variables per injection is created. For example, if there are 3 injections of type sample, the 
/// user-defined variables are only created for the first injection. This is because users may have limited resources. For example, if there
/// are 4 user-defined variables using LocalConcentration data and there are 3 injections, CurveJudge would need to process 12 times.
/// By only creating user-defined variables for the first injection, CurveJudge only needs to process 4 times.
/// </para>
/// <para>
/// However, when this option is turned on, same user-defined variables are also created for all injections of the same type and index. For  
/// example, if there are 3 injections of type sample, each injection would get its own set of user-defined variables.
/// </para>
/// </remarks>
public sealed class UserDefinedVariableSameForAllFactory : IUserDefinedVariableSameForAllFactory
{
    /// <summary>
    /// Collects the injections first, then fills in missing variables, so every key found in any
    /// injection of a type and index ends up on all of them.
    /// </summary>
    public void CreateSameUserDefinedVariablesForAllInjectionsOfSameTypeAndIndex(DataModelFactoryCycleDataProvider cycleDataProvider)
    {
        CreateEmptyUserDefinedVariables(GetInjectDataOfInterest(cycleDataProvider));
    }

    private static IEnumerable<InjectDataOfInterest> GetInjectDataOfInterest(
        DataModelFactoryCycleDataProvider cycleDataProvider)
    {
        // We use ConcurrentBag so that it is easier for both adding and reading concurrently.
        var bag = new ConcurrentBag<InjectDataOfInterest>();

        // Cycles are processed in parallel, which is why results go into a ConcurrentBag instead
        // of a list.
        Parallel.ForEach(cycleDataProvider.CycleNumbers, cycleNumber =>
        {
            var injectionIndexConverters = cycleDataProvider.GetFlowChannelMap(cycleNumber);

            foreach (var curve in cycleDataProvider.GetCurveEntities(cycleNumber))
            {
                // A curve without a spot is looked up under flow channel 0.
                var injectionIndexConverter = injectionIndexConverters[curve.Spot?.FlowChannel ?? 0];

                foreach (var injectionsByTypeAndIndex in curve.InjectDataCollection.GroupBy(i => (i.InjectType, i.Index)))
                {
                    (var injectionType, var injectionTypeIndex) = injectionsByTypeAndIndex.Key;
                    // The key used for later grouping is the GUI index from the flow channel map,
                    // not the raw index, so injections from different flow channels can share one
                    // group.
                    var injectionTypeIndexForGui = injectionIndexConverter.GetInjectionTypeIndex(
                        injectionType.MapByNameFast<InjectionDataModelType>(),
                        injectionTypeIndex);

                    // Only one injection per type and index is picked, ordered by start time; the
                    // position comes from InjectionModelFactory for that injection type.
                    var injectData = injectionsByTypeAndIndex
                        .OrderBy(i => i.StartTime)
                        .ElementAtOrDefault(InjectionModelFactory.GetInjectDataIndexForUserDefinedVariables(injectionType));

                    // A group with fewer injections than that position yields null and contributes
                    // nothing.
                    if (injectData is null)
                    {
                        continue;
                    }

                    bag.Add(new InjectDataOfInterest(injectionType, injectionTypeIndexForGui, injectData.InjectMetaDataCollection));
                }
            }
        });

        // The bag's enumeration order is not defined; nothing after this depends on order.
        return bag;
    }

    private static void CreateEmptyUserDefinedVariables(IEnumerable<InjectDataOfInterest> injectDataOfInterestEnumerator)
    {
        // Each group owns distinct metadata collections, so groups can be filled in parallel, but
        // within a group the adds are sequential.
        Parallel.ForEach(
            injectDataOfInterestEnumerator.GroupBy(i => (i.InjectType, i.InjectTypeIndex)),
            injectDataOfInterestGroup =>
            {
                foreach (var injectMetaData in injectDataOfInterestGroup.SelectMany(s => s.InjectMetaDataCollection).GroupBy(i => i.Key))
                {
                    // The check uses the key set captured when the struct was created, so keys
                    // added here are not seen by it; each key is handled once per group, so no
                    // duplicate is added.
                    foreach (var injectDataOfInterest in injectDataOfInterestGroup.Where(i => !i.ContainsKey(injectMetaData.Key)))
                    {
                        // A new variable is locked if any existing one with this key is locked,
                        // and is Text only when every existing one is Text; any mix falls back to
                        // Numeric.
                        injectDataOfInterest.InjectMetaDataCollection.Add(new InjectMetaData
                        {
                            Key = injectMetaData.Key,
                            ValueLocked = injectMetaData.Any(i => i.ValueLocked),
                            ValueType = injectMetaData.All(i => i.ValueType == InjectMetaData.InjectMetadataTypes.String) ?
                                InjectMetaData.InjectMetadataTypes.String : InjectMetaData.InjectMetadataTypes.Number
                        });
                    }
                }
            });
    }

    /// <summary>
    /// Being a struct, copies share the same collection reference, so adds through any copy reach
    /// the underlying injection metadata.
    /// </summary>
    private readonly struct InjectDataOfInterest(InjectionType injectType, int injectTypeIndex, ICollection<InjectMetaData> injectMetaDataCollection)
    {
        /// <summary>
        /// Keys are compared ordinally, so keys differing only by case count as different
        /// variables.
        /// </summary>
        private readonly HashSet<string> _keys = injectMetaDataCollection.Select(i => i.Key).ToHashSet(StringComparer.Ordinal);

        public InjectionType InjectType { get; } = injectType;
        public int InjectTypeIndex { get; } = injectTypeIndex;
        public ICollection<InjectMetaData> InjectMetaDataCollection { get; } = injectMetaDataCollection;

        public bool ContainsKey(string key) => _keys.Contains(key);
    }
}
