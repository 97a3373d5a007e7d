/*
 * Stores the result table's chosen columns and their sort order. Each column is held as the
 * abstract ResultColumnEntity and is one of five concrete kinds: parameter definition, general,
 * quality, inject variable or user defined variable. A sort entry refers to a column object and
 * adds a direction.
 */
using System; 
using System.Collections.Generic; 
using System.Runtime.Serialization; 
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The KnownType list names all five column classes, so the DataContract serializer can write
    /// and read them through the lists typed by the abstract base.
    /// </summary>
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

        /// <summary>
        /// Both lists start empty, so callers can add to them without null checks.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }

    /// <summary>
    /// It has no members and serves only as the common type for the column lists and sort entries.
    /// </summary>
    public abstract class ResultColumnEntity
    {
    }

    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public FittedParameterTypeDal ColumnType { get; set; }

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

    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }

    public class SortEntryEntity
    {
        /// <summary>
        /// Holds a column object, not an index into ChosenColumns.
        /// </summary>
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }
}
