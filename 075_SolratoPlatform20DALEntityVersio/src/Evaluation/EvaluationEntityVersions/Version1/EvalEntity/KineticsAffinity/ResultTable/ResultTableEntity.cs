/*
 * A serializable result table layout: the chosen columns and the sort entries applied to them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// Both lists start empty; the KnownType entries above let the serializer write and read
        /// the four column subclasses stored through the abstract element type.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }

        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }
    }
}
