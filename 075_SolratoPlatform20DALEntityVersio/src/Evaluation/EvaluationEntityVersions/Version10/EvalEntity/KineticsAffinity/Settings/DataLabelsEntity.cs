/*
 * Stores which result column supplies data labels, as a data contract whose single member is typed
 * as the base ResultColumnEntity.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// The KnownType list lets the data contract serializer read and write the five listed column
    /// subtypes in SelectedDataLabelSource; a runtime subtype missing from this list fails to
    /// serialize.
    /// </summary>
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
