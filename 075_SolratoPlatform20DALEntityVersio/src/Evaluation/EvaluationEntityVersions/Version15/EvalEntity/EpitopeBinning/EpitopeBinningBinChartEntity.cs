/*
 * Persists the display state of the bin chart: layer visibility, selection toggling, antibody
 * ordering, legend placement and the metadata source chosen for it. As a data contract, only
 * members marked DataMember are written and read back. The KnownType list lets the serializer
 * restore whichever listed CurveSourceEntity subclass was stored in the metadata source.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// These twelve KnownType entries must cover every concrete CurveSourceEntity subclass that can
    /// be put into SelectedMetadataSource. The heat-map entity carries the same twelve, so a source
    /// type added to one list can be held by both charts only if it is added to the other too.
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
    public class EpitopeBinningBinChartEntity
    {
        [DataMember]
        public bool IsConnectionLayerVisible { get; set; }

        [DataMember]
        public bool IsTagLayerVisible { get; set; }

        [DataMember]
        public bool IsToggleSelection { get; set; }

        [DataMember]
        public BinChartAntibodyOrderDal AntibodyOrder { get; set; }

        /// <summary>
        /// Declared as the base type, so the stored object's runtime type is written with its data,
        /// and reading it back depends on that type being in the class-level KnownType list.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedMetadataSource { get; set; }

        [DataMember]
        public LegendPlacementLocationEnumDal LegendPlacementLocation { get; set; }
    }
}
