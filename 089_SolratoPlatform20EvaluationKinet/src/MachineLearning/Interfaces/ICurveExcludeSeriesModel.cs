/*
 * Series as the curve-exclude code sees it: run id and group key, series data, affinity range
 * position, globally included sample curves and the single-affinity-point check. It also has a
 * factory for an affinity fit model. RunId is a string here, while flow channel keys use a Guid.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface ICurveExcludeSeriesModel
    {
        string RunId { get; }
        string GroupKey { get; }

        SeriesDataModel SeriesData { get; }

        RelativePosition AffinityRangePosition { get; }

        bool HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull { get; }

        IReadOnlyCollection<IKinCurveModel> AllGloballyIncludedSampleCurves { get; }

        FitModelAffinity CreateFitModel();
    }
}
