/*
 * Refits series when Rmax handling changes. AddAtInitialValueChanged takes the series, a fit model
 * identifier and the original and edited parameter. FitAtInitialValueChanged takes nothing, so it
 * can only act on state kept from earlier calls. IsConstantRmaxAssigned is nullable, leaving an
 * undetermined state.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IMachineLearningRmaxTypeRefitProvider
    {
        bool? IsConstantRmaxAssigned { get; }

        void AddAtInitialValueChanged(IReadOnlyCollection<IFeatureSeriesModel> seriesModels, string fitModelIdentifier, TemplateParameterItem originalParameter, TemplateParameterItem editedParameter);

        void FitAtInitialValueChanged();

        void UpdateInitialValueAndFitAtConstantRmaxClassificationChanged(IReadOnlyCollection<IFeatureSeriesModel> seriesModels, bool isAssigned);
    }
}
