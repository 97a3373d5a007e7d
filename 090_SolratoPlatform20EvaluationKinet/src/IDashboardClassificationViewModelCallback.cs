/*
 * Has two notifications for the owner: a bare classification change, and a constant-Rmax change
 * carrying the affected series and an assigned flag.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IDashboardClassificationViewModelCallback
    {
        void ClassificationChanged();
        void ConstantRmaxClassificationChanged(IReadOnlyList<SeriesModel> seriesModels, bool isAssigned);
    }
}
