using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Serialization partner of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the <see cref="ResultTableEntity"/> class changes.
    /// Use for serializing / deserializing the ResultTableEntity.
    /// </summary>	
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(ResultTableFormulaColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// Gets the list of chosen columns.
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }
        
        /// <summary>
        /// Gets the sort order.
        /// </summary>
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultTableEntity"/> class.
        /// </summary>
        public ResultTableEntity()
        {
            // Both lists start empty so that a table built in code never holds null lists. A
            // deserializer that does not run constructors, as DataContractSerializer does not, can
            // still leave a member null when it is missing from the stored data.
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
