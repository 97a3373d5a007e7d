/*
 * Wraps one report point definition model for display as a list row. It exposes the model's values
 * and formatted text for injection type and relative position. Its remove and edit commands call
 * actions supplied by the owner and are disabled for read-only rows. Rows sort by name with the
 * natural sort comparer, except that two predefined rows compare as equal.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using Solrato.Platform20.Common.Comparer;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.PropertyChangedSupport;   
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Only sortorder comparison is used. The method Equal() or equality operators are not used.")]
    public class ReportPointDefinitionViewModel : PropertyChangedNotifier, IComparable<ReportPointDefinitionViewModel>
    {
        /// <summary>
        /// Supplied by the owner; left null by the convenience constructor, which also makes the
        /// row read-only.
        /// </summary>
        private readonly Action<ReportPointDefinitionViewModel> _removeAction;
        private readonly Action<ReportPointDefinitionViewModel> _editAction;

        internal ReportPointDefinitionModel Model { get; }

        public bool IsReadOnly { get; }

        public string Name => Model.Name;

        public string RelativeTime => ValueFormatter.Format(Model.RelativeTime, ValueFormatType.NoRounding);

        public int Window => Model.Window;

        public bool Baseline => Model.Baseline;

        public InjectionDataModelType InjectionType => Model.InjectionType;

        /// <summary>
        /// Empty text for None; otherwise a display name built from both the injection type and the
        /// named sub-injection.
        /// </summary>
        public string InjectionTypeName => (Model.InjectionType == (InjectionDataModelType.None)) ? "" : EnumDisplayNames.ToDisplayName(Model.InjectionType, Model.NamedSubInjection);

        public RelativePosition RelativePosition => Model.RelativePosition;

        public string RelativePositionName => RelativePositionViewModel.DisplayNameForType(Model.RelativePosition, Model.InjectionType);

        /// <summary>
        /// A new command is built on every read; its can-execute check is false for read-only rows,
        /// which is also the case in which the convenience constructor leaves the actions null.
        /// </summary>
        public ICommand RemoveItem => new DelegateCommand(
            () => _removeAction(this), 
            () => !IsReadOnly);

        public ICommand EditItemCommand => new DelegateCommand(
            () => _editAction(this),
            () => !IsReadOnly);

        /// <summary>
        /// Read-only row with no actions, used for display-only lists such as the preview.
        /// </summary>
        public ReportPointDefinitionViewModel(ReportPointDefinitionModel model) : this(model, true, null, null)
        {
            // Convenience ctor
        }

        public ReportPointDefinitionViewModel(ReportPointDefinitionModel model, bool isReadOnly, Action<ReportPointDefinitionViewModel> removeAction, Action<ReportPointDefinitionViewModel> editAction)
        {
            Model = model;
            _removeAction = removeAction;
            _editAction = editAction;
            IsReadOnly = isReadOnly;
        }

        public int CompareTo(ReportPointDefinitionViewModel other)
        {
            // Two predefined rows compare as equal, so a stable sort such as OrderBy keeps them in
            // their incoming order. Every other pair, including one predefined and one custom row,
            // is decided by name. The other row must not be null.
            if (Model.IsPredefined && other.Model.IsPredefined)
            {
                return 0;
            }
            
            return NaturalSortComparer.Default.Compare(Name, other.Name);
        }
    }
}
