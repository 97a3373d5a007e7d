using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Chooses the preview item view model by the runtime type of the template model, and throws
    /// for any other type, including null. Kinetics/affinity, plot and epitope binning items
    /// receive their groups converted into group view models, with the first group marked as
    /// included. Sensorgram and concentration items take no groups. Epitope binning also adds an
    /// extra group in front whenever the item is editable or has no groups, so that group becomes
    /// the included one.
    /// </summary>
    public static class EvaluationMethodViewModelCreator
    {
        public static EvaluationMethodItemViewModel CreateItemViewModel(EvaluationItemBaseTemplateModel itemTemplateModel, IEnumerable<IGroupTemplateModel> distinctGroups, Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback)
        {
            switch (itemTemplateModel)
            {
                case KineticsAffinityTemplateModel kineticsAffinityModel:
                    return CreateKineticsAffinityPreviewViewModel(distinctGroups, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback, kineticsAffinityModel);
                case PlotTemplateModel plotModel:
                    return CreatePlotPreviewViewModel(distinctGroups, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback, plotModel);
                case SensorgramTemplateModel sensorgramModel:
                    return CreateSensorgramPreviewViewModel(isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback, sensorgramModel);
                case ConcentrationTemplateModel concentrationModel:
                    return CreateConcentrationPreviewViewModel(isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback, concentrationModel);
                case EpitopeBinningTemplateModel epitopeBinningModel:
                    return CreateEpitopeBinningPreviewViewModel(distinctGroups, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback, epitopeBinningModel);
            }

            // Type patterns do not match null, so a null template model ends here as well.
            throw new ArgumentException("Model type not supported.", nameof(itemTemplateModel));
        }

        private static EvaluationMethodItemViewModel CreateKineticsAffinityPreviewViewModel(IEnumerable<IGroupTemplateModel> distinctGroups, Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback, KineticsAffinityTemplateModel kineticsAffinityModel)
        {
            // Cast runs lazily, and ToList forces it, so a group of another type throws
            // InvalidCastException here.
            var viewModelGroups = distinctGroups.Cast<KineticsAffinityGroupTemplateModel>()
                .Select(m => new KineticsAffinityGroupTemplateViewModel(kineticsAffinityModel.Name, m))
                .ToList()
                .AsReadOnly();
            // With no groups, nothing is marked as included.
            if (viewModelGroups.Any())
            {
                viewModelGroups.First().IsIncluded = true;
            }

            return new KineticsAffinityPreviewViewModel(kineticsAffinityModel, viewModelGroups, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback);
        }

        private static EvaluationMethodItemViewModel CreatePlotPreviewViewModel(IEnumerable<IGroupTemplateModel> distinctGroups, Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback, PlotTemplateModel plotModel)
        {
            // Follows the same conversion and first-group rule as the kinetics/affinity case,
            // using the plot group types.
            var viewModelGroups = distinctGroups.Cast<PlotGroupTemplateModel>()
                .Select(m => new PlotGroupTemplateViewModel(plotModel.Name, m))
                .ToList()
                .AsReadOnly();
            if (viewModelGroups.Any())
            {
                viewModelGroups.First().IsIncluded = true;
            }

            return new PlotPreviewViewModel(plotModel, viewModelGroups, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback);
        }

        /// <summary>
        /// These item types carry no groups, so distinctGroups is not passed on.
        /// </summary>
        private static SensorgramPreviewViewModel CreateSensorgramPreviewViewModel(Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback, SensorgramTemplateModel sensorgramModel)
        {
            return new SensorgramPreviewViewModel(sensorgramModel, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback);
        }

        private static ConcentrationPreviewViewModel CreateConcentrationPreviewViewModel(Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback, ConcentrationTemplateModel concentrationModel)
        {
            return new ConcentrationPreviewViewModel(concentrationModel, isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback);
        }

        private static EvaluationMethodItemViewModel CreateEpitopeBinningPreviewViewModel(IEnumerable<IGroupTemplateModel> distinctGroups, Action isIncludedChangedAction, bool isReadOnly, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback, EpitopeBinningTemplateModel epitopeBinningModel)
        {
            var viewModelGroups = distinctGroups.Cast<EpitopeBinningGroupTemplateModel>()
                .Select(m => new EpitopeBinningTemplateGroupViewModel(m, epitopeBinningModel.Name))
                .ToList();

            // Read-only with two groups keeps them as they are. Editable with two gives three, led
            // by the inserted group. Read-only with none gives one inserted group.
            if (!isReadOnly || !viewModelGroups.Any())
            {
                // The inserted group is built from a newly constructed
                // EpitopeBinningTemplateGroupModel and placed at index 0.
                var ungroupedModel = new EpitopeBinningGroupTemplateModel(new EpitopeBinningTemplateGroupModel());
                viewModelGroups.Insert(0, new EpitopeBinningTemplateGroupViewModel(ungroupedModel, epitopeBinningModel.Name));
            }

            if (viewModelGroups.Any())
            {
                // Runs after the insertion, so in the editable case it is the inserted group, not
                // the first given one, that is included.
                viewModelGroups.First().IsIncluded = true;
            }

            return new EpitopeBinningPreviewViewModel(epitopeBinningModel, viewModelGroups.AsReadOnly(), isIncludedChangedAction, isReadOnly, previewDataGridRowsFactory, callback);
        }
    }
}
