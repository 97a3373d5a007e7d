/*
 * Chart state for the concentration view, serializable both as a binary-serializable type and as a
 * data contract. It holds the chart settings, the caption and the curve source chosen for data
 * labels.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
    /// <summary>
    /// SelectedDataLabelSource is declared as CurveSourceEntity, so DataContractSerializer accepts
    /// a derived instance there only if that type is listed here. ConcentrationColumnSourceEntity
    /// is one such subtype.
    /// </summary>
    [DataContract]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    [Serializable()]
    public class ConcentrationChartEntity
    {
		[DataMember]
		public ChartSettingsEntity Settings { get; set; }
		[DataMember]
        public ChartCaptionEntity Caption { get; set; }
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
