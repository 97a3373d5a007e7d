/*
 * Persists which result columns a result table shows and how its rows are sorted. Both members are
 * lists and both are data members. Each list typed by the abstract column base lists four concrete
 * column kinds as known types, so any of them can be written and read back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    public class ResultTableEntity
    {
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Data-contract deserialization does not run this constructor, so the two lists are
        /// certain to be non-null only for instances built in code.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
