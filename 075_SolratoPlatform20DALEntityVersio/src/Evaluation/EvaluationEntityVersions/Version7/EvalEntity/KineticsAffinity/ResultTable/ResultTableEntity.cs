/*
 * Chosen columns and sort order of a result table. Both lists hold ResultColumnEntity references.
 * The KnownType attributes let the data contract serializer carry the five listed concrete column
 * types.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    using System.Collections.Generic;

    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableEntity
    {
        public ResultTableEntity()
        {
            // Both lists start empty for objects built with new; deserialization does not run this
            // constructor.
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }

        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }
    }
}
