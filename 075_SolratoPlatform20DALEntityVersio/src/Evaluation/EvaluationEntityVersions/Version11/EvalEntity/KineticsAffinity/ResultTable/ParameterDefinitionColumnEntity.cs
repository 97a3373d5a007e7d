/*
 * A result-table column for a fitted parameter: ColumnType picks the parameter kind, and the three
 * strings carry the model name, parameter and unit as plain text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    using Parameters;

    #endregion

    public class ParameterDefinitionColumnEntity : ResultColumnEntity
    {
        public FittedParameterTypeDal ColumnType { get; set; }

        public string ModelName { get; set; }

        public string Parameter { get; set; }

        public string Unit { get; set; }
    }
}
