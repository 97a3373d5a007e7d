using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Serialization partner for the column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the <see cref="ResultTable"/> class changes. 
    /// </summary>
    public abstract class ResultColumnEntity
    {
    }

    /// <summary>
    /// Serialization partner for the parameter definition column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the EntityType.
        /// </summary>
        public FittedParameterTypeDal ColumnType { get; set; }
        
        /// <summary>
        /// Gets or sets the ModelName.
        /// </summary>
        public string ModelName { get; set; }
        
        /// <summary>
        /// Gets or sets the Parameter.
        /// </summary>
        public string Parameter { get; set; }
        
        /// <summary>
        /// Gets or sets the Unit.
        /// </summary>
        public string Unit { get; set; }
    }

    /// <summary>
    /// Serialization partner for the UValue column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class UValueColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the ModelName.
        /// </summary>
        public string ModelName { get; set; }
    }

    /// <summary>
    /// Serialization partner for the general column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the ColumnType.
        /// </summary>
        public GeneralColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Serialization partner for the quality column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the ColumnType.
        /// </summary>
        public QualityColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Serialization partner for the inject column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the InjectVariable.
        /// </summary>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    /// <summary>
    /// Serialization partner for the user defined variable column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the UserDefinedVariable.
        /// </summary>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }

    /// <summary>
    /// Serialization partner for the result sort entry entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class SortEntryEntity
    {
        /// <summary>
        /// Gets or sets the Column.
        /// </summary>
        public ResultColumnEntity Column { get; set; }
        
        /// <summary>
        /// Gets or sets the IsDecending flag.
        /// </summary>
        public bool Descending { get; set; }
    }

    /// <summary>
    /// Serialization partner for the formula column entity of the <see cref="ResultTableEntity"/> class.
    /// Needs to be manually maintained when the this class changes. 
    /// </summary>
    public class ResultTableFormulaColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the formula.
        /// </summary>
        public string Formula { get; set; }
        
        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        public string Unit { get; set; }
        
        /// <summary>
        /// Gets or sets the variable-column-entity mapping table for formula evaluation.
        /// </summary>
        public Dictionary<string, ResultColumnEntity> VariableTable { get; set; }
        
        /// <summary>
        /// Gets or sets the variable names found in the formula.
        /// </summary>
        public List<string> FormulaVariableNames { get; set; }
    }
}
