/*
 * Groups a command form's mix options into one validated, visibility-controlled parameter: the mix
 * toggle, mix solution, mix fraction, stabilization period and mix solution predip. The parameters
 * come from the context's factory. The object registers itself with the validation router under
 * the mix fraction and IsMix keys. Revalidate switches mixing off when the IsMixEnabled parameter
 * is false, revalidates the child values and raises a change for MixRatio. MixRatio shows the
 * fraction as a ratio string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public class MixSettingsViewModel : IValidatedParameter, IVisibilityControl
    {
        /// <summary>
        /// Holds IsVisible and raises PropertyChanged; the public event only forwards subscriptions
        /// to it.
        /// </summary>
        private readonly PropertyChangedModule _propertyChanger;
        private readonly PropertyChangeProperty<bool> _isVisible;
        /// <summary>
        /// Raw mix fraction text, parsed by MixRatio.
        /// </summary>
        private readonly IParameter<string> _mixFraction;
        /// <summary>
        /// Read in Revalidate; when it is false, IsMix is forced off.
        /// </summary>
        private readonly IParameter<bool> _mixEnabled;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanger.PropertyChanged += value; }
            remove { _propertyChanger.PropertyChanged -= value; }
        }

        public BooleanParameterViewModel IsMix { get; }

        public BooleanParameterViewModel IsMixSolutionVariable { get; }

        public SolutionParameterViewModel MixSolution { get; }

        public BooleanParameterViewModel IsMixFractionVariable { get; }

        public NumberWithUnitViewModel MixFraction { get; }

        public BooleanParameterViewModel UseStabilizationPeriod { get; }

        public NumberWithUnitViewModel StabilizationPeriod { get; }

        public BooleanParameterViewModel UseMixSolutionPredip { get; }

        /// <summary>
        /// The group reports no errors of its own, because HasErrors is false and ErrorsChanged
        /// drops its subscribers, so errors show only through the child view models.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return Enumerable.Empty<string>();
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
        {
            add { }
            remove { }
        }

        public bool HasErrors => false;

        public bool IsVisible
        {
            get => _isVisible.Value;
            set => _isVisible.Value = value;
        }

        /// <summary>
        /// Uses the mix solution's key as the key of the whole group.
        /// </summary>
        public ParameterKey ParameterKey => MixSolution.ParameterKey;
        public string MixRatio
        {
            get
            {
                // Shows N/A while the fraction has validation errors instead of parsing it.
                if (MixFraction.Value.HasErrors)
                {
                    return "N/A";
                }
                
                // Parses with the current culture; for example, a fraction of 30 gives "70 : 30",
                // where the first part is 100 minus the fraction and the second part is the raw
                // text.
                int mixRatio = int.Parse(_mixFraction.Get(), CultureInfo.CurrentCulture);
                return $"{100 - mixRatio} : {_mixFraction.Get()}".ToString(CultureInfo.CurrentCulture);
            }
        }

        public MixSettingsViewModel(CommandFormContext context)
        {
            _propertyChanger = new PropertyChangedModule(this);
            // IsVisible starts as true and raises its change under the IsVisible name.
            _isVisible = _propertyChanger.CreateProperty(true, nameof(IsVisible));

            _mixFraction = context.GetParameter<string>(ParameterIds.MixFraction);
            _mixEnabled = context.GetParameter<bool>(ParameterIds.IsMixEnabled);
            var factory = context.ViewModelFactory;
            var validationRouter = context.ValidationRouter;

            IsMix = factory.CreateIsMix(ParameterIds.IsMix, "Mix");

            IsMixSolutionVariable = factory.CreateBooleanSolution(ParameterIds.IsMixSolutionVariable, PositionRowType.MixSolution);
            MixSolution = factory.CreateSolution(ParameterIds.MixSolution);
            factory.LinkIsVariable(IsMixSolutionVariable, MixSolution);

            (IsMixFractionVariable, MixFraction) = factory.CreateIsVariableAndInteger(ParameterIds.IsMixFractionVariable, ParameterIds.MixFraction, "% of mix solution");
            MixFraction.MinWidth = 70d;
            UseStabilizationPeriod = factory.CreateBoolean(ParameterIds.UseStabilizationPeriod, "Add stabilization period after mix");
            StabilizationPeriod = factory.CreateInteger(ParameterIds.StabilizationPeriod, "s");
            StabilizationPeriod.MinWidth = 70d;

            // Joins the stabilization period to its toggle through LinkIsEnabled.
            factory.LinkIsEnabled(UseStabilizationPeriod, StabilizationPeriod);

            UseMixSolutionPredip = factory.CreatePredip(ParameterIds.UsePredipMixSolutionPosition, PositionGroupType.MixSolutionPredip, "Predip mix solution");

            validationRouter.Register(MixFraction.Value.ParameterKey, this);
            validationRouter.Register(IsMix.ParameterKey, this);

            // Passes the group itself as the target of IsMix, the same way the stabilization
            // period is joined to its toggle above.
            factory.LinkIsEnabled(IsMix, this);
        }

        public void Revalidate()
        {
            // Forces mixing off before the children are revalidated when mixing is not enabled.
            if (!_mixEnabled.Get())
            {
                IsMix.Value = false;
            }
            MixSolution.Revalidate();
            MixFraction.Value.Revalidate();
            StabilizationPeriod.Value.Revalidate();

            // MixRatio is computed on each read, so it is raised by name after every revalidation
            // to refresh bindings.
            _propertyChanger.RaisePropertyChanged(@"MixRatio");
        }
    }
}
