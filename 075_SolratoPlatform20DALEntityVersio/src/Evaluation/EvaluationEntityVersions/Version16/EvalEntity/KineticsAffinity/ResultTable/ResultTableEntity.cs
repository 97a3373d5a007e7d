/*
 * Describes the stored layout of the kinetics/affinity result table: which columns are shown, in
 * what order, and how rows are sorted. Every column kind derives from the abstract
 * ResultColumnEntity, so column lists, sort entries and formula variable tables hold the base
 * type. The KnownType attributes name the subclasses a DataContractSerializer must accept in its
 * place. ResultTableEntity names seven subclasses, including the formula column, while
 * ResultTableTemplate names six, leaving out ResultTableFormulaColumnEntity.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Common;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract, KnownType(typeof(ParameterDefinitionColumnEntity)), KnownType(typeof(UValueColumnEntity)), KnownType(typeof(GeneralResultColumnEntity)), KnownType(typeof(QualityResultColumnEntity)), KnownType(typeof(InjectResultColumnEntity)), KnownType(typeof(UserDefinedVariableResultColumnEntity)), KnownType(typeof(ResultTableFormulaColumnEntity))]
    public class ResultTableEntity
    {
        /// <summary>
        /// A list of all chosen result table columns, order matters
        /// </summary>
        [DataMember]
        public List<ResultColumnEntity> ChosenColumns { get; set; }

        /// <summary>
        /// The sort order of the result table, first item has top priority
        /// </summary>
        [DataMember]
        public List<SortEntryEntity> SortOrder { get; set; }


        /// <summary>
        /// Starts with empty column and sort lists so new tables can be filled without null checks.
        /// DataContractSerializer does not run constructors when deserializing, so a loaded
        /// instance gets these lists only from the stored data.
        /// </summary>
        public ResultTableEntity()
        {
            ChosenColumns = new List<ResultColumnEntity>();
            SortOrder = new List<SortEntryEntity>();
        }
    }

    /// <summary>
    /// Carries no data of its own; each subclass adds the fields that pick out its column, and the
    /// protected constructor allows creation only through those subclasses.
    /// </summary>
    public abstract class ResultColumnEntity
    {
        protected ResultColumnEntity()
        {
        }
    }

    // --------------------- parameters --------------------------

    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// A parameter column is picked out by column type, model name and parameter name, and
        /// carries its display unit.
        /// </summary>
        public FittedParameterTypeDal ColumnType { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
        public string Unit { get; set; }
    }

    public class UValueColumnEntity : ResultColumnEntity
    {
        public string ModelName { get; set; }
    }

    // --------------------- general ---------------------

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

    /// <summary>
    /// One level of the table's sort order, naming a result column and whether it sorts descending.
    /// </summary>
    public class SortEntryEntity
    {
        public ResultColumnEntity Column { get; set; }
        public bool Descending { get; set; }
    }

    public class ResultTableFormulaColumnEntity : ResultColumnEntity
    {
        public string Name { get; set; }
        public string Formula { get; set; }
        public string Unit { get; set; }


        /// <summary>
        /// Values are ResultColumnEntity instances of any subclass, so a formula column can refer
        /// to other columns, including other formula columns.
        /// </summary>
        public Dictionary<string, ResultColumnEntity> VariableTable { get; set; }

        public List<string> FormulaVariableNames { get; set; }
    }

    [DataContract, KnownType(typeof(ParameterDefinitionColumnEntity)), KnownType(typeof(UValueColumnEntity)), KnownType(typeof(GeneralResultColumnEntity)), KnownType(typeof(QualityResultColumnEntity)), KnownType(typeof(InjectResultColumnEntity)), KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    public class ResultTableTemplate
    {
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        /// <summary>
        /// Copies the given columns into a new list, so later changes to the caller's collection do
        /// not reach the template. A null argument throws ArgumentNullException. With a private
        /// setter, Columns is assigned only here or by the serializer.
        /// </summary>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
