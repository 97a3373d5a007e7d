/*
 * Extends the shared colour-by view model with plot-specific choices: boundary columns for the
 * active boundaries mode, and machine-learning columns when machine learning is enabled.
 * AddSources builds the base list and appends the plot choices that are visible for the current
 * curves. In channel-by-channel mode it then keeps only choices that give the same value for both
 * curves of every plotted curve. Selecting a choice also notifies the plot through its callback,
 * and instances are obtained through Create, which runs Initialize after construction.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    internal class PlotColorByViewModel : ColorByViewModel
    {
        private readonly PlotModel _plotModel;
        private readonly IPlotColorByViewModelCallback _callback;

        /// <summary>
        /// The constructor is private so construction and Initialize always go together, with
        /// Initialize running only after _plotModel and _callback are assigned.
        /// </summary>
        public static PlotColorByViewModel Create(PlotModel model, IColorByAllCurvesProvider allPlotCurvesProvider, IPlotColorByViewModelCallback callback)
        {
            var vm = new PlotColorByViewModel(model, allPlotCurvesProvider, callback);
            vm.Initialize();
            return vm;
        }

        private PlotColorByViewModel(PlotModel model, IColorByAllCurvesProvider allPlotCurvesProvider, IPlotColorByViewModelCallback callback) : base(model.ChartSettingsModel, allPlotCurvesProvider, model.GxPFeature)
        {
            _plotModel = model;
            _callback = callback;
        }

        protected override List<ColorByChoiceViewModel> AddSources()
        {
            // All curves are fetched once and used both for each choice's visibility check and for
            // the channel-by-channel filter.
            var allCurves = AllCurvesProvider.CreateAllColorByCurvesList();
            var colorByVm = base.AddSources();
            var boundaryAndMachineLearningGroup = new List<ColorByGroup>();

            AddBoundariesSources(boundaryAndMachineLearningGroup);
            AddMachineLearningSources(boundaryAndMachineLearningGroup);

            // Each group creates its choices against the list built so far, and only those visible
            // for the current curves are appended.
            foreach (var colorByGroup in boundaryAndMachineLearningGroup)
                colorByVm.AddRange(
                    colorByGroup.CreateColorByToAdd(colorByVm).Where(c => c.IsVisible(allCurves)));

            // When allCurves is null, no channel-by-channel filtering is applied.
            return RemoveColorByThatAreNotEqualForBothCurvesInChByCh(colorByVm, allCurves?.Cast<PlotCurveModel>()).ToList();
        }
        private IEnumerable<ColorByChoiceViewModel> RemoveColorByThatAreNotEqualForBothCurvesInChByCh(
            IEnumerable<ColorByChoiceViewModel> colorByVm, IEnumerable<PlotCurveModel> allCurves)
        {
            if (_plotModel == null || !_plotModel.IsChannelByChannel || allCurves == null)
                return colorByVm;

            // A choice stays only if, for every curve model, its value on the first curve equals
            // its value on the second; for example, 3 and 3 keeps it, while 3 and 4 removes it.
            // With no curves, All returns true and every choice stays.
            return colorByVm.Where(cBy => allCurves.All(c => cBy.ValueFor(c.FirstCurve).Equals(cBy.ValueFor(c.SecondCurve))));
        }

        /// <summary>
        /// Adds nothing when there is no plot model or boundaries are off; otherwise it adds one
        /// choice whose column type follows the mode.
        /// </summary>
        private void AddBoundariesSources(List<ColorByGroup> plotColumnGroups)
        {
            if (_plotModel == null)
                return;

            var group = new ColorByGroup("Boundaries");

            if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.None)
                return;

            switch (_plotModel.BoundariesSettings.BoundariesMode)
            {
                // Both plain cut-off modes use the same cut-off column.
                case BoundariesMode.CutOffManual:
                case BoundariesMode.CutOffControlBased:
                    group.Items.Add(new BoundaryColorByChoice(BoundaryColumnType.CutOff, 
                        _plotModel.BoundariesSettings, _plotModel.CurrentAxisValues));
                    break;
                // Binding-level screening colours by the binding behaviour marker, and ranking
                // colours by the rank column.
                case BoundariesMode.CutOffBindingLevelScreen:
                    group.Items.Add(new BoundaryColorByChoice(BoundaryColumnType.BindingBehaviorMarker, 
                        _plotModel.BoundariesSettings, _plotModel.CurrentAxisValues));
                    break;
                case BoundariesMode.Ranking:
                    group.Items.Add(new BoundaryColorByChoice(BoundaryColumnType.Ranking,
                        _plotModel.BoundariesSettings, _plotModel.CurrentAxisValues));
                    break;
            }

            plotColumnGroups.Add(group);
        }

        /// <summary>
        /// Adds the classification and prediction-certainty choices together, both backed by the
        /// same BlsMachineLearningModel, and only when UseMachineLearning is set.
        /// </summary>
        private void AddMachineLearningSources(List<ColorByGroup> plotColumnGroups)
        {
            if (_plotModel == null)
                return;

            var group = new ColorByGroup("MachineLearning");
            if (!_plotModel.MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning)
                return;

            group.Items.Add(new MachineLearningColorByChoice(BlsMachineLearningColumnType.Classification,
                    _plotModel.MachineLearningModel.BlsMachineLearningModel));
            group.Items.Add(new MachineLearningColorByChoice(BlsMachineLearningColumnType.PredictCertainty,
                    _plotModel.MachineLearningModel.BlsMachineLearningModel));

            plotColumnGroups.Add(group);
        }

        protected override void AssignSelectedColorByChoice(ColorByChoiceViewModel value)
        {
            // The callback runs after the base class has stored the choice, so the plot sees the
            // new selection.
            base.AssignSelectedColorByChoice(value);
            _callback.SelectedColorByChoiceChanged();
        }
    }
}
