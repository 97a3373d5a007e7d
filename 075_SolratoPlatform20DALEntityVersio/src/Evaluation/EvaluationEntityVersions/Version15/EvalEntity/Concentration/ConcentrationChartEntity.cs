/*
 * Holds the settings, caption and data label source of one concentration chart as a data contract,
 * so only DataMember properties are serialized. SelectedDataLabelSource is declared as the base
 * CurveSourceEntity. The KnownType attributes list the four table sources and
 * ConcentrationColumnSourceEntity so that DataContractSerializer can write and read those subtypes
 * there.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;

    [DataContract]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    public class ConcentrationChartEntity
    {
        [DataMember]
        public ChartSettingsEntity Settings { get; set; }

        [DataMember]
        public ChartCaptionEntity Caption { get; set; }

        /// <summary>
        /// The serializer rejects a CurveSourceEntity subtype stored here that is missing from the
        /// KnownType list.
        /// </summary>
        [DataMember]
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
