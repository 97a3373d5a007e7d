/*
 * Defines the kinds of result table column: an empty abstract base and five subclasses. Each
 * subclass identifies its column a different way: by a fitted parameter definition, by a general
 * column code, by a quality column code, by an injection variable source or by a user-defined
 * variable source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// The base has no members. It serves as the declared type in lists and fields, so each
    /// subclass must be listed as a known type wherever those lists and fields are serialized.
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
        public EvaluationCommon.Table.InjectVariableSourceEntity InjectVariable { get; set; }
    }

    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public EvaluationCommon.Table.UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
