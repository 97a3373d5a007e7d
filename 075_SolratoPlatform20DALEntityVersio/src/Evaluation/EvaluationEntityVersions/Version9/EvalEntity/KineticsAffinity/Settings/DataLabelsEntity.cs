/*
 * Stores which result-table column feeds the data labels in the kinetics/affinity settings.
 * SelectedDataLabelSource is declared as ResultColumnEntity, and the KnownType list names five
 * types that a data-contract serializer may meet there in place of the declared type. This class
 * shares its name with Plot.DataLabelsEntity, and only the namespace tells the two apart.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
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
