using System.Runtime.Serialization;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// An entity holding and persisting all meaningful settings for data labels in the loaded document
    /// </summary>
    [DataContract, KnownType(typeof(ParameterDefinitionColumnEntity)), KnownType(typeof(UValueColumnEntity)), KnownType(typeof(GeneralResultColumnEntity)), KnownType(typeof(QualityResultColumnEntity)), KnownType(typeof(InjectResultColumnEntity)), KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class DataLabelsEntity
    {
        /// <summary>
        /// The <see cref="ResultColumnEntity"/> that is used to source the data labels in the <see cref="Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity"/> of the <see cref="Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity"/>
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
