/*
 * One sort key of a table: the column source to sort by, and whether the order is inverted. Source
 * is declared as the abstract CurveSourceEntity, so DataContractSerializer can only read or write
 * it when its runtime type appears in this class's KnownType list. That list is kept separately
 * from the one on ColumnsEntity, so a new source type must be added to each list that should
 * accept it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table
{
using System.Runtime.Serialization;

    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(PlaResultColumnEntity))]
    [KnownType(typeof(PlaSettingsColumnEntity))]
    [KnownType(typeof(Ec50SettingColumnEntity))]
    [KnownType(typeof(Ec50ResultColumnEntity))]
    public class SortOrderEntity
    {
        [DataMember]
        public bool Inverted { get; set; }
        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }
}
