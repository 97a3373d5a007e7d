/*
 * Builds a read-only, display-ready snapshot of a kinetics/affinity group template model. The
 * constructor does all the work once: it checks the model, passes the model's group id to the base
 * class, then copies the purpose text, the kinetics and affinity fit settings and the blank
 * subtraction options into properties that only this class can set. The kinetics and affinity
 * sections are filled only when the model has a selected settings model for them. Otherwise their
 * visibility flags stay false and their other properties stay null.
 */
using System;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template
{
    public class KineticsAffinityGroupTemplateViewModel : EvaluationMethodGroupViewModel
    {
        public string KineticsAffinityPurpose { get; private set; }

        public bool IsKineticsVisible { get; private set; }
        public string KineticsModelName { get; private set; }
        public System.Collections.Generic.IEnumerable<TemplateParameterItemTemplateViewModel> KineticsParameters { get; private set; }
        public bool IsKineticsPerformFitSupported { get; private set; }


        public bool IsAffinityVisible { get; private set; }
        public string AffinityModelName { get; private set; }
        public System.Collections.Generic.IEnumerable<TemplateParameterItemTemplateViewModel> AffinityParameters { get; private set; }
        public bool IsAffinityPerformFitSupported { get; private set; }

        public string AffinityRangeRelativeTime { get; private set; }
        public RelativePositionViewModel AffinityRangeRelativePosition { get; private set; }
        public string AffinityRangeWindow { get; private set; }


        public bool IsSubtractSameSolutionBlanks { get; private set; }
        public bool IsSubtractBlanksInSearchScope { get; private set; }
        public bool IsNoSubtraction { get; private set; }
        public string BlankSearchScope { get; private set; }
        public bool IsKeepWithinLigand { get; private set; }

        /// <summary>
        /// The model must not be null. The check has to happen inside PassThroughNonNull during the
        /// base call, because model.GroupId is read before the constructor body runs. The check in
        /// the body guards the same condition again.
        /// </summary>
        public KineticsAffinityGroupTemplateViewModel(string name, [NotNull]KineticsAffinityGroupTemplateModel model)
            : base(name, PassThroughNonNull(model).GroupId)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The purpose enum value is turned into display text by the preview view model's
            // shared converter.
            KineticsAffinityPurpose = KineticsAffinityPreviewViewModel.ToText(model.KineticsAffinityPurpose);

            if (model.SelectedKineticsSettingsModel != null)
            {
                IsKineticsVisible = true;
                KineticsModelName = model.SelectedKineticsSettingsModel.Name;
                // ToList builds the parameter view models once, so the view enumerates a fixed
                // list rather than re-running the projection each time.
                KineticsParameters = model.SelectedKineticsSettingsModel.TemplateParameters.Select(p => new TemplateParameterItemTemplateViewModel(p)).ToList();
                IsKineticsPerformFitSupported = FitSettingsTemplateHelper.CheckPerformFitSupported(
                    model.SelectedKineticsSettingsModel.Identifier);
            }

            if (model.SelectedAffinitySettingsModel != null)
            {
                IsAffinityVisible = true;
                AffinityModelName = model.SelectedAffinitySettingsModel.Name;
                AffinityParameters = model.SelectedAffinitySettingsModel.TemplateParameters.Select(p => new TemplateParameterItemTemplateViewModel(p)).ToList();
                IsAffinityPerformFitSupported = FitSettingsTemplateHelper.CheckPerformFitSupported(
                    model.SelectedAffinitySettingsModel.Identifier);

                // The affinity range is read only when an affinity model is selected, so these
                // strings stay null without one. Values are formatted with the current culture's
                // number format, so the decimal separator follows the user's locale.
                AffinityRangeRelativeTime = model.AffinityRange.RelativeTime.ToString(NumberFormatInfo.CurrentInfo);
                AffinityRangeRelativePosition = new RelativePositionViewModel(model.AffinityRange.RelativePosition);
                AffinityRangeWindow = model.AffinityRange.Window.ToString(NumberFormatInfo.CurrentInfo);
            }

            InitializeBlankSubtraction(model.BlankSubtractionSettings);
        }

        /// <summary>
        /// The settings argument must not be null, since it is dereferenced without a check.
        /// </summary>
        private void InitializeBlankSubtraction(KineticsAffinityBlankSubtractionSettingsTemplateModel blankSubtractionSettings)
        {
            // At most one of the three mode flags is true. A mode value other than these three
            // leaves all of them false.
            IsSubtractSameSolutionBlanks = blankSubtractionSettings.BlankSubtractionMode == 
                KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.SubtractSameSolutionBlanks;
            IsSubtractBlanksInSearchScope = blankSubtractionSettings.BlankSubtractionMode == 
                KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.SubtractBlanksInSearchScope;
            IsNoSubtraction = blankSubtractionSettings.BlankSubtractionMode == 
                KineticsAffinityBusiness.BlankSubtraction.BlankSubtractionMode.NoSubtraction;

            // Only the scope's display name is kept; the scope view model itself is not stored.
            BlankSearchScope = new BlankDefinitionSearchScopeViewModel(blankSubtractionSettings.BlankSubtractionSettings.SelectedBlankDefinitionSearchScope, true).DisplayName;

            IsKeepWithinLigand = blankSubtractionSettings.IsKeepWithinLigand;
        }


        /// <summary>
        /// This annotation tells JetBrains analyzers that the method never returns for null input.
        /// Callers can therefore treat its result as non-null.
        /// </summary>
        [ContractAnnotation("null => halt")]
        private static KineticsAffinityGroupTemplateModel PassThroughNonNull(KineticsAffinityGroupTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            return model;
        }
        
    }
}
