using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="ResultTableEntity"/> class.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(ResultTableFormulaColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultTableEntity"/> class.
        /// </summary>
        public ResultTableEntity()
        {
            // Both lists start empty, so a new table has no columns and no sort.
            // DataContractSerializer does not run this constructor when it reads, so a stored
            // document that lacks either member leaves that list null.
            ChosenColumns = new List<ResultColumnEntity>();
            // Each sort entry points to a column entity. Entries are presumably applied in list
            // order, with the first entry as the primary key.
            SortOrder = new List<SortEntryEntity>();
        }

        /// <summary>
        /// Gets or sets the chosen columns.
        /// </summary>
        /// <value>The chosen columns.</value>
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }
    }
}
