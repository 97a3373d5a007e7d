/*
 * Persists the heat map's selection mirroring, selection toggling, sorting and filtering settings,
 * and the metadata column it displays. Only DataMember members are serialized. The KnownType list
 * lets the base-typed metadata column be restored as any of its listed subclasses.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// The list matches the bin chart's twelve entries. A CurveSourceEntity subclass missing here
    /// cannot be restored into SelectedMetadataSourceColumn.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.FormulaPointSourceEntity))]
    [KnownType(typeof(Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.CurrentXValueSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(Concentration.ConcentrationColumnSourceEntity))]
    [KnownType(typeof(EpitopeBinningColumnSourceEntity))]
    [KnownType(typeof(EpitopeBinningHeatMapColumnSourceEntity))]
    public class EpitopeBinningHeatMapEntity
    {
        [DataMember]
        public EpitopeBinningHeatMapSelectionMirroringSetting SelectionMirroringSetting { get; set; }

        [DataMember]
        public EpitopeBinningHeatMapSelectionToggleSetting SelectionToggleSetting { get; set; }

        [DataMember]
        public EpitopeBinningHeatMapSortingSetting SortingSetting { get; set; }

        [DataMember]
        public EpitopeBinningHeatMapFilteringSetting FilterSetting { get; set; }

        /// <summary>
        /// Typed as the base class, so the stored object's runtime subclass travels with the
        /// serialized data.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedMetadataSourceColumn { get; set; }
    }
}
