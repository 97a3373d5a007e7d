/*
 * Records which result columns a table shows and how its rows are sorted, serialized as a data
 * contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Each KnownType lets DataContractSerializer write and read a concrete subclass held in a
    /// ResultColumnEntity-typed member; an undeclared column type fails to serialize.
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
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists start empty, but DataContractSerializer does not run constructors when
        /// reading, so a list missing from the data stays null.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }

}
