/*
 * Defines the column kinds a result table can hold: an empty abstract base and six subclasses.
 * Each subclass stores only what selects its source: a fitted parameter of a model, a model's
 * UValue, or a general, quality, injection or user-defined variable column. Lists and fields
 * elsewhere are typed by the base, so serializers must be told the concrete subclasses as known
 * types.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Has no members and is used only as the common type for column references, so it cannot
    /// itself be a column.
    /// </summary>
    public abstract class ResultColumnEntity
    {
    }

    /// <summary>
    /// ColumnType, ModelName and Parameter together pick one fitted value, and Unit is stored
    /// beside them.
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public FittedParameterTypeDal ColumnType { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
        public string Unit { get; set; }
    }

    /// <summary>
    /// Picks the UValue of one fitting model by its name.
    /// </summary>
    public class UValueColumnEntity : ResultColumnEntity
    {
        public string ModelName { get; set; }
    }

    public class GeneralResultColumnEntity : ResultColumnEntity
    {
        public GeneralColumnDal ColumnType { get; set; }
    }

    public class QualityResultColumnEntity : ResultColumnEntity
    {
        public QualityColumnDal ColumnType { get; set; }
    }

    /// <summary>
    /// Points at an injection variable source rather than at a fitted value.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }


}
