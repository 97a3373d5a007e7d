/*
 * Extends the fit view of a series with what machine learning features need: global versus local
 * curve inclusion, affinity range settings and selection, machine learning state, the current
 * affinity fit and whether one exists. The settable model identifier and acceptance state, and the
 * two discard methods, let callers change the series and drop its fits. RunName repeats the member
 * of IFitSeriesModel with the same type, so one implementing property serves both.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveMarkers;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IFeatureSeriesModel : IFitSeriesModel
    {
        IEnumerable<IKinCurveModel> AllGloballyIncludedButLocallyExcludedSampleCurves { get; }

        IEnumerable<IKinCurveModel> AllGloballyIncludedSampleCurves { get; }

        AffinityRangeSeriesSettingsModel AffinityRangeSeriesSettings { get; }

        AffinityRangeModel SelectedAffinityRange { get; }

        SeriesMachineLearningModel MachineLearning { get; }

        FitModelAffinity CurrentFitModelAffinity { get; }

        string SelectedAffinityFittingModelIdentifier { get; set; }

        bool FitExistsAffinity { get; }

        string RunName { get; }
        
        string GroupKey { get; }

        AcceptanceState AcceptanceState { get; set; }

        void DiscardCurrentFits();

        void DiscardAffinityFits();
    }
}
