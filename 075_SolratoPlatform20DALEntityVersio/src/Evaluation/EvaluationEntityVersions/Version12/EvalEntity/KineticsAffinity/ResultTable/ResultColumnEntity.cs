using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Result column entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public abstract class ResultColumnEntity
    {
    }

    /// <summary>
    /// Parameter definition result entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The parameter type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public FittedParameterTypeDal ColumnType { get; set; }

        /// <summary>
        /// The name of the model
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string ModelName { get; set; }

        /// <summary>
        /// The parameter name
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Parameter { get; set; }

        /// <summary>
        /// The unit for this parameter
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Unit { get; set; }
    }

    /// <summary>
    /// General result column entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The column type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public GeneralColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Quality result column entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class QualityResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The column type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public QualityColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Inject result column entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The inject column
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    /// <summary>
    /// Userdefined variable result column entity
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The userdefined Variable column
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
