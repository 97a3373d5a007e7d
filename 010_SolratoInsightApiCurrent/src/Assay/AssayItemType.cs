/*
 * Six kinds of assay item, numbered 0 (Run) through 5 (RegulatedEvaluation).
 */
namespace Solrato.Insight.Api.Current.Assay
{
    public enum AssayItemType
    {
        Run,
        RunMethod,
        Evaluation,
        EvaluationMethod,
        RegulatedRun,
        RegulatedEvaluation,
    }
}
