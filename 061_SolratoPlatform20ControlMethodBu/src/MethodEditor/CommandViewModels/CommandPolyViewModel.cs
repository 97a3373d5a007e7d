/*
 * Builds the editor form for a multi-injection command whose number of injection tabs follows a
 * combo box. CommandPolyViewModel creates one CommandPolyPartViewModel per possible injection up
 * front, each on its own child context, and wraps each in a TabItem. It shows only the first N of
 * them, where N is the selected number of injections; Revalidate recomputes that list and keeps a
 * valid selection. Each part registers with the validation router and tracks whether any parameter
 * its filter accepts has validation errors. Changes to the comment view model are copied into the
 * command's own Comment string parameter.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform16.Common.Validation.DefaultRanges;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandViewModels
{
    public sealed class CommandPolyViewModel : CommandContextViewModel, IRevalidator
    {
        /// <summary>
        /// Every part the largest allowed injection count could need, built once. Parts is always a
        /// prefix of this list, so tab instances and their parameter view models are kept when the
        /// count shrinks and grows again.
        /// </summary>
        readonly List<TabItem> _allPotentialParts;
        readonly PropertyChangeProperty<List<TabItem>> _parts;
        readonly PropertyChangeProperty<TabItem> _selected;

        public BooleanParameterViewModel IsDissociationVariable { get; }
        public NumberWithUnitViewModel DissociationTime { get; }
        public BooleanParameterViewModel IsFlowRateVariable { get; }
        public NumberWithUnitViewModel FlowRate { get; }
        public StringParameterViewModel Comment { get; set; }
        public List<TabItem> Parts { get => _parts.Value; private set => _parts.Value = value; }
        /// <summary>
        /// Assigning null is ignored, so clearing the selection cannot leave SelectedPart null.
        /// </summary>
        public TabItem SelectedPart { get => _selected.Value; set { if (value != null) _selected.Value = value; } }
        public FlowPathCommandViewModel FlowPath { get; }
        public ComboBoxParameterViewModel<int> NumberOfInjections { get; }
        public CommandCustomVariableSupportViewModel CustomVariables { get; }

        public CommandCommentViewModel CommandCommentViewModel { get; set; }

        /// <summary>
        /// The base receives child context 0 next to the command context, the same child index the
        /// first part is built on below.
        /// </summary>
        public CommandPolyViewModel(CommandFormContext context, Range<int> allowedInjections, CommandCommentViewModel commandCommentViewModel) : base(context, context.ChildContext(0))
        {
            this.CustomVariables = context.CustomVariables;
            this.FlowPath = context.FlowPathCommandViewModel;
            var f = context.ViewModelFactory;
            IsDissociationVariable = f.CreateBoolean(ParameterIds.IsDissociationTimeVariable);
            DissociationTime = f.CreateInteger(ParameterIds.DissociationTime, "s");
            f.LinkIsVariable(IsDissociationVariable, DissociationTime);

            IsFlowRateVariable = f.CreateBoolean(ParameterIds.IsFlowRateVariable);
            FlowRate = f.CreateInteger(ParameterIds.FlowRate, "µl/min");
            f.LinkIsVariable(IsFlowRateVariable, FlowRate);

            Comment = f.CreateString(ParameterIds.Comment);

            this.CommandCommentViewModel = commandCommentViewModel;
            // Subscribed only after Comment exists, because PropertyUpdated writes into it.
            CommandCommentViewModel.PropertyChanged += PropertyUpdated;       

            // Choices run from allowedInjections.Min to Max inclusive. For Min 1 and Max 4 the
            // count is 4 - 1 + 1 = 4, giving 1, 2, 3, 4.
            NumberOfInjections = f.CreateComboBox(ParameterIds.NumberOfInjections, Enumerable.Range(allowedInjections.Min, allowedInjections.Max - allowedInjections.Min + 1), _ => context.RefreshCycles());
            // Builds Max parts with indices 0 to Max - 1, so Max 4 yields tabs headed Injection A
            // to Injection D. Each part gets the command context as its parent and child context i
            // as its own.
            _allPotentialParts = Enumerable.Range(0, allowedInjections.Max).Select(i => new CommandPolyPartViewModel(context, context.ChildContext(i), i)).Select(part => new TabItem() { Header= part.InjectName, Content = part }).ToList();
            _parts = CreateProperty(new List<TabItem>(), "Parts");
            // Parts starts empty and the selection starts on the first potential part. The
            // Revalidate call below fills Parts from the combo box before registration.
            _selected = CreateProperty(_allPotentialParts.First(), "SelectedPart");
            Revalidate();
            // Registers this view model as the IRevalidator for the NumberOfInjections key, after
            // the first Revalidate has already run.
            context.ValidationRouter.Register(NumberOfInjections.ParameterKey, this);
        }

        private void PropertyUpdated(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the comment view model, not only a change to Comment, copies
            // its Comment text into the Comment parameter.
            if(sender is CommandCommentViewModel)
            {
                Comment.Value = (sender as CommandCommentViewModel).Comment;
            }
        }

        public void Revalidate()
        {
            var old = SelectedPart;
            // Take keeps the first N parts for the selected count N, and a new list is assigned
            // rather than the old one edited.
            Parts = _allPotentialParts.Take(NumberOfInjections.Choices.SelectedValue).ToList();
            // Example: with Injection D selected and the count dropped from 4 to 2, Parts holds A
            // and B. D is missing, so the last visible tab, B, becomes selected. If the old tab is
            // still present, the selection is left alone.
            if (!Parts.Contains(old))
            {
                SelectedPart = Parts.Last();
            }
        }
    }

    /// <summary>
    /// One injection tab holding its solution, contact time, concentration and molecular weight
    /// parameters, each keyed by the injection index, plus a flag saying whether its filtered
    /// parameters have validation errors.
    /// </summary>
    public sealed class CommandPolyPartViewModel : PropertyChangedNotifier, IRevalidator
    {
        readonly PropertyChangeProperty<bool> _hasValidationErrors;
        public CommandPolyPartViewModel(CommandFormContext parentContext, CommandFormContext context, int injectionIndex)
        {
            ParentContext = parentContext ?? throw new ArgumentNullException(nameof(parentContext));
            Context = context ?? throw new ArgumentNullException(nameof(context));
            // Starts as true, so a part reports errors until Revalidate first runs.
            _hasValidationErrors = CreateProperty(true, nameof(HasValidationError));

            // Adds the index to the character A, so index 0 gives Injection A and index 2 gives
            // Injection C.
            InjectName = $"Injection {(char)('A' + injectionIndex)}";

            var f = context.ViewModelFactory;
            IsSolutionVariable = f.CreateBooleanSolution(ParameterIds.IsSolutionVariableNumber(injectionIndex), PositionRowType.Injection);
            Solution = f.CreateSolutionWithControlSelection(ParameterIds.SolutionNumber(injectionIndex));
            f.LinkIsVariable(IsSolutionVariable, Solution);

            IsContactTimeVariable = f.CreateBoolean(ParameterIds.IsContactTimeVariableNumber(injectionIndex));
            ContactTime = f.CreateInteger(ParameterIds.ContactTimeNumber(injectionIndex), "s");
            f.LinkIsVariable(IsContactTimeVariable, ContactTime);

            IsConcentrationVariable = f.CreateBoolean(ParameterIds.IsConcentrationVariableNumber(injectionIndex));
            Concentration = f.CreateConcentration(ParameterIds.ConcentrationLetter(injectionIndex));
            f.LinkIsVariable(IsConcentrationVariable, Concentration);

            IsMolecularWeightVariable = f.CreateBoolean(ParameterIds.IsMolecularWeightNumber(injectionIndex));
            MolecularWeight = f.CreateDouble(ParameterIds.MolecularWeightNumber(injectionIndex), "Da");
            f.LinkIsVariable(IsMolecularWeightVariable, MolecularWeight);

            // Registers with the part's own context router using FilterParameters, which also
            // accepts keys the parent context's filter accepts.
            Context.ValidationRouter.Register(FilterParameters, this);
        }

        public string InjectName { get; }
        public BooleanParameterViewModel IsSolutionVariable { get; }
        public SolutionAndControlViewModel Solution { get; }
        public BooleanParameterViewModel IsContactTimeVariable { get; }
        public NumberWithUnitViewModel ContactTime { get; }        
        public BooleanParameterViewModel IsConcentrationVariable { get; }
        public NumberWithUnitViewModel Concentration { get; }
        public BooleanParameterViewModel IsMolecularWeightVariable { get; }
        public NumberWithUnitViewModel MolecularWeight { get; }
        CommandFormContext Context {get;}
        CommandFormContext ParentContext { get; }

        public bool HasValidationError { get => _hasValidationErrors.Value; set => _hasValidationErrors.Value = value; }

        /// <summary>
        /// A key counts for this part if either the parent's filter or the part's own filter
        /// accepts it. Since every part shares the same parent context, errors on command-level
        /// keys mark every part.
        /// </summary>
        bool FilterParameters(ParameterKey key) => ParentContext.FilterParameters(key) || Context.FilterParameters(key);

        public void Revalidate()
        {
            // Asks the part's parameter model only for errors whose keys pass FilterParameters;
            // any single one sets the flag.
            HasValidationError = Context.ParameterModel.GetValidationErrors(FilterParameters).Any();
        }
    }
}
