/*
 * Holds the pieces a sensorgram chart needs, all supplied once through the constructor: the
 * selectable curves, the alignments model, the chart settings model and a tooltip injection data
 * provider. Normalization state is read from the alignments model. Adjusted-response state is read
 * from an optional callback. Visibility is delegated to an IDataVisibility that is connected later
 * through SetDataVisibilityConnection. CreateDefaultEntity builds the persisted default by
 * combining the default entities of the alignments and chart settings models.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    public class SensorgramChartModel
    {
        /// <summary>
        /// Optional; when it is null, IsAdjustedResponseActive reports false instead of reading the
        /// callback.
        /// </summary>
        private readonly IAdjustedResponseCallback _adjustedResponseCallback;
        /// <summary>
        /// The constructor does not set this. It stays null until SetDataVisibilityConnection is
        /// called, and while it is null the selected curves count as visible.
        /// </summary>
        private IDataVisibility _dataVisibility;

        public SelectableCurves SensorgramCurves { get; }

        public AlignmentsModel AlignmentsModel { get; }

        public SensorgramChartSettingsModel SensorgramChartSettingsModel { get; }

        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; }

        /// <summary>
        /// Takes the axis of the first curve in SensorgramCurves.Values, so reading it needs at
        /// least one curve to be present.
        /// </summary>
        public Axis AxisData => SensorgramCurves.Values[0].Axis;
        public bool IsNormalizationUsed => AlignmentsModel.IsYNormalizationActive;

        public SensorgramChartModel(SelectableCurves sensorgramCurves, AlignmentsModel alignmentsModel, 
            SensorgramChartSettingsModel sensorgramChartSettingsModel, 
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IAdjustedResponseCallback adjustedResponseCallback = null)
        {
            SensorgramCurves = sensorgramCurves;
            AlignmentsModel = alignmentsModel;
            SensorgramChartSettingsModel = sensorgramChartSettingsModel;
            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            _adjustedResponseCallback = adjustedResponseCallback;
        }

        public static SensorgramChartEntity CreateDefaultEntity() => new SensorgramChartEntity
        {
            AlignmentsEntity = Alignments.AlignmentsModel.CreateDefaultEntity(),
            SensorgramChartSettingsEntity = Models.SensorgramChartSettingsModel.CreateDefaultEntity()
        };

        public bool IsAdjustedResponseActive => _adjustedResponseCallback != null && _adjustedResponseCallback.IsAdjustedResponseActive;

        public bool IsSelectedCurvesInChartVisible()
        {
            if (_dataVisibility == null)
            {
                return true;
            }

            return _dataVisibility.IsSelectedCurvesInChartVisible();
        }

        /// <summary>
        /// Can be called again to replace the connection. Passing null restores the default of
        /// reporting the selected curves as visible.
        /// </summary>
        public void SetDataVisibilityConnection(IDataVisibility dataVisibility)
        {
            _dataVisibility = dataVisibility;
        }
    }
}
