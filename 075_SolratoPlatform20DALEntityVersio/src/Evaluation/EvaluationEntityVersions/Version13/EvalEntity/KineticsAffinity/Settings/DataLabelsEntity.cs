/*
 * Stores which result column feeds a plot's data labels, as a data contract whose single member is
 * polymorphic.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class DataLabelsEntity
    {
        /// <summary>
        /// The KnownType list above names the ResultColumnEntity subtypes this member may hold
        /// under DataContractSerializer; assigning an unlisted subtype makes serialization fail.
        /// </summary>
        [DataMember]
        public ResultColumnEntity SelectedDataLabelSource { get; set; }
    }
}
