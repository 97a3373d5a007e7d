/*
 * Selects the curve source whose values label the data points of a plot. SelectedDataLabelSource
 * is its only data member and is declared as CurveSourceEntity. The KnownType list therefore names
 * the eight types a data-contract serializer accepts there, including CurrentXValueSourceEntity
 * and SubtractedCurvesPointSourceEntity, which carry no members of their own and differ only by
 * type.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurvePointSource;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot 
{
    [DataContract]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    public class DataLabelsEntity
    {
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
