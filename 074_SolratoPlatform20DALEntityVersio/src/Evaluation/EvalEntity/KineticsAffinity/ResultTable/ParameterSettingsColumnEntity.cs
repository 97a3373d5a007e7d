/*
 * Result column for a fitted parameter setting, identified by model, parameter and unit.
 * ColumnType tells whether the column shows the fit mode or the initial value, and FitMode is the
 * zero default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class ParameterSettingsColumnEntity : ResultColumnEntity
    {
        public FittedParameterSettingsTypeDal ColumnType { get; set; }
        public string ModelName { get; set; }
        public string Parameter { get; set; }
        public string Unit { get; set; }
    }

    public enum FittedParameterSettingsTypeDal
    {
        FitMode,
        InitialValue
    }
}
