/*
 * Data-contract holder for a plot's selected data label source, declared as the general
 * CurveSourceEntity. The KnownType list names the nine source classes that value may hold. A
 * subclass missing from it cannot be serialized by DataContractSerializer.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(SubtractionCurvePointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    public class DataLabelsEntity
    {
        /// <summary>
        /// This class shares its name with the kinetics/affinity settings one but is typed to
        /// CurveSourceEntity rather than ResultColumnEntity; only the namespace tells them apart.
        /// </summary>
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
