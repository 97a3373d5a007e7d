/*
 * Serializable settings for one concentration chart: the general chart settings, the caption
 * options and the curve source chosen for data labels.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    /// <summary>
    /// SelectedDataLabelSource is declared as the base CurveSourceEntity, so each concrete source
    /// type it may hold is listed as a known type. A source of any other type would fail to
    /// serialize through this contract.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    public class ConcentrationChartEntity
    {
        #region Settings
        [DataMember]
        public ChartSettingsEntity Settings { get; set; }
        #endregion Settings

        #region Caption
        [DataMember]
        public ChartCaptionEntity Caption { get; set; }
        #endregion Caption

        #region SelectedDataLabelSource
        [DataMember]
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
        #endregion SelectedDataLabelSource
    }
}
