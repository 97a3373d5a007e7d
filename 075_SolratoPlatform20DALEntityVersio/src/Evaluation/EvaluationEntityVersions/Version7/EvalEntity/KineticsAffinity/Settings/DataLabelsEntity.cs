/*
 * Data contract recording which result column supplies the data labels in the kinetics and
 * affinity settings.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// The KnownType entries let a DataContractSerializer write and read the five listed
    /// ResultColumnEntity subclasses through the base-typed property. A subclass missing from the
    /// list cannot be serialized this way.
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
