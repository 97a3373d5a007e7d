/*
 * Lets the user edit a ligand test inject command together with its optional surface wash step.
 * The command passed in is cast to LigandTestInjectCommand, and its first child to
 * LigandTestInjectSurfaceWashCommand. The wash parameters are bound to that child through the
 * factory's ForChild, while the injection and mix parameters belong to the parent. Switching the
 * wash goes through OnSurfaceWashChange, which assigns a positioning group if one is missing,
 * refreshes the assay step's cycle instances and then stores the flag on the command. Storing the
 * flag sets or clears the child's group. Mix parameter changes are routed through the validation
 * router to Revalidate.
 */
using System;
using System.Linq;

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
    public class CommandLigandTestInjectViewModel : ImmobilizationCommandViewModel, IRevalidator
    {
        private readonly IParameter<bool> _isMixParameter;

        public AssayStepImmobilization AssayStep { get; }
        /// <summary>
        /// Checks seven child view models, including the three surface wash fields; these count
        /// whether or not surface wash is switched on.
        /// </summary>
        public override bool HasErrors => ContactTimeViewModel.HasErrors || FlowRateViewModel.HasErrors || MixFractionViewModel.HasErrors || MixSolutionViewModel.HasErrors
            || SurfaceWashSolutionViewModel.HasErrors || SurfaceWashContactTimeViewModel.HasErrors || SurfaceWashFlowRateViewModel.HasErrors;          
        public IntegerParameterViewModel ContactTimeViewModel { get; }
        public IntegerParameterViewModel SurfaceWashContactTimeViewModel { get; }
        public IntegerParameterViewModel FlowRateViewModel { get; }
        public IntegerParameterViewModel SurfaceWashFlowRateViewModel { get; }	    
        public bool IsMix
        {
            get { return _isMixParameter.Get(); }
            set
            {
                _isMixParameter.Set(value);
                PropertyChanger.RaisePropertyChanged(nameof(IsMix));
                OnMixChanged();
            }
        }

        /// <summary>
        /// True only while mixing is on and both mix fields are free of errors.
        /// </summary>
        public bool IsRatioDefined => IsMix && !MixFractionViewModel.HasErrors && !MixSolutionViewModel.HasErrors;

        /// <summary>
        /// A MixFraction of 40 in the model gives "60 : 40", formatted with the current culture.
        /// </summary>
        public string MixRatio => (100 - Model.MixFraction).ToString(System.Globalization.CultureInfo.CurrentCulture) + " : " + Model.MixFraction.ToString(System.Globalization.CultureInfo.CurrentCulture);

        public IntegerParameterViewModel MixFractionViewModel { get; }
        public SolutionParameterViewModel MixSolutionViewModel { get; }
        public SolutionParameterViewModel SurfaceWashSolutionViewModel { get; }

        /// <summary>
        /// Bound to the child command's UseSurfaceWash parameter. IsUseSurfaceWash below holds the
        /// flag on the parent command instead.
        /// </summary>
        public BooleanParameterViewModel UseSurfaceWash { get; }

        /// <summary>
        /// Reads and writes the flag on the parent command, not through UseSurfaceWash. The setter
        /// also re-positions the wash command through OnUseSurfaceWashChanged.
        /// </summary>
        public Boolean IsUseSurfaceWash
        {
            get
            {
                return LigandTestInjectCommand.UseSurfaceWash;
            }
            set
            {
                LigandTestInjectCommand.UseSurfaceWash = value;
                PropertyChanger.RaisePropertyChanged(nameof(IsUseSurfaceWash));
                OnUseSurfaceWashChanged();
            }
        }

        private void OnUseSurfaceWashChanged()
        {
            // With the wash on, the child gets the General group from the first child's
            // positioning groups; with it off, the group is set to null. This runs on every set,
            // even when a group is already assigned.
            LigandTestInjectSurfaceWashCommand.PositioningGroup = IsUseSurfaceWash ? PositioningGroups.ForChildCommand(0).GetPositioningGroup(PositionGroupType.General) : null;
        }

        public CommandLigandTestInjectViewModel(AssayStepImmobilization assayStep,
            IParameterContext parameterContext,
            ParameterModelsFactory parameterModelsFactory,
            ParameterViewModelsFactory parameterViewModelsFactory,
            BaseImmobilizationCommand baseImmobilizationCommand,
            FlowPathCommandViewModel flowPathViewModel,
            CommandCommentViewModel commandCommentViewModel,
            IPositioningGroups positioningGroups,
            bool isCustomMethod,
            LockState lockState,
            IParametersValidationRouter validationRouter,
            ICommandColorProvider colorProvider)
            : base(baseImmobilizationCommand,                  flowPathViewModel, 
                  commandCommentViewModel,                  positioningGroups,
                  isCustomMethod,                   lockState,                
                  validationRouter,                  colorProvider)
        {
            // A null assay step throws at once, before any parameter is bound.
            AssayStep = assayStep ?? throw new ArgumentNullException(nameof(assayStep));

            // The casts throw InvalidCastException if the command or its first child is of another
            // type, and First throws InvalidOperationException when there are no child commands.
            // Both commands and AssayStep must be set before UseSurfaceWash is built, because
            // OnSurfaceWashChange uses them.
            LigandTestInjectCommand = (LigandTestInjectCommand)baseImmobilizationCommand;
            LigandTestInjectSurfaceWashCommand = (LigandTestInjectSurfaceWashCommand)LigandTestInjectCommand.ChildCommands.First();

            _isMixParameter = parameterContext.GetParameter<bool>(ParameterIds.IsMix);
            ContactTimeViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.ContactTime));
            FlowRateViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.FlowRate));
            MixFractionViewModel = parameterViewModelsFactory.CreateIntegerParameter(parameterModelsFactory.CreateIntegerParameter(ParameterIds.MixFraction));
            MixSolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(parameterModelsFactory.CreateSolutionParameter(ParameterIds.MixSolution));

            // Bound to the child's UseSurfaceWash parameter, with OnSurfaceWashChange passed as
            // its callback.
            UseSurfaceWash = parameterViewModelsFactory.CreateBooleanParameter(
                                  parameterModelsFactory.ForChild(baseImmobilizationCommand.ChildCommands[0].UniqueId).CreateBooleanParameter(ParameterIds.UseSurfaceWash),
             OnSurfaceWashChange);
            UseSurfaceWash.Text = "Wash surface after Test injection";
            // Only custom methods can toggle the wash; OnIsCustomChanged keeps this flag in step
            // later.
            UseSurfaceWash.IsEnabled = IsCustomMethod;
            // Called once by hand with the stored value, so the positioning group, the cycle
            // instances and the command's flag match the parameter from the start.
            OnSurfaceWashChange(UseSurfaceWash.Value);

            // ForChild with the child's id makes these view models edit the wash command's
            // Solution, ContactTime, FlowRate and report point parameters rather than the parent's
            // parameters with the same ids.
            SurfaceWashSolutionViewModel = parameterViewModelsFactory.CreateSolutionParameter(
                                             parameterModelsFactory.ForChild(baseImmobilizationCommand.ChildCommands[0].UniqueId).CreateSolutionParameter(ParameterIds.Solution));
            SurfaceWashContactTimeViewModel = parameterViewModelsFactory.CreateIntegerParameter(
                                                parameterModelsFactory.ForChild(baseImmobilizationCommand.ChildCommands[0].UniqueId).CreateIntegerParameter(ParameterIds.ContactTime));
            SurfaceWashFlowRateViewModel = parameterViewModelsFactory.CreateIntegerParameter(
                                                parameterModelsFactory.ForChild(baseImmobilizationCommand.ChildCommands[0].UniqueId).CreateIntegerParameter(ParameterIds.FlowRate));
            SurfaceWashAddReportPointAfterInjection = parameterViewModelsFactory.CreateBooleanParameter(
                                                       parameterModelsFactory.ForChild(baseImmobilizationCommand.ChildCommands[0].UniqueId).CreateBooleanParameter(ParameterIds.AddReportPointAfterInjection));
            validationRouter.Register(MixFractionViewModel.ParameterKey, this);
            validationRouter.Register(MixSolutionViewModel.ParameterKey, this);
            validationRouter.Register(SurfaceWashSolutionViewModel.ParameterKey, this);
            // Switching IsMix reaches both mix fields, the wash solution field and this class.
            validationRouter.Register(_isMixParameter.Key, MixFractionViewModel, MixSolutionViewModel, SurfaceWashSolutionViewModel, this);

            validationRouter.Revalidate();
        }
        public BooleanParameterViewModel SurfaceWashAddReportPointAfterInjection { get; set; }
        public LigandTestInjectSurfaceWashCommand LigandTestInjectSurfaceWashCommand { get; set; }
        public LigandTestInjectCommand LigandTestInjectCommand { get; set; }

        /// <summary>
        /// The group is assigned only if it is missing. The cycle instances are then refreshed with
        /// the current channel selections, and only after that is the flag written through
        /// IsUseSurfaceWash. When the wash is switched off, the refresh therefore runs while the
        /// child still has its group, which OnUseSurfaceWashChanged clears afterwards.
        /// </summary>
        private void OnSurfaceWashChange(Boolean useSurfaceWash)
        {
            if (useSurfaceWash && LigandTestInjectSurfaceWashCommand.PositioningGroup == null)
            {
                LigandTestInjectSurfaceWashCommand.PositioningGroup = PositioningGroups.ForChildCommand(0).GetPositioningGroup(PositionGroupType.General);
            }
            AssayStep.RefreshCycleInstances(AssayStep.ChannelSelections);
            IsUseSurfaceWash = useSurfaceWash;
        }


        /// <summary>
        /// Re-announces the computed ratio properties; unlike the inject view model, no color
        /// refresh happens here.
        /// </summary>
        public void Revalidate()
        {
            PropertyChanger.RaisePropertyChanged(nameof(IsRatioDefined));
            PropertyChanger.RaisePropertyChanged(nameof(MixRatio));
        }

        //GxP Flags
        public bool IsCustomAndGxPPublished => IsCustomMethod && IsLocked;
        public bool IsCustomAndGxPMode => IsCustomMethod && IsLockable;

        /// <summary>
        /// Besides re-announcing the two flags, enables or disables the wash toggle to match the
        /// new IsCustomMethod.
        /// </summary>
        protected override void OnIsCustomChanged()
        {
            UseSurfaceWash.IsEnabled = IsCustomMethod;
            PropertyChanger.RaisePropertyChanged(nameof(IsCustomAndGxPPublished));
            PropertyChanger.RaisePropertyChanged(nameof(IsCustomAndGxPMode));
        }
    }
}
