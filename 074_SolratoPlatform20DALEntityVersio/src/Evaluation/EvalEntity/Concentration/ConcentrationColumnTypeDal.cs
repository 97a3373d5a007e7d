/*
 * Lists concentration table column kinds, numbered 0 for CalibrationCurve through 10 for
 * AverageComparedToExpected.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    /// <summary>
    ///     Corresponds to Solrato.Platform2_0.Common.UI.Languages.Vocabulary.Objects.ConcentrationColumnTypeResource
    /// </summary>
    public enum ConcentrationColumnTypeDal
    {
        /// <summary>
        /// The values are implicit, so a new column appended after AverageComparedToExpected leaves
        /// the existing numbers unchanged.
        /// </summary>
        CalibrationCurve,
        CalculatedConcentration,
        MeasuredConcentration,
        MeasuredResponse,
        AverageCalculatedConcentration,
        CV,
        ComparedToExpected,
        NormalizationFactor,
        NormalizationRun,
        NormalizationCycle,
        AverageComparedToExpected
    }
}
