/*
 * Lets the user edit one inject command of an immobilization method. Contact time, flow rate, mix
 * fraction, mix solution and solution are each wrapped in a parameter view model built from the
 * two factories. The mix and baseline report point flags are instead read and written straight
 * through IParameter<bool> objects taken from the parameter context. The constructor registers
 * this class and its mix-related child view models with the validation router under the keys of
 * the parameters they depend on. Revalidate then refreshes the color and re-announces the computed
 * ratio properties, and HasErrors combines the errors of the child view models.
 */
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Immobilization.ViewModels.CommandSupport;

namespace Solrato.Platform20.Control.Immobilization.ViewModels.CommandViewModels
{
    public class CommandInjectViewModel : ImmobilizationCommandViewModel, IRevalidator
    {
        private readonly IParameter<bool> _isMixParameter;
        /// <summary>
        /// True if any one of the six child parameter view models reports an error, so a single
        /// invalid field marks the whole command as erroneous.
        /// </summary>
        public override bool HasErrors => ContactTimeViewModel.HasErrors || FlowRateViewModel.HasErrors || MixFractionViewModel.HasErrors || MixSolutionViewModel.HasErrors ||  NameViewModel.HasErrors ||  SolutionViewModel.HasErrors;
        public IntegerParameterViewModel ContactTimeViewModel { get; }
        public IntegerParameterViewModel FlowRateViewModel { get; }
        public bool IsMix
        {
            get { return _isMixParameter.Get(); }
            // The parameter is written before the notification is raised, so a binding that
            // re-reads IsMix on the event sees the new value. OnMixChanged runs last, after both.
            set
            {
                _isMixParameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(IsMix));
                OnMixChanged();
            }
        }
        public IntegerParameterViewModel MixFractionViewModel { get; }
        public SolutionParameterViewModel MixSolutionViewModel { get; }

        public CommandInjectViewModel(IParameterContext parameterContext,
            ParameterModelsFactory parameterModelsFactory,
            ParameterViewModelsFactory parameterViewModelsFactory,
            BaseImmobilizationCommand baseImmobilizationCommand,
            FlowPathCommandViewModel flowPathViewModel,
            CommandCommentViewModel commandCommentViewModel,
            IPositioningGroups PositioningGroups,
            StringParameterViewModel nameViewModel,
            bool isCustomMethod,
            LockState lockState,
            IParametersValidationRouter validationRouter,
            ICommandColorProvider colorProvider) : base(baseImmobilizationCommand, flowPathViewModel, commandCommentViewModel, PositioningGroups, isCustomMethod, lockState, validationRouter,
            colorProvider)
        {
            // Both flags stay raw parameters rather than view models; IsMix and
            // BaselineReportPoint read and write through them on every access.
            _isMixParameter = parameterContext.GetParameter<bool>(ParameterIds.IsMix);
            _baselineReportPointParameter = parameterContext.GetParameter<bool>(ParameterIds.AddReportPointAfterInjection);
            ContactTimeViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));
            FlowRateViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));
            MixFractionViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.MixFraction));
            MixSolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.MixSolution));
            NameViewModel = nameViewModel;
            SolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.Solution));

            // Changes to mix fraction, mix solution and solution are routed to this class. The
            // IsMix key also reaches the three parameter view models, so switching mixing on or
            // off revalidates those fields as well.
            validationRouter.Register(MixFractionViewModel.ParameterKey, this);
            validationRouter.Register(MixSolutionViewModel.ParameterKey, this);
            validationRouter.Register(SolutionViewModel.ParameterKey, this);
            validationRouter.Register(_isMixParameter.Key, MixFractionViewModel,
                MixSolutionViewModel,
                SolutionViewModel,
                this);

            // Runs one revalidation pass only after every registration above is in place.
            validationRouter.Revalidate();
        }

        /// <summary>
        /// IsRatioDefined and MixRatio are computed and raise no notification of their own, so they
        /// are re-announced here after RefreshColor.
        /// </summary>
        public void Revalidate()
        {
            RefreshColor();
            PropertyChanger.RaisePropertyChanged(nameof(IsRatioDefined));
            PropertyChanger.RaisePropertyChanged(nameof(MixRatio));
        }

        /// <summary>
        /// True only while mixing is on and both the mix fraction and the mix solution are free of
        /// errors. With IsMix false it is false whatever the fields hold.
        /// </summary>
        public bool IsRatioDefined => IsMix && !MixFractionViewModel.HasErrors && !MixSolutionViewModel.HasErrors;

        /// <summary>
        /// Splits a hundred into two shares, with the remainder first: a MixFraction of 30 gives
        /// "70 : 30", formatted with the current culture. The value is read from the model, not
        /// from MixFractionViewModel.
        /// </summary>
        public string MixRatio => (100 - Model.MixFraction).ToString(System.Globalization.CultureInfo.CurrentCulture) + " : " + Model.MixFraction.ToString(System.Globalization.CultureInfo.CurrentCulture);

        //GxP Flags
        public bool IsCustomAndGxPPublished => IsCustomMethod && IsLocked;
        public bool IsCustomAndGxPMode => IsCustomMethod && IsLockable;

        /// <summary>
        /// Both flags above depend on IsCustomMethod, so they are re-announced whenever it changes.
        /// </summary>
        protected override void OnIsCustomChanged()
        {
            PropertyChanger.RaisePropertyChanged(nameof(IsCustomAndGxPPublished));
            PropertyChanger.RaisePropertyChanged(nameof(IsCustomAndGxPMode));
        }
        private readonly IParameter<bool> _baselineReportPointParameter;

        /// <summary>
        /// Reads and writes the add-report-point-after-injection flag directly through its
        /// parameter; none of the router registrations above use its key.
        /// </summary>
        public bool BaselineReportPoint
        {
            get { return _baselineReportPointParameter.Get(); }
            set
            {
                _baselineReportPointParameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(BaselineReportPoint));
            }
        }
        public StringParameterViewModel NameViewModel { get; }
        public SolutionParameterViewModel SolutionViewModel { get; }
    }


}
