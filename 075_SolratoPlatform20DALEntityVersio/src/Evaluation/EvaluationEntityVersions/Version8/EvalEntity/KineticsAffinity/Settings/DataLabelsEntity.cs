using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    // WARNING the fields of following ENTITIES will be imported by DataTypeCompare.xml to
    // Solrato.Platform20.DAL.Entity.EvaluationEntity to automatically provide a list of all bindable values. So don't forget to update BindableValue.cs

    // This class is used in multiple contianers, therefore it is extracted 
    // into a class of its own
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class DataLabelsEntity
    {
        /// <summary>
        /// The declared type is abstract, so every concrete column type must be listed in KnownType
        /// above or serialization fails for it.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
