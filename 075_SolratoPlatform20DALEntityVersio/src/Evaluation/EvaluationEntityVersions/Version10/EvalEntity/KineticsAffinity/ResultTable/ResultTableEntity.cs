/*
 * Holds a result table's chosen columns and its sort order as data-contract lists, and lists every
 * concrete column subclass as a known type so the abstract ResultColumnEntity elements in both
 * lists can be serialized.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable
{
    using System.Runtime.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;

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

        public ResultTableEntity()
        {
            // Both lists start empty, so new tables can add columns and sort entries without null
            // checks.
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
