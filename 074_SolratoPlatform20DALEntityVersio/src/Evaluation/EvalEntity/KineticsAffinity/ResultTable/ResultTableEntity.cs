/*
 * Stores a result table's chosen columns in order, along with its sort entries. Columns are held
 * as the abstract ResultColumnEntity, so the KnownType list names each concrete subclass
 * DataContractSerializer may meet in these lists. A subclass left off that list cannot be
 * serialized or deserialized here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The formula column is registered here as on ResultTableTemplate, so both can serialize that
    /// column type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(ResultTableFormulaColumnEntity))]
    public class ResultTableEntity
    {
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Starts both lists empty for code that builds a table. DataContractSerializer does not
        /// run constructors when it deserializes, so after loading, the lists hold whatever the
        /// data contains.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }
}
