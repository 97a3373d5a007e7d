/*
 * Holds a result table's chosen columns and its sort order, and both lists start empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The KnownType attributes list the five concrete column subclasses, so DataContractSerializer
    /// can read and write them through references typed as the abstract ResultColumnEntity.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableEntity
    {
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors when it deserializes, so these empty
        /// lists are guaranteed only for instances created in code.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
