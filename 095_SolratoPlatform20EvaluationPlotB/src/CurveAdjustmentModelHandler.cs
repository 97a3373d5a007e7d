/*
 * Turns plotted curves into blank-subtracted, aligned or level-adjusted curve models, according to
 * the left-axis response type and the report point adjustment settings. CreateAdjustedCurves keeps
 * only curves that have a calculable adjusted report point and passes them through
 * CreateBlankAdjustedCurves. AdjustToGetSameLevel then wraps the results in AdjustmentCurveModel.
 * Blank subtraction runs through the shared _curveSubtractionModel, whose mode and per-curve
 * settings are assigned right before each GetSubtractedCurves call, so that assignment must come
 * first every time. Per-curve settings come from the blank subtraction table row that matches the
 * curve's channel and flow cell, falling back to channel alone and then to defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class CurveAdjustmentModelHandler
    {
        /// <summary>
        /// This handler changes the mode and blank settings of this model before each subtraction,
        /// so afterwards its settings reflect the last curve processed.
        /// </summary>
        private readonly CurveSubtractionModel _curveSubtractionModel;
        private readonly ReportPointAdjustmentModel _reportPointAdjustmentModel;
        private readonly AlignmentsModel _alignmentsModel;
        private readonly PlotChartAxisSettings _axisSettingsModel;
        private readonly PlotSensorgramChartSettingsModel _plotSensorgramChartSettingsModel;

        public CurveAdjustmentModelHandler(CurveSubtractionModel curveSubtractionModel, ReportPointAdjustmentModel reportPointAdjustmentModel, AlignmentsModel alignmentsModel, PlotChartAxisSettings axisSettingsModel, PlotSensorgramChartSettingsModel plotSensorgramChartSettingsModel)
        {
            _curveSubtractionModel = curveSubtractionModel;
            _reportPointAdjustmentModel = reportPointAdjustmentModel;
            _alignmentsModel = alignmentsModel;
            _axisSettingsModel = axisSettingsModel;
            _plotSensorgramChartSettingsModel = plotSensorgramChartSettingsModel;
        }

        /// <summary>
        /// Every response-type decision here reads the left axis only, so changing that axis
        /// setting changes subtraction mode, alignment and leveling on the next call.
        /// </summary>
        private ResponseType SelectedResponseType => _axisSettingsModel.LeftAxis.SelectedResponseType;

        /// <summary>
        /// Absolute responses get no Y alignment; UseRelativeResponseType is false in exactly the
        /// same case.
        /// </summary>
        public bool ShouldYAlignmentBeNone()
        {
            return SelectedResponseType == ResponseType.AbsoluteResponse;
        }

        public IEnumerable<ICurveModel> CreateAdjustedCurves(List<ICurveModel> curves)
        {
            // A curve is kept only when the adjustment model yields a value for the calculation
            // report point key, and curves without one leave the adjusted path entirely.
            var localAdjustableCurveReportPointKeys = curves.Where(c => _reportPointAdjustmentModel.AdjustReportPoint(c.ReportPoints, _reportPointAdjustmentModel.ReportPointKeyForCalculation).HasValue).ToList();

            // When no curve qualifies, every input curve that implements IAlignableCurveModel is
            // returned wrapped for alignment, with no subtraction.
            if (!localAdjustableCurveReportPointKeys.Any()) return AlignedCurves(curves);

            var blankAdjustedCurves = CreateBlankAdjustedCurves(localAdjustableCurveReportPointKeys).ToList();

            // With ShowAdjustedCurves off, CreateBlankAdjustedCurves has already returned
            // alignment-wrapped curves, and these are passed on without leveling.
            if (!blankAdjustedCurves.Any() || !_plotSensorgramChartSettingsModel.ShowAdjustedCurves) return blankAdjustedCurves;

            // The report point list is built from the same filtered list, narrowed to alignable
            // curves as blank subtraction does, so index i here matches blankAdjustedCurves[i]
            // only while subtraction returns exactly one curve per input curve.
            return AdjustToGetSameLevel(blankAdjustedCurves, localAdjustableCurveReportPointKeys.Where(IsCurveAlignable).Select(c => c.ReportPoints).ToList());
        }

        /// <summary>
        /// Returns an empty list for null input and alignment-wrapped curves when adjusted curves
        /// are hidden; otherwise only curves the alignments model accepts are subtracted.
        /// </summary>
        public IEnumerable<ICurveModel> CreateBlankAdjustedCurves(List<ICurveModel> curves)
        {
            if (curves == null)
            {
                return new List<SubtractionCurveModel>();
            }
            if (!_plotSensorgramChartSettingsModel.ShowAdjustedCurves)
            {
                return AlignedCurves(curves);
            }
            var alignableCurves = curves.Where(IsCurveAlignable).ToList();
            if (alignableCurves.Any())
            {
                // The mode depends only on settings, so it is set once. Blank settings depend on
                // each curve's channel and flow cell, so each curve is subtracted on its own, with
                // its settings assigned just before the call.
                _curveSubtractionModel.CurveSubtractionMode = GetCurveSubtractionMode();
                var retList = new List<ICurveModel>();
                foreach (var cm in alignableCurves)
                {
                    _curveSubtractionModel.BlankSubtractionSettings = GetSettings(cm);
                    retList.AddRange(_curveSubtractionModel.GetSubtractedCurves(new List<ICurveModel> {cm}));
                }
                return retList;
            }
            return new List<SubtractionCurveModel>();
        }

        /// <summary>
        /// Returns the mean value of the given report point type on the blank-subtracted curve. It
        /// returns null for a null curve, an empty subtraction result, or a report point that
        /// cannot be located in the curve data. As a side effect, it reconfigures the shared
        /// subtraction model.
        /// </summary>
        public double? GetBlankAdjustedReportPointValue(ICurveModel curve, string type)
        {
            if (curve == null)
            {
                return null;
            }
            _curveSubtractionModel.CurveSubtractionMode = GetCurveSubtractionMode();
            _curveSubtractionModel.BlankSubtractionSettings = GetSettings(curve);
            var subtractedCurves = _curveSubtractionModel.GetSubtractedCurves(new List<ICurveModel> { curve });
            if (!subtractedCurves.Any())
            {
                return null;
            }
            return GetReportPointValue(subtractedCurves.First(), type);
        }

        private double? GetReportPointValue(SubtractionCurveModel curve, string type)
        {
            var reportPointKey = BlsFeatureCalculationProvider.GetReportPointKey(curve.ReportPoints, type);
            var time = curve.ReportPoints.Time(reportPointKey);
            var window = curve.ReportPoints.Window(reportPointKey);
            // The report point time is narrowed to float to locate its window in the curve's XY
            // data, and a null location yields null instead of a value.
            var loc = curve.XyValues.CalculateReportPointLocation((float)time, window);
            return loc == null ? null : curve.XyValues.CalculateReportPointValues(loc).MeanValue;
        }

        /// <summary>
        /// Curves that do not implement IAlignableCurveModel are dropped, so the result can be
        /// shorter than the input.
        /// </summary>
        private List<ICurveModel> AlignedCurves(List<ICurveModel> curves)
        {
            var ret = new List<ICurveModel>();
            foreach (var o in curves)
            {
                var alignable = o as IAlignableCurveModel;
                if (alignable != null)
                {
                    ret.Add(new AlignmentCurveModel(alignable, _alignmentsModel));
                }
            }
            return ret;
        }

        private List<ICurveModel> AdjustToGetSameLevel(List<ICurveModel> curves, List<ReportPoints> reportPoints)
        {
            // With no adjustment or only blank subtraction active, the blank-subtracted curves are
            // already at their level, so wrapping them again would shift them a second time.
            if (_reportPointAdjustmentModel.NoOrOnlyBlankActive() && SelectedResponseType == ResponseType.AdjustedResponse)
            {
                return curves;
            }
            // Each curve is leveled on the left axis's selected report point. reportPoints must
            // have at least as many entries as curves, because entry i supplies the target value
            // for curve i.
            var key = _axisSettingsModel.LeftAxis.SelectedReportPoint;
            var ret = new List<ICurveModel>();
            for (var i = 0; i < curves.Count; i++)
            {
                var curve = curves[i];
                ret.Add(new AdjustmentCurveModel(curve, key, UseRelativeResponseType(), GetValueToAdjustTo(reportPoints[i], key, SelectedResponseType, _reportPointAdjustmentModel)));
            }
            return ret;
        }

        private bool UseRelativeResponseType()
        {
            return SelectedResponseType != ResponseType.AbsoluteResponse;
        }

        /// <summary>
        /// Picks the value a curve is shifted to: the absolute or relative response read directly
        /// from the report points, or the adjusted value from the adjustment model, which may be
        /// null. Response types not listed fall back to the relative response.
        /// </summary>
        public static double? GetValueToAdjustTo(ReportPoints reportPoint, ReportPointDataModelKey key, ResponseType responseType, ReportPointAdjustmentModel reportPointAdjustmentModel)
        {
            switch (responseType)
            {
                case ResponseType.AbsoluteResponse:
                    return reportPoint.AbsoluteResponse(key);
                case ResponseType.RelativeResponse:
                    return reportPoint.RelativeResponse(key);
                case ResponseType.AdjustedResponse:
                    return reportPointAdjustmentModel.AdjustReportPoint(reportPoint, key);
                default:
                    return reportPoint.RelativeResponse(key);
            }
        }

        private bool IsCurveAlignable(ICurveModel curve)
        {
            return _alignmentsModel.CanAlignmentsBeAppliedTo(curve);
        }

        /// <summary>
        /// Blank definitions are subtracted only when blank adjustments are active and the adjusted
        /// response is shown; any other combination leaves curves unsubtracted.
        /// </summary>
        private CurveSubtractionMode GetCurveSubtractionMode()
        {
            if (_reportPointAdjustmentModel.BlankAdjustmentsActive && SelectedResponseType == ResponseType.AdjustedResponse)
            {
                return CurveSubtractionMode.SubtractBlankDefinition;
            }
            return CurveSubtractionMode.NoSubtraction;
        }

        private BlankSubtractionSettings GetSettings(ICurveModel curve)
        {
            // Starts from the default entity and overrides only the scope, the dimension and the
            // blank key; the search dimension is always within the curve's channel.
            var settingsEntity = BlankSubtractionSettings.CreateDefaultEntity();
            settingsEntity.SelectedBlankDefinitionSearchScope = GetSearchScope(curve);
            settingsEntity.SelectedBlankDefinitionSearchDimension = BlankDefinitionSearchDimensionDal.WithinChannel;
            settingsEntity.SelectedBlankDefinitionTypeKey = GetBlankDefinition(curve);
            return new BlankSubtractionSettings(settingsEntity);
        }

        /// <summary>
        /// A row matching both channel and flow cell wins; otherwise the first row with the same
        /// channel is used, and with no matching row the scope is Nearest. Table row order decides
        /// between several matches.
        /// </summary>
        private BlankDefinitionSearchScopeDal GetSearchScope(ICurveModel curve)
        {
            foreach (var row in _reportPointAdjustmentModel.BlankSubtractionModel.TableModel.Items)
            {
                if (row.Channel == curve.CurveOrigin.FlowChannel && row.FlowCell == curve.CurveOrigin.FlowCell)
                {
                    return GetSearchScopeForType(row.SelectedSubtractionType);
                }
            }
            foreach (var row in _reportPointAdjustmentModel.BlankSubtractionModel.TableModel.Items)
            {
                if (row.Channel == curve.CurveOrigin.FlowChannel)
                {
                    return GetSearchScopeForType(row.SelectedSubtractionType);
                }
            }
            return GetSearchScopeForType(BlankSubtractionType.Nearest);
        }

        /// <summary>
        /// Any type not listed, including Nearest itself, maps to the Nearest scope.
        /// </summary>
        private BlankDefinitionSearchScopeDal GetSearchScopeForType(BlankSubtractionType type)
        {
            switch (type)
            {
                case BlankSubtractionType.AverageNearest:
                    return BlankDefinitionSearchScopeDal.AverageOfNearest;
                case BlankSubtractionType.Following:
                    return BlankDefinitionSearchScopeDal.Following;
                case BlankSubtractionType.Preceding:
                    return BlankDefinitionSearchScopeDal.Preceding;
                default:
                    return BlankDefinitionSearchScopeDal.Nearest;
            }
        }

        /// <summary>
        /// Uses the same lookup order as GetSearchScope and falls back to a default key when no row
        /// matches the channel.
        /// </summary>
        private BlankDefinitionTypeKeyEntity GetBlankDefinition(ICurveModel curve)
        {
            foreach (var row in _reportPointAdjustmentModel.BlankSubtractionModel.TableModel.Items)
            {
                if (row.Channel == curve.CurveOrigin.FlowChannel && row.FlowCell == curve.CurveOrigin.FlowCell)
                {
                    return GetBlankDefinitionForRow(row.SelectedBlank);
                }
            }
            foreach (var row in _reportPointAdjustmentModel.BlankSubtractionModel.TableModel.Items)
            {
                if (row.Channel == curve.CurveOrigin.FlowChannel)
                {
                    return GetBlankDefinitionForRow(row.SelectedBlank);
                }
            }
            return BlankDefinitionTypeKey.CreateDefaultEntity();
        }

        /// <summary>
        /// A null selection yields the default key. Solution and concentration are copied first,
        /// with a missing concentration becoming 0. Blank and None both map to BlankControl, but
        /// only Blank ignores the solution.
        /// </summary>
        private BlankDefinitionTypeKeyEntity GetBlankDefinitionForRow(ListItemControlType type)
        {
            var retEntity = BlankDefinitionTypeKey.CreateDefaultEntity();
            if (type == null)
            {
                return retEntity;
            }
            retEntity.Solution = type.Solution;
            retEntity.IsIgnoreSolution = false;
            retEntity.Concentration = type.Concentration.GetValueOrDefault();
            switch (type.ControlType)
            {
                case ReportPointControlType.NegativeControl:
                    retEntity.BlankDefinitionType = BlankDefinitionTypeDal.NegativeControl;
                    break;
                case ReportPointControlType.Conc0:
                    retEntity.BlankDefinitionType = BlankDefinitionTypeDal.SampleWithZeroConcentration;
                    break;
                case ReportPointControlType.Blank:
                    retEntity.IsIgnoreSolution = true;
                    retEntity.BlankDefinitionType = BlankDefinitionTypeDal.BlankControl;
                    break;
                case ReportPointControlType.None:
                    retEntity.BlankDefinitionType = BlankDefinitionTypeDal.BlankControl;
                    break;
                // An unknown control type discards the copied solution and concentration and
                // returns a fresh default key.
                default:
                    return BlankDefinitionTypeKey.CreateDefaultEntity();
            }
            return retEntity;
        }
    }
}
