/*
 * Wraps one persisted axis setting entity and presents its fields as domain values, converting
 * enums by name between the domain and data layer types. The axis source kind decides what
 * CurrentSource and AllGroupsSource build: a report point source shaped by the response type, the
 * selected table column, or a distribution source over plot curves. The report point, response
 * type and column Set methods write the value and then ask the curve analysis settings to
 * recompute data and limits. The plain property setters only write the entity. The selected column
 * is cached beside the entity, and SetEntity clears that cache.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling
{
    public class AxisSettingModel : IAxisSettingsModel
    {
        private readonly PlotGroupingModel _groupingModel;
        private readonly PlotReportPointsModel _reportPoints;
        private readonly ReportPointAdjustmentModel _reportPointAdjustmentModel;
        private readonly ICurvePointSourceEntityMapper _plotPointEntityToSourceMapper;
        private readonly ICurveAnalysisSettingsModel _curveAnalysisSettings;

        /// <summary>
        /// Holds every setting except Position. SetEntity can replace it, and a clone made by
        /// CloneAxisSettingModel shares the same instance.
        /// </summary>
        private AxisSettingEntity _entity;

        /// <summary>
        /// Cached mapped form of the entity's SelectedColumn. The SelectedColumn setter keeps it in
        /// step with the entity, and SetEntity resets it to null so the next read maps the new
        /// entity.
        /// </summary>
        private ICurvePointSource _selectedColumn;

        /// <summary>
        /// Kept only on the model and not in the entity, so two models over one entity can stand at
        /// different positions.
        /// </summary>
        public AxisPosition Position { get; set; }

       
        public AxisSource AxisSource
        {
            // MapByName converts between the domain enum and the data layer enum by member name,
            // in both directions.
            get => _entity.AxisSource.MapByName<AxisSource>();
            set => _entity.AxisSource = value.MapByName<AxisSourceDal>();
        }

        public void SetAxisSource(AxisSource axisSource)
        {
            AxisSource = axisSource;
        }

        public ReportPointDataModelKey SelectedReportPoint
        {
            // Resolved through the report points model on every read, from the whole entity, so it
            // follows changes to the available report points.
            get => _reportPoints.FindReportPoint(_entity);
            set
            {
                // A null value is ignored, so this setter can never clear the selection. Assigning
                // the same entity again is also skipped.
                if(value == null || _entity.SelectedReportPoint == value.Entity)
                {
                    return;
                }

                _entity.SelectedReportPoint = value.Entity;
            }
        }

        public void SetSelectedReportPointToPrioritizedReportPoint()
        {
            // The entity is written directly, bypassing the null guard. If no prioritized report
            // point is found, the selection becomes null.
            _entity.SelectedReportPoint = PlotReportPointsModel.FindPrioritizedReportPoint(_reportPoints.ReportPoints)?.Entity;
        }

        public void SetSelectedReportPoint(ReportPointDataModelKey reportPoint)
        {
            SelectedReportPoint = reportPoint;            
            // The value is written first so the curve analysis recompute reads the new selection.
            _curveAnalysisSettings.UpdateCurveAnalysisDataAndSetLimits();
        }

        public ResponseType SelectedResponseType
        {
            get => _entity.SelectedResponseType.MapByName<ResponseType>();
            set => _entity.SelectedResponseType = value.MapByName<ResponseTypeDal>();
        }

        public void SetSelectedResponseType(ResponseType responseType)
        {
            SelectedResponseType = responseType;
            _curveAnalysisSettings.UpdateCurveAnalysisDataAndSetLimits();
        }

        public ICurvePointSource SelectedColumn
        {
            // The column is mapped from the entity once and then reused. If the mapper yields
            // null, nothing is cached and the mapping runs again on the next read.
            get => _selectedColumn ?? (_selectedColumn = _plotPointEntityToSourceMapper.SourceFromEntity(_entity.SelectedColumn));
            set
            {
                // The entity stores the mapped form, and the cache keeps the caller's instance, so
                // later reads return that same object.
                _entity.SelectedColumn = _plotPointEntityToSourceMapper.EntityFromSource(value);
                _selectedColumn = value;
            }
        }

        public void SetSelectedColumn(ICurvePointSource column)
        {
            SelectedColumn = column;            
            _curveAnalysisSettings.UpdateCurveAnalysisDataAndSetLimits();
        }

        public DistributionOrder SelectedDistribution
        {
            get => _entity.SelectedCombination.MapByName<DistributionOrder>();
            set => _entity.SelectedCombination = value.MapByName<CombinationOrderDal>();
        }

        public void SetSelectedDistribution(DistributionOrder order)
        {
            // Unlike the other Set methods, this one starts no curve analysis update.
            SelectedDistribution = order;
        }

        public ICurvePointSource CurrentSource
        {
            get
            {
                // Uses only the curves of groups marked as selected.
                return GetCurvePointSource(_groupingModel.PlotCurveGroups.Where(g => g.IsSelected).SelectMany(g => g.PlotCurves).ToList());
            }
        }

        public ICurvePointSource AllGroupsSource
        {
            get
            {
                // Uses the curves of every group, whatever their selection state.
                return GetCurvePointSource(_groupingModel.PlotCurveGroups.SelectMany(g => g.PlotCurves).ToList());
            }
        }

        /// <summary>
        /// The curve list is used only by the Combined case. The other cases ignore it.
        /// </summary>
        private ICurvePointSource GetCurvePointSource(List<PlotCurveModel> curveModels)
        {
            switch (AxisSource)
            {
                case AxisSource.ReportPoint:
                    return CurrentReportPointSource();
                case AxisSource.TableColumn:
                    return SelectedColumn;
                case AxisSource.Combined:
                    return new DistributionAsNumericCurvePointSource(SelectedDistribution, curveModels);
                default:
                    // Any other AxisSource value throws.
                    throw new InvalidDataException("Not supported  - " + AxisSource.ToString());
            }
        }

        public AxisSettingModel(PlotGroupingModel groupingModel, PlotReportPointsModel reportPoints, ReportPointAdjustmentModel reportPointAdjustmentModel,
         ICurvePointSourceEntityMapper plotPointEntityToSourceMapper, AxisSettingEntity entity, ICurveAnalysisSettingsModel curveAnalysisSettings, AxisPosition axisPosition
         )
        {
            _plotPointEntityToSourceMapper = plotPointEntityToSourceMapper;
            _groupingModel = groupingModel;
            _reportPoints = reportPoints;
            _reportPointAdjustmentModel = reportPointAdjustmentModel;
            _entity = entity;
            _curveAnalysisSettings = curveAnalysisSettings;
            Position = axisPosition;
        }

        /// <summary>
        /// The clone reuses every collaborator and the same entity object, so a setting written
        /// through either model is seen by both. Only Position differs.
        /// </summary>
        public static AxisSettingModel CloneAxisSettingModel(AxisSettingModel model, AxisPosition axisPosition)
        {
            return new AxisSettingModel(
                model._groupingModel,
                model._reportPoints,
                model._reportPointAdjustmentModel,
                model._plotPointEntityToSourceMapper,
                model._entity,
                model._curveAnalysisSettings,
                axisPosition);
        }

        public void SetEntity(AxisSettingEntity entity)
        {
            // Null leaves the current entity and cache untouched.
            if(entity == null)
            {
                return;
            }
            _entity = entity;
            _selectedColumn = null;
        }

        public ICurvePointSource CurrentReportPointSource()
        {
            // Returns null when the axis is not showing report points.
            return AxisSource == AxisSource.ReportPoint ? ReportPointSource() : null;
        }

        public ICurvePointSource ReportPointSource()
        {
            // Returns null when there is no selected report point. Otherwise the response type
            // picks the source class, and only the adjusted source also needs the adjustment
            // model.
            if(SelectedReportPoint == null)
            {
                return null;
            }

            switch (SelectedResponseType)
            {
                case ResponseType.RelativeResponse:
                    return new RelativeReportPointSource(SelectedReportPoint);
                case ResponseType.AbsoluteResponse:
                    return new AbsoluteReportPointSource(SelectedReportPoint);
                case ResponseType.AdjustedResponse:
                    return new AdjustedReportPointSource(SelectedReportPoint, _reportPointAdjustmentModel);
                case ResponseType.Slope:
                    return new SlopeReportPointSource(SelectedReportPoint);
                default:
                    throw new InvalidEnumArgumentException(SelectedResponseType.ToString());
            }
        }

        public void ApplyCurvePointSource(ICurvePointSource pointSource)
        {
            // A report point source carries its own report point and response type, and these are
            // copied into the axis before it is switched to ReportPoint.
            if(pointSource is ReportPointSource reportPointSource)
            {
                SelectedReportPoint = reportPointSource.ReportPoint;
                SelectedResponseType = reportPointSource.ResponseType;

                AxisSource = AxisSource.ReportPoint;
                // A normalized curve analysis column left behind as the selected column is
                // replaced by the cycle id variable. Any other column is kept.
                if (SelectedColumn is NormalizedCurveAnalysisSource)
                {
                    SelectedColumn = new GeneralVariableSource(GeneralVariableType.CycleId);
                }
                return;
            }
            
            // Any other source is treated as a table column.
            SelectedColumn = pointSource;
            AxisSource = AxisSource.TableColumn;
        }
    }
}
