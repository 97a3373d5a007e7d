/*
 * View model for the curve filter panel, wrapped around a CurveFilterModel. It builds section view
 * models into three collections: ordinary sections, injection-dependent solution sections and
 * other injection-dependent sections. Only sections available for filtering are included. A change
 * in an ordinary section refilters the model, recomputes injection item relevance and rebuilds
 * both injection groups, while a change in an injection section only refilters. Both then request
 * a delayed SendRaise, which refilters again, announces FilteredCurves and notifies the outer
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    public class CurveFilterViewModel : ValidatingViewModel, ICurveFilterViewModel
    {
        private readonly ICurveFilterCallback _curveFilterCallback;
        /// <summary>
        /// Runs SendRaise through a DispatchSynchronousAction whenever RequestExecution is called;
        /// both include-status handlers request it after their immediate updates.
        /// </summary>
        private readonly Solrato.Platform20.Common.Threading.QuickAction _delayedAction;
        private readonly IGxPFeature _gxPFeature;

        private readonly ObservableCollection<ICurveFilterSectionViewModel> _curveFilterSections = new ObservableCollection<ICurveFilterSectionViewModel>();
        private readonly ObservableCollection<ICurveFilterSectionViewModel> _injectionExceptSolutionCurveFilters = new ObservableCollection<ICurveFilterSectionViewModel>();
        private readonly ObservableCollection<ICurveFilterSectionViewModel> _injectionSolutionCurveFilters = new ObservableCollection<ICurveFilterSectionViewModel>();
        /// <summary>
        /// Snapshot of Model.CurveFilterSections taken at the last rebuild. The Filters getter
        /// compares against it to detect that the model has replaced its sections.
        /// </summary>
        private List<CurveFilterSectionModel> _curveFilterSectionModels = new List<CurveFilterSectionModel>();

        private bool _disposed;

        public CurveFilterViewModel(CurveFilterModel model, ICurveFilterCallback curveFilterCallback, IGxPFeature gxPFeature)
        {
            Model = model;
            _curveFilterCallback = curveFilterCallback;
            _gxPFeature = gxPFeature;
            // The first build runs before _delayedAction exists. The rebuild methods must
            // therefore not use _delayedAction, which is still null at this point.
            UpdateFilterSectionViewModels();
            _delayedAction = new Solrato.Platform20.Common.Threading.QuickAction(new Solrato.Platform20.Common.Threading.DispatchSynchronousAction(SendRaise).Execute);
        }

        private CurveFilterModel Model { get; set; }

        /// <summary>
        /// Rebuilds the section view models only when the model has replaced its sections since the
        /// last build, so every binding gets the same instances until then.
        /// </summary>
        public ObservableCollection<ICurveFilterSectionViewModel> Filters
        {
            get
            {
                // The comparison is element by element and in order. The same sections in the same
                // order skip the rebuild, while a different count or order triggers it.
                if (!Model.CurveFilterSections.SequenceEqual(_curveFilterSectionModels))
                {
                    UpdateFilterSectionViewModels();
                }
                return _curveFilterSections;
            }
        }

        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentSolutionFilters
        {
            get { return _injectionSolutionCurveFilters; }
        }

        public bool IsInjectionDependentSolutionFilterSectionsUsed
        {
            // These flags depend on the group counts, so the injection rebuild raises change
            // notifications for them after refilling the groups.
            get { return InjectionDependentSolutionFilters.Count > 0; }
        }

        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentExceptSolutionFilters
        {
            get { return _injectionExceptSolutionCurveFilters; }
        }

        public bool IsInjectionDependentExceptSolutionFilterSectionsUsed
        {
            get { return InjectionDependentExceptSolutionFilters.Count > 0; }
        }

        private void UpdateFilterSectionViewModels()
        {
            UpdateCurveFilterSectionViewModels();
            UpdateInjectionFilterSectionViewModels();
        }

        private void UpdateCurveFilterSectionViewModels()
        {
            // Old view models are disposed and removed before the snapshot is replaced, so no
            // stale section view model stays alive or bound.
            DisposeFilterViewModels(_curveFilterSections);
            _curveFilterSectionModels = Model.CurveFilterSections.ToList();
            foreach (var curveFilterSectionModel in _curveFilterSectionModels)
            {
                // Unavailable sections get no view model but remain in the snapshot, so they do
                // not cause a rebuild on the next Filters read.
                if (curveFilterSectionModel.IsAvailableForFiltering)
                {
                    var curveFilterSectionViewModel = new CurveFilterSectionViewModel(curveFilterSectionModel, new NonInjectonDependentFilterSectionCallback(_curveFilterCallback, this), _gxPFeature);
                    _curveFilterSections.Add(curveFilterSectionViewModel);
                }
            }
        }

        private void UpdateInjectionFilterSectionViewModels()
        {
            // Both injection groups are emptied on every rebuild and refilled from
            // Model.InjectionCurveFilterSections. This rebuild runs at construction, on a Filters
            // change and after an ordinary section changes.
            DisposeFilterViewModels(_injectionExceptSolutionCurveFilters);
            DisposeFilterViewModels(_injectionSolutionCurveFilters);
            foreach (var curveFilterSectionModel in Model.InjectionCurveFilterSections)
            {
                if (curveFilterSectionModel.IsAvailableForFiltering)
                {
                    var curveFilterSectionViewModel = new CurveFilterSectionViewModel(curveFilterSectionModel, new InjectionDependentFilterSectionCallback(_curveFilterCallback, this), _gxPFeature);
                    // IsSolutionFilterSection alone decides which of the two injection groups a
                    // section joins.
                    if (curveFilterSectionModel.IsSolutionFilterSection)
                    {
                        _injectionSolutionCurveFilters.Add(curveFilterSectionViewModel);
                    }
                    else
                    {
                        _injectionExceptSolutionCurveFilters.Add(curveFilterSectionViewModel);
                    }
                }
            }

            // Notifications are raised for both groups and their usage flags so bindings refresh.
            RaisePropertyChanged(() => InjectionDependentSolutionFilters);
            RaisePropertyChanged(() => IsInjectionDependentSolutionFilterSectionsUsed);
            RaisePropertyChanged(() => IsInjectionDependentExceptSolutionFilterSectionsUsed);
            RaisePropertyChanged(() => InjectionDependentExceptSolutionFilters);
        }

        public string CurveTypeName
        {
            get { return "sensorgram"; }
        }

        public int IncludedCurvesCount
        {
            // Count enumerates the model's filtered curves on every read, so the number always
            // reflects the current filter.
            get { return FilteredCurves.Count(); }
        }

        public int AllCurvesCount
        {
            get { return Model.AllCurvesCount; }
        }

        public IEnumerable<ICurveModel> FilteredCurves
        {
            get { return Model.FilteredCurves; }
        }

        public bool IsExpanded
        {
            // The expanded state lives on the model's entity, so it is persisted with the filter
            // rather than kept in the view model.
            get { return Model.Entity.IsExpanded; }
            set
            {
                // The guard ensures the notification fires only on a real change.
                if (Model.Entity.IsExpanded == value)
                {
                    return;
                }

                Model.Entity.IsExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Callback given to ordinary sections. It forwards work-start notices to the outer
        /// callback when one was supplied, and routes include changes to the handler that also
        /// rebuilds the injection groups.
        /// </summary>
        internal class NonInjectonDependentFilterSectionCallback : ICurveFilterSectionCallback
        {
            private readonly ICurveFilterCallback _curveFilterCallback;
            private readonly CurveFilterViewModel _viewModel;

            internal NonInjectonDependentFilterSectionCallback(ICurveFilterCallback curveFilterCallback, CurveFilterViewModel viewModel)
            {
                _curveFilterCallback = curveFilterCallback;
                _viewModel = viewModel;
            }

            public void UpdateWorkInitialized()
            {
                _curveFilterCallback?.UpdateWorkInitialized();
            }

            public void IncludeStatusChanged()
            {
                _viewModel.OnNonInjectionDependentFilterSectionIncludedStatusChanged();
            }
        }

        /// <summary>
        /// Callback given to injection-dependent sections. Its include changes go to the lighter
        /// handler, which does not rebuild any section view models.
        /// </summary>
        internal class InjectionDependentFilterSectionCallback : ICurveFilterSectionCallback
        {
            private readonly ICurveFilterCallback _curveFilterCallback;
            private readonly CurveFilterViewModel _viewModel;

            internal InjectionDependentFilterSectionCallback(ICurveFilterCallback curveFilterCallback, CurveFilterViewModel viewModel)
            {
                _curveFilterCallback = curveFilterCallback;
                _viewModel = viewModel;
            }

            public void UpdateWorkInitialized()
            {
                _curveFilterCallback?.UpdateWorkInitialized();
            }

            public void IncludeStatusChanged()
            {
                _viewModel.OnFilterSectionIncludedStatusChanged();
            }
        }

        /// <summary>
        /// FilterChanged runs first and relevance is recomputed next, so the injection view models
        /// rebuilt afterwards reflect the new selection. The rebuild also disposes the previous
        /// injection view models.
        /// </summary>
        private void OnNonInjectionDependentFilterSectionIncludedStatusChanged()
        {
            Model.FilterChanged();
            Model.UpdateInjectionFilterSectionItemsRelevance();
            UpdateInjectionFilterSectionViewModels();
            RaisePropertyChanged(() => InjectionDependentSolutionFilters);
            RaisePropertyChanged(() => InjectionDependentExceptSolutionFilters);
            RaisePropertyChanged(() => IncludedCurvesCount);

            // The delayed action later calls SendRaise, which announces FilteredCurves and
            // notifies the outer callback.
            _delayedAction.RequestExecution();
        }

        private void OnFilterSectionIncludedStatusChanged()
        {
            // Injection-dependent changes trigger no group rebuild; only the count is refreshed
            // now, and the rest follows through the delayed action.
            Model.FilterChanged();
            RaisePropertyChanged(() => IncludedCurvesCount);
            _delayedAction.RequestExecution();
        }

        /// <summary>
        /// Refilters the model, announces FilteredCurves to bindings, and then lets the outer
        /// callback react to the new filter result.
        /// </summary>
        internal void SendRaise()
        {
            Model.FilterChanged();
            RaisePropertyChanged(() => FilteredCurves);
            _curveFilterCallback.UpdateAfterFilterChanged();
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls skip disposing the section view models and
            // the delayed action, while base.Dispose is still reached on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    this.DisposeFilterViewModels();
                    _delayedAction.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void DisposeFilterViewModels()
        {
            DisposeFilterViewModels(_curveFilterSections);
            DisposeFilterViewModels(_injectionExceptSolutionCurveFilters);
            DisposeFilterViewModels(_injectionSolutionCurveFilters);
        }

        /// <summary>
        /// Only CurveFilterSectionViewModel instances are disposed; other
        /// ICurveFilterSectionViewModel implementations are just removed. Clear leaves the
        /// collection empty for the next rebuild.
        /// </summary>
        private static void DisposeFilterViewModels(ObservableCollection<ICurveFilterSectionViewModel> filterSections)
        {
            foreach (var filterSection in filterSections)
            {
                (filterSection as CurveFilterSectionViewModel)?.Dispose();
            }

            filterSections.Clear();
        }
    }
}
