/*
 * Renumbers injection data indexes within each injection type into a dense, zero-based position.
 * The maps are built either from a list of inject data or, per flow channel, from the curves'
 * inject data. Lookups then turn a raw data index into its rank among that type's distinct
 * indexes.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using EnumConverter =
    Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class InjectionIndexConverter
    {
        private readonly Dictionary<InjectionDataModelType, Dictionary<int, int>> _injectionTypeMap;

        private InjectionIndexConverter(Dictionary<InjectionDataModelType, Dictionary<int, int>> injectionTypeMap)
        {
            _injectionTypeMap = injectionTypeMap;
        }

        /// <summary>
        /// Groups by inject type directly, with no name-based enum mapping as in
        /// CreateInjectionTypeMap.
        /// </summary>
        internal InjectionIndexConverter(IEnumerable<InjectDataDataModel> injectDatas)
        {
            _injectionTypeMap = injectDatas.GroupBy(d => d.InjectType, d => d.Index)
                .ToDictionary(g => g.Key, CreateInjectionDataIndexMap);
        }
        /// <summary>
        /// Throws KeyNotFoundException if the type or the raw index was not in the data the map was
        /// built from.
        /// </summary>
        internal int GetInjectionTypeIndex(InjectionDataModelType injectionType, int injectionDataIndex)
        {
            return _injectionTypeMap[injectionType][injectionDataIndex];
        }

        /// <summary>
        /// Builds one converter per flow channel by grouping the curves on their spot's flow
        /// channel.
        /// </summary>
        internal static Dictionary<short, InjectionIndexConverter> CreateFlowChannelMap(
            IEnumerable<Curve> curves)
        {
            return curves.GroupBy(c => c.Spot.FlowChannel)
                .ToDictionary(g => g.Key, g => new InjectionIndexConverter(CreateInjectionTypeMap(g)));
        }

        private static Dictionary<InjectionDataModelType, Dictionary<int, int>> CreateInjectionTypeMap(
            IEnumerable<Curve> curves)
        {
            // Pools the inject data of all curves in the channel; the type keys are mapped to
            // InjectionDataModelType by name.
            return curves.SelectMany(c => c.InjectDataCollection)
                .GroupBy(d => d.InjectType, d => d.Index)
                .ToDictionary(g => EnumConverter.MapByNameFast<InjectionDataModelType>(g.Key),
                    CreateInjectionDataIndexMap);
        }

        /// <summary>
        /// Duplicates collapse and the sorted order gives the position; for example raw indexes 7,
        /// 3, 7, 9 become 3→0, 7→1, 9→2.
        /// </summary>
        private static Dictionary<int, int> CreateInjectionDataIndexMap(IEnumerable<int> injectionDataIndexes)
        {
            return injectionDataIndexes.Distinct().OrderBy(i => i).Select((dataIndex, typeIndex) =>
                    new {dataIndex, typeIndex})
                .ToDictionary(p => p.dataIndex, p => p.typeIndex);
        }
    }
}
