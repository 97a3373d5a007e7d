using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Class represents the <see cref="DataLabelsEntity"/> class.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    public class DataLabelsEntity
    {
        /// <summary>
        /// Gets or sets the selected data label source.
        /// </summary>
        /// <value>The salected data label source.</value>
        [DataMember]
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
