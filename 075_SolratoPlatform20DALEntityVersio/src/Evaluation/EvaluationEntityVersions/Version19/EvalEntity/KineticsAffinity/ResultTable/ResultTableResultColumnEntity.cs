/*
 * Defines the abstract result column type and its concrete kinds, each holding one descriptor: a
 * fitted parameter of a model, a U-value model, a general column, a quality column, an injection
 * variable, a user-defined variable or a machine learning column. Members typed as
 * ResultColumnEntity elsewhere, such as table columns, sort entries, formula variables and label
 * or color sources, can hold any of these kinds.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters;

using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// KnownType lets the data contract serializer read and write each listed subclass through
    /// ResultColumnEntity-typed members. A new subclass must be added here, or serializing it
    /// through the base type fails.
    /// </summary>
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(ResultTableFormulaColumnEntity))]
    [KnownType(typeof(UserDefinedVariableResultColumnEntity))]
    [KnownType(typeof(UValueColumnEntity))]
    [KnownType(typeof(MachineLearningResultColumnEntity))]
    public abstract class ResultColumnEntity
    {
    }


    /// <summary>
    /// Points at one parameter by ModelName and Parameter name, with ColumnType choosing the fitted
    /// parameter kind and Unit giving its display unit.
    /// </summary>
    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public FittedParameterTypeDal ColumnType { get; set; }

        public string ModelName { get; set; }

        public string Parameter { get; set; }

        public string Unit { get; set; }
    }


    /// <summary>
    /// Points at the U-value of the model named by ModelName.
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
    /// Wraps an InjectVariableSourceEntity; it is null until assigned.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }

    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }

    public class MachineLearningResultColumnEntity : ResultColumnEntity
    {
        public MachineLearningColumnDal ColumnType { get; set; }
    }
}
