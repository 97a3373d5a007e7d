using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The Result table configuration
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// List of columns
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        /// <summary>
        /// List of sort order
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// A constructor for a table entity
        /// </summary>
        public ResultTableEntity()
        {
            // Both lists start empty rather than null so callers can add columns and sort entries
            // straight away. A deserializer that skips constructors, as DataContractSerializer
            // does, will not run this, so a contract missing these members can still leave them
            // null.
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
