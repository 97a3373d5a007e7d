/*
 * Backs the add or edit form for one report point definition. Numeric inputs are held as strings
 * for binding, are parsed during validation and are turned into a new ReportPointDefinitionModel
 * on save. The constructor builds the choice lists, then ResetFields copies the original
 * definition into the fields. Every setter goes through SetAndRaiseWithValidation, which reruns
 * Validate and so refreshes whether SaveChanges can run. Saving and discarding both hand control
 * to the owning editor view model, which adds, updates or closes.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    internal class ReportPointDefinitionsEditorDetailViewModel : ValidatingViewModel
    {
        /// <summary>
        /// The empty-name entry put first in RelativeReportPoints; setting Baseline forces the
        /// selection back to it.
        /// </summary>
        private readonly RelativeReportPointViewModel _noReportPoint;
        private readonly ReportPointDefinitionsEditorViewModel _owner;
        private readonly ReportPointDefinitionModel _original;
        private readonly bool _isNew;
        private String _name; //For validating binder
        private string _window; //For validating binder
        /// <summary>
        /// This field and _relativeTimeValue are filled as out parameters by TryParse in Validate,
        /// and NewFromFields reads them, so they hold the result of the last validation.
        /// </summary>
        private int _windowValue;
        private float _relativeTimeValue;
        private string _relativeTime; //For validating binder
        private bool _baseline;
        private readonly IList<InjectionTypeAndSubInjectionViewModel> _allInjectionTypesAndSubInjections;
        /// <summary>
        /// Filtered once in the constructor from the full list, keeping only entries with
        /// IsDissociationAvailable.
        /// </summary>
        private readonly IList<InjectionTypeAndSubInjectionViewModel> _dissociationInjectionTypesAndSubInjections;
        private InjectionTypeAndSubInjectionModel _injectionTypeAndSubInjection;
        private RelativePositionViewModel _relativePosition; //For validating binder
        private RelativeReportPointViewModel _relativeReportPointName;

        
        /// <summary>
        /// The choice list depends on the selected position, which is why the RelativePosition
        /// setter raises a change for this property.
        /// </summary>
        public IList<InjectionTypeAndSubInjectionViewModel> InjectionTypesAndSubInjections
        {
            get
            {
                return _relativePosition.IsRelativeToDissociationEnd ? _dissociationInjectionTypesAndSubInjections : _allInjectionTypesAndSubInjections;
            }
        }
        public DelegateCommand SaveChanges { get; }
        /// <summary>
        /// Each read creates a new command instance.
        /// </summary>
        public ICommand DiscardChanges { get { return new DelegateCommand(DiscardChangesRequested); } }

        public String Name
        { //For validating binder
            get { return _name; }
            set { SetAndRaiseWithValidation(value, () => Name, ref _name); }
        }

        /// <summary>
        /// Assigns through the Name setter, so the trimmed name is validated and raised like a
        /// typed value.
        /// </summary>
        public DelegateCommand NameChanged { get; }

        public string Window
        { //For validating binder
            get { return _window; }
            set { SetAndRaiseWithValidation(value, () => Window, ref _window); }
        }

        public string RelativeTime
        { //For validating binder
            get { return _relativeTime; }
            set { SetAndRaiseWithValidation(value, () => RelativeTime, ref _relativeTime); }
        }
        
        public bool IsBaseLineReportPointsReadOnly { get; }
        public bool Baseline
        {
            get { return _baseline; }
            set { SetAndRaiseWithValidation(value, () => Baseline, ref _baseline); }
        }

        public InjectionTypeAndSubInjectionModel InjectionTypeAndSubInjection
        {
            get { return _injectionTypeAndSubInjection; }
            set
            {
                // Null is replaced by Empty so the backing field stays non-null for Validate and
                // NewFromFields, which read its InjectionType.
                InjectionTypeAndSubInjectionModel specifiedOrEmpty = value ?? InjectionTypeAndSubInjectionModel.Empty;
                SetAndRaiseWithValidation(specifiedOrEmpty, () => InjectionTypeAndSubInjection, ref _injectionTypeAndSubInjection);
            }
        }

        public RelativePositionViewModel RelativePosition
        { //For validating binder
            get { return _relativePosition; }
            set
            {
                SetAndRaiseWithValidation(value, () => RelativePosition, ref _relativePosition);
                // These three properties are derived from _relativePosition, so bindings must be
                // told after it changes.
                RaisePropertyChanged(() => InjectionTypesAndSubInjections);
                RaisePropertyChanged(() => InjectionTypeAndSubInjection);
                RaisePropertyChanged(() => IsRelativeToCycle);
            }
        }
        
        public bool IsRelativeToCycle
        {
            get { return _relativePosition.IsRelativeToCycle; }
        }

        public static IList<RelativePositionViewModel> RelativePositions { get; } = CreateRelativePositionChoices();

        private static IList<RelativePositionViewModel> CreateRelativePositionChoices()
        {
            // One injection-relative entry per enum value; the two cycle-relative entries are then
            // put at positions 0 and 1, so AfterStart and BeforeEnd each appear twice, told apart
            // by IsRelativeToCycle.
            List<RelativePositionViewModel> list = Enum.GetValues(typeof(RelativePosition)).Cast<RelativePosition>().Select(t => new RelativePositionViewModel(t)).ToList();
            list.Insert(0, RelativePositionViewModel.AfterCycleStart());
            list.Insert(1, RelativePositionViewModel.BeforeCycleEnd());
            return list.AsReadOnly();
        }

        public RelativeReportPointViewModel RelativeReportPointName
        {
            get { return _relativeReportPointName; }
            set { SetAndRaiseWithValidation(value, () => RelativeReportPointName, ref _relativeReportPointName); }
        }

        public IList<RelativeReportPointViewModel> RelativeReportPoints { get; }

        public String HeadingText
        {
            get
            {
                if(_isNew)
                    return "Add report point definition";
                return "Edit report point definition";
            }
        }

        // This function needs to be specifc overload in view model because of CintoNET/Cinderella.
        private void SetAndRaiseWithValidation<T>(T newValue, Expression<Func<T>> func, ref T backingField)
        {
            // Equal values end here without validation or notification.
            if (newValue.Equals(backingField))
                return;

            // The field is assigned before Validate so validation sees the new value, and bindings
            // are notified only after errors are updated.
            backingField = newValue;
            Validate();
            RaisePropertyChanged(func);
        }

        public ReportPointDefinitionsEditorDetailViewModel(ReportPointDefinitionsEditorViewModel owner,
            ReportPointDefinitionModel original, IList<InjectionTypeAndSubInjectionViewModel> allInjectionTypesAndSubInjections,
            IEnumerable<ReportPointDefinitionModel> relativeReportPoints, bool isNew, bool isBaseLineReportPointsReadOnly)
        {
            _owner = owner;
            _original = original;
            _isNew = isNew;
            SaveChanges = new DelegateCommand(SaveChangesRequested, CanSaveChanges);
            // The list of relative report points is copied into view models so the "none" entry
            // can be put first.
            NameChanged = new DelegateCommand(() => { Name = Name.Trim(); });
            _allInjectionTypesAndSubInjections = allInjectionTypesAndSubInjections;
            _dissociationInjectionTypesAndSubInjections = allInjectionTypesAndSubInjections.Where(v => v.IsDissociationAvailable).ToList();
            IsBaseLineReportPointsReadOnly = isBaseLineReportPointsReadOnly;
            RelativeReportPoints = relativeReportPoints.Select(d => new RelativeReportPointViewModel(d)).ToList();
            _noReportPoint = RelativeReportPointViewModel.NoReportPoint();
            // Placed at index 0 so "none" is the first choice.
            RelativeReportPoints.Insert(0, _noReportPoint);
            ResetFields();
        }

        private void ResetFields()
        {
            _name = _original.Name;
            // Formatted with the current culture, the same culture the parameterless TryParse
            // calls in Validate use, so an unedited value parses back.
            _relativeTime = _original.RelativeTime.ToString(CultureInfo.CurrentCulture);
            _window = _original.Window.ToString(CultureInfo.CurrentCulture);
            _baseline = _original.Baseline;
            _injectionTypeAndSubInjection = new InjectionTypeAndSubInjectionModel(_original.InjectionType, _original.NamedSubInjection);
            _relativePosition = FindPosition(_original);
            // Single needs exactly one entry whose name matches; an original with no relative
            // report point must carry an empty name to match _noReportPoint.
            _relativeReportPointName = RelativeReportPoints.Single(n => n.Name.Equals(_original.RelativeReportPointName));
            // Backing fields were set directly, bypassing the setters, so validation runs once
            // here and every property is raised afterwards.
            Validate();

            RaisePropertyChanged(() => Name);
            RaisePropertyChanged(() => RelativeTime);
            RaisePropertyChanged(() => Window);
            RaisePropertyChanged(() => Baseline);
            RaisePropertyChanged(() => InjectionTypeAndSubInjection);
            RaisePropertyChanged(() => RelativePosition);
            RaisePropertyChanged(() => IsRelativeToCycle);
            RaisePropertyChanged(() => RelativeReportPoints);
            RaisePropertyChanged(() => RelativeReportPointName);
        }

        private static RelativePositionViewModel FindPosition(ReportPointDefinitionModel original)
        {
            // An original with injection type None is cycle-relative: None with BeforeEnd picks
            // the "Before cycle end" entry, and any other injection type with BeforeEnd picks the
            // plain "Before end" entry.
            return RelativePositions
                .Where(r => r.IsRelativeToCycle == (original.InjectionType == InjectionDataModelType.None))
                .Single(r => r.Value == original.RelativePosition);
        }

        private void Validate()
        {
            // This should be implemented with INotifyDataErrorInfo (CLR 4.5) but since config manager
            // data binding does not support it this hack is used. If we get a new settings form in WPF
            // this hack could go away.
            bool hasValidName = !_isNew && _original.Name.Equals(Name) ||
                                !String.IsNullOrEmpty(Name) && !_owner.NameExists(Name);
            // An edited definition may keep its original name; any other name must be non-empty
            // and not already known to the owner.
            SetValueValidCustomErrorMessage("Name", hasValidName, "Name must be unique");
            // Accepts "0" and "12" but rejects "-1", "1.5" and empty text.
            bool hasValidWindow = Int32.TryParse(_window, out _windowValue) && _windowValue >= 0;
            SetValueValidCustomErrorMessage("Window", hasValidWindow, "Window must be a positive integer");
            // Parsed as a float, so "2.5" is valid and "-0.1" is not.
            bool hasValidRelativeTime = Single.TryParse(_relativeTime, out _relativeTimeValue) && _relativeTimeValue >= 0;
            SetValueValidCustomErrorMessage("RelativeTime", hasValidRelativeTime, "Relative time must be a positive value");
            // A baseline point cannot be relative to another report point, so the selection is
            // reset through the setter.
            if(Baseline)
                RelativeReportPointName = _noReportPoint;
            // Cycle-relative positions need no injection type, while any other position needs a
            // type other than None.
            bool hasValidInjectionTypeAndSubInjection = IsRelativeToCycle || InjectionTypeAndSubInjection.InjectionType != InjectionDataModelType.None;
            SetValueValidCustomErrorMessage("InjectionTypeAndSubInjection", hasValidInjectionTypeAndSubInjection, "Injection type undefined");
            // Lets the save button pick up the new error state from CanSaveChanges.
            SaveChanges.RaiseCanExecuteChanged();
        }

        private bool CanSaveChanges()
        {
            return !HaveError;
        }

        private void SaveChangesRequested()
        {
            // An update passes the original so the owner can tell which definition the new model
            // replaces.
            if(_isNew)
                _owner.DefinitionAdd(NewFromFields());
            else
                _owner.UpdateDefinition(_original, NewFromFields());
        }

        private ReportPointDefinitionModel NewFromFields()
        {
            // A cycle-relative position stores None for both injection fields whatever is
            // selected, and the numbers come from the last Validate parse.
            return new ReportPointDefinitionModel(Name, _relativeTimeValue, _windowValue, Baseline,
                IsRelativeToCycle ? InjectionDataModelType.None : InjectionTypeAndSubInjection.InjectionType,
                IsRelativeToCycle ? NamedSubInjectionType.None : InjectionTypeAndSubInjection.NamedSubInjection, RelativePosition.Value, RelativeReportPointName.Name);
        }

        // This needs to be virtual to fool the CintoNET/Cinderella to copy the view model
        protected virtual void DiscardChangesRequested()
        {
            // Closes the form without applying anything; the fields are simply dropped.
            _owner.CloseAddEdit();
        }
    }
}
