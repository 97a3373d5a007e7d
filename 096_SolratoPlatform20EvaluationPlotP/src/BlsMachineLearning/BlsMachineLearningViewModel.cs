/*
 * Presents the machine learning panel for the currently selected curves: classification toggles
 * split over two columns, a fixed set of curve-shape annotation toggles, a caption naming the
 * selection, and chart display switches stored on the model. Each toggle is a selection view model
 * that wraps a provider bound to the shared model, the selected-curves provider and the change
 * callback. After the curve selection changes, UpdateAfterSelectionChanged has to be called so
 * that every toggle, the caption and the shape raise change notifications. Control curves are left
 * out of every key list that is written to the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsMachineLearningViewModel : PropertyChangedNotifier, IMachineLearningChartSettings, IMachineLearningAvailability
    {
        private readonly BlsMachineLearningModel _model;
        private readonly ISelectedCurvesProvider _selectedCurvesProvider;
        private readonly IBlsChangedCallback _callback;
          
        /// <summary>
        /// Holds one toggle per curve shape, in the order Good, Poor, Uncertain, Na, and is filled
        /// once in the constructor.
        /// </summary>
        public List<BlsSelectionViewModel> Annotations { get; }

        public BlsMachineLearningViewModel(BlsMachineLearningModel model, ISelectedCurvesProvider selectedCurvesProvider, IBlsChangedCallback callback)
        {
            _model = model;
            _selectedCurvesProvider = selectedCurvesProvider;
            _callback = callback;
            // The classification columns read _model, so the model has to be stored before this
            // call.
            CreateClassificationCollections(selectedCurvesProvider, callback);

            var annotations = new List<BlsAnnotationProvider>
            {
                CreateAnnotation(BlsCurveShape.Good),
                CreateAnnotation(BlsCurveShape.Poor),
                CreateAnnotation(BlsCurveShape.Uncertain),
                CreateAnnotation(BlsCurveShape.Na)
            };
 
            Annotations = new List<BlsSelectionViewModel>();
            foreach (var blsSelectionProvider in annotations)
            {
                Annotations.Add(new BlsSelectionViewModel(blsSelectionProvider, selectedCurvesProvider, callback));
            }
        }

        private BlsAnnotationProvider CreateAnnotation(BlsCurveShape shape)
        {
            return new BlsAnnotationProvider(_model, shape, this);
        }

        private void CreateClassificationCollections(ISelectedCurvesProvider selectedCurvesProvider, IBlsChangedCallback callback)
        {
            _availableClassificationsColumn1 = new List<BlsSelectionViewModel>();
            _availableClassificationsColumn2 = new List<BlsSelectionViewModel>();

            // Splits the classifications into two columns, with the first taking the larger half.
            // For 5 the ceiling of 2.5 is 3, so indexes 0 to 2 go to column 1 and 3 to 4 to column
            // 2. For 4 the split is 2 and 2, and for 0 both columns stay empty.
            var classificationsHalf = Math.Ceiling(_model.AvailableClassifications.Count / 2.0d);
            int i;

            for (i = 0; i < classificationsHalf; i++)
            {
                var type = _model.AvailableClassifications[i];
                var p = new BlsClassificationProvider(_model, type);
                _availableClassificationsColumn1.Add(new BlsSelectionViewModel(p, selectedCurvesProvider, callback));
            }

            // Starts where the first loop stopped, so each classification lands in exactly one
            // column.
            for (var j = i; j < _model.AvailableClassifications.Count; j++)
            {
                var type = _model.AvailableClassifications[j];
                var p = new BlsClassificationProvider(_model, type);
                _availableClassificationsColumn2.Add(new BlsSelectionViewModel(p, selectedCurvesProvider, callback));
            }
        }

        private List<BlsSelectionViewModel> _availableClassificationsColumn1;

        public List<BlsSelectionViewModel> AvailableClassificationsColumn1
        {
            get { return _availableClassificationsColumn1; }
        }

        private List<BlsSelectionViewModel> _availableClassificationsColumn2;

        public List<BlsSelectionViewModel> AvailableClassificationsColumn2
        {
            get { return _availableClassificationsColumn2; }
        }

        /// <summary>
        /// Builds a new combined list on each read, with column 1 first. Its first entry stands in
        /// for all classifications in IsAnnotationEnabled and Tooltip.
        /// </summary>
        public List<BlsSelectionViewModel> AllAvailableClassifications =>
            AvailableClassificationsColumn1.Concat(AvailableClassificationsColumn2).ToList();

        public bool IsMachineLearningSupportEnabled => _model.IsMachineLearningSupportEnabled;

        /// <summary>
        /// Returns an empty string with no selection, the model's caption name for a single curve,
        /// and a fixed text for two or more curves. Control curves count toward the selection size
        /// here.
        /// </summary>
        public string CurveId
        {
            get
            {
                var curveModels = _selectedCurvesProvider.Selected;
                if (!curveModels.Any())
                {
                    return string.Empty;
                }

                if (curveModels.Count == 1)
                {
                    var first = curveModels.First();

                    return GetCurveKey(first);
                }

                return "Multiple selection";
            }
        }

        private string GetCurveKey(ICurveModel curve)
        {
            return _model.CurveNameForCaption(curve);
        }
        
        /// <summary>
        /// Refreshes every classification toggle in both columns and every annotation toggle, then
        /// announces CurveId and CurveShape, whose getters read the selection afresh.
        /// </summary>
        public void UpdateAfterSelectionChanged()
        {
            foreach (var blsMarkerSourceViewModel in AvailableClassificationsColumn1)
            {
                blsMarkerSourceViewModel.CurveSelectionChanged();
            }

            foreach (var blsMarkerSourceViewModel in AvailableClassificationsColumn2)
            {
                blsMarkerSourceViewModel.CurveSelectionChanged();
            }

            UpdateAnnotations();

            RaisePropertyChanged(() => CurveId);
            RaisePropertyChanged(() => CurveShape); 
        }

        public void UpdateAnnotations()
        {
            foreach (var annotation in Annotations)
            {
                annotation.CurveSelectionChanged();
            }
        }

        /// <summary>
        /// Includes control curves. It is used only to read the shape, while writes go through
        /// SelectedNonControlKeys.
        /// </summary>
        private List<IKey> SelectedKeys => _selectedCurvesProvider.Selected.Select(c => c.CurveKey).ToList();

        private List<IKey> SelectedNonControlKeys => _selectedCurvesProvider.Selected
            .Where(c => !BlsMachineLearningModel.IsControlCurve(c))
            .Select(c => c.CurveKey)
            .ToList();

        public bool AnySelectedCurves => SelectedNonControlKeys.Any();

        /// <summary>
        /// With no classifications the null-conditional result is null rather than true, so
        /// annotation is reported as disabled.
        /// </summary>
        public bool IsAnnotationEnabled => AllAvailableClassifications.FirstOrDefault()?.IsEnabled == true;

        public string Tooltip => AllAvailableClassifications.FirstOrDefault()?.Tooltip ?? string.Empty;
        
        /// <summary>
        /// Reading asks the model for the shape of all selected keys. Writing applies the shape to
        /// non-control keys only, then notifies the callback if one was given.
        /// </summary>
        public BlsCurveShape CurveShape
        {
            get => _model.GetAnnotation(SelectedKeys);
            set
            {
                _model.SetAnnotations(value, SelectedNonControlKeys);
                _callback?.UpdateAfterClassificationsOrAnnotationChange();
            }
        }

        /// <summary>
        /// These three switches pass straight through to the model and raise no change notification
        /// of their own.
        /// </summary>
        public bool ShowReferenceCurves
        {
            get { return _model.ShowReferenceCurves; }
            set { _model.ShowReferenceCurves = value; }
        }

        public bool ShowGhostCurves
        {
            get { return _model.ShowGhostCurves; }
            set { _model.ShowGhostCurves = value; }
        }

        public bool ShowAdjustedCurves
        {
            get { return _model.ShowAdjustedCurves; }
            set { _model.ShowAdjustedCurves = value; }
        }
    }
}
