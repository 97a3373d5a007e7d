/*
 * The chosen and sorted columns of a kinetics result table, stored as a data contract. The columns
 * are typed as the abstract ResultColumnEntity, and the KnownType list lets DataContractSerializer
 * write and read the four concrete column kinds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Can
    /// not be changed without incrementing the result version!
    /// </summary>
	[DataContract]
	[KnownType(typeof(ParameterDefinitionColumnEntity))]
	[KnownType(typeof(GeneralResultColumnEntity))]
	[KnownType(typeof(QualityResultColumnEntity))]
	[KnownType(typeof(InjectResultColumnEntity))]
    public class ResultTableEntity
    {
		/// <summary>
		/// The order of this list is the column order as it is stored.
		/// </summary>
		[DataMember]
		public List<ResultColumnEntity> ChosenColumns { get; set; }
		[DataMember]
		public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// DataContractSerializer does not run this constructor when it reads a data contract, so
        /// both lists come only from the stream on load.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }

    /// <summary>
    /// The constructor is protected, so only the concrete column classes below can be created.
    /// </summary>
    public abstract class ResultColumnEntity
    {
        protected ResultColumnEntity() { }
    }

    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public bool Tvalue { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
        public string Unit { get; set; }
    }

    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        public GeneralColumnDal ColumnType { get; set; }
    }

    public class QualityResultColumnEntity : ResultColumnEntity
    {
        public QualityColumnDal ColumnType { get; set; }
    }

    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    public class SortEntryEntity
    {
        /// <summary>
        /// Each sort entry names its column through the same abstract base, so it needs the same
        /// known types to serialize.
        /// </summary>
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
