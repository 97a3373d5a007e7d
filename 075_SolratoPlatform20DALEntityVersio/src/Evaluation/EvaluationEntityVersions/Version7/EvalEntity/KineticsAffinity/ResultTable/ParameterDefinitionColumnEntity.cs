/*
 * Result table column for a fitted parameter, identified by parameter type, model name, parameter
 * name and unit.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Parameters;

    #endregion

    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public FittedParameterTypeDal ColumnType { get; set; }

        public string ModelName { get; set; }

        public string Parameter { get; set; }

        public string Unit { get; set; }
    }
}
