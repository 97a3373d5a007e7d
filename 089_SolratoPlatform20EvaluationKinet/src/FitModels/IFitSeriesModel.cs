/*
 * Read-only view of a series for fitting: run name, instrument type, molecular weight, injection
 * count, number of included curves and a marker provider. It also gives one included curve, the
 * included and excluded sample curves, and a check that each curve has exactly one non-null
 * affinity point.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public interface IFitSeriesModel
    {
        string RunName { get; }

        InstrumentType InstrumentType { get; }

        float? MolecularWeight { get; }

        IKinCurveModel AnyIncludedCurve { get; }

        int MaxNoInjections { get; }

        bool HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull { get; }

        int TotalNoIncludedCurves { get; }

        IMarkerProvider MarkerProvider { get; }

        IEnumerable<IKinCurveModel> AllIncludedAndExcludedSampleCurves { get; }

        IEnumerable<IKinCurveModel> AllIncludedSampleCurves { get; }
    }
}
