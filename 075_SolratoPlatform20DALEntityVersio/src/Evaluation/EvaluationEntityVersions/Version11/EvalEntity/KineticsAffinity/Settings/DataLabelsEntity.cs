/*
 * Data contract naming the result column that supplies the data labels. SelectedDataLabelSource is
 * typed as the abstract ResultColumnEntity, so the KnownType attributes list the concrete column
 * classes the serializer may meet there.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class DataLabelsEntity
    {
        [DataMember]
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
