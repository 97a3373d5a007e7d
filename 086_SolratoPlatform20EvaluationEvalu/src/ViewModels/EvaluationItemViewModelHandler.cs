/*
 * Maps an evaluation item model to the view model that presents it. Matching is on the exact
 * runtime type, so a subclass of a listed model falls through to an InvalidOperationException.
 * Every view model gets the dialog service and help manager, and only the plot and
 * kinetics/affinity view models also receive the progress service. The static predicates use is
 * checks instead, so they also accept subclasses and return false for null.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    internal class EvaluationItemViewModelHandler
    {
        private IProgressService ProgressService { get; }
        private IHelpManager Help { get; }
        private IDialogService DialogService { get; }
        public EvaluationItemViewModelHandler(IDialogService dialogService, IProgressService progressProgressService, IHelpManager help)
        {
            // The services are stored once here, and every view model this handler creates shares
            // these same instances.
            ProgressService = progressProgressService;
            Help = help;
            DialogService = dialogService;
        }

        public EvaluationItemViewModel CreateEvaluationItemViewModel(EvaluationItemModel model)
        {
            // A null model fails here with a NullReferenceException before any type check.
            var type = model.GetType();
            if (type == typeof(EpitopeBinningModel))
            {
                return new EpitopeBinningViewModel((EpitopeBinningModel)model, DialogService, Help);
            }
            if (type == typeof(ConcentrationModel))
            {
                return new ConcentrationViewModel((ConcentrationModel)model, DialogService, Help);
            }
            if (type == typeof(SensorgramModel))
            {
                return new SensorgramViewModel((SensorgramModel)model, DialogService, Help);
            }
            if (type == typeof(PlotModel))
            {
                return new PlotViewModel((PlotModel)model, ProgressService, DialogService, Help);
            }
            if (type == typeof(KineticsAffinityModel))
            {
                return new KineticsAffinityViewModel((KineticsAffinityModel)model, ProgressService, DialogService, Help);
            }

            // Reached for any other model type, including a class derived from one of the five
            // listed models, e.g. a subclass of PlotModel.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// These checks accept any object, so passing something other than an item view model
        /// simply returns false.
        /// </summary>
        public static bool IsSensorgram(object item)
        {
            return item is SensorgramViewModel;
        }

        public static bool IsPlot(object item)
        {
            return item is PlotViewModel;
        }

        public static bool IsConcentrationItem(object item)
        {
            return item is ConcentrationViewModel;
        }

        public static bool IsKineticsOrAffinity(object item)
        {
            return item is KineticsAffinityViewModel;
        }

        public static bool IsEpitopeBinning(object item)
        {
            return item is EpitopeBinningViewModel;
        }
    }
}
