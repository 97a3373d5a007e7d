/*
 * Holds a result table's chosen columns and its sort order as serializable data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// ChosenColumns holds the abstract base type, so each concrete column type it may contain is
    /// listed for the data-contract serializer.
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
        /// Both lists start empty. The data-contract serializer skips this constructor, so after
        /// reading they are set only from stored data.
        /// </summary>
        public ResultTableEntity()
        {
            this.ChosenColumns = new List<ResultColumnEntity>();
            this.SortOrder = new List<SortEntryEntity>();
        }
    }
}
