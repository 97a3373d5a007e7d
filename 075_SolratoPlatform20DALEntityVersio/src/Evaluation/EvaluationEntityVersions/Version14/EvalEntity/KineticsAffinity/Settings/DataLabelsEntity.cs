/*
 * Holds the chosen data label source, declared as the base result column type. Under data-contract
 * serialization only the column types listed as known types can be written to and read back from
 * that property as their own type. Storing a column subclass that is not listed makes
 * serialization fail, so any new column type used as a label source must be added here.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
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
