/*
 * Holds the result table's chosen columns and its sort entries as a data contract. ChosenColumns
 * is typed as the abstract column base, so the KnownType attributes tell the serializer which
 * concrete column classes it may write and read in that list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableEntity
    {
        #region Properties

        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set;}
        
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set;}

        #endregion

        /// <summary>
        /// Starts both lists empty rather than null so callers can add at once; if
        /// DataContractSerializer is used, it does not run this constructor, and a stream lacking a
        /// member leaves that list null.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
