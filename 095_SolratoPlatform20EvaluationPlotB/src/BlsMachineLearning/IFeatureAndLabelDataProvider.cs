/*
 * Supplies one curve's inputs: key, run name, step purpose, the curve itself, and its own,
 * reference and next-curve report points.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IFeatureAndLabelDataProvider
    {
        IKey Key { get; }
        string RunName { get; }
        StepPurposeDataModelType StepPurpose { get; }
        ReportPoints ReportPoints { get; }
        ReportPoints ReferenceReportPoints { get; }
        ReportPoints NextCurveReportPoints { get; }
        ICurveModel Curve { get; }
    }
}
