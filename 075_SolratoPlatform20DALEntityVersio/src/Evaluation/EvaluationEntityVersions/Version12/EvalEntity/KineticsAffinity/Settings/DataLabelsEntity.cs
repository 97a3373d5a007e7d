/*
 * Names the result column that supplies data labels; the plot item keeps one of these in its
 * DataLabels member.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// The KnownType list lets a data-contract serializer read back any of these five column types
    /// where the declared ResultColumnEntity is stored, so a new column type used here needs its
    /// own entry.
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
